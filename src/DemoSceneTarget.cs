/*
 * When a trigger collider enters, emits 30 randomly colored particles at this target's position,
 * waits one frame, then moves the target to a random point within the X and Y bounds at z zero.
 */
using UnityEngine;
using System.Collections;

public class DemoSceneTarget : MonoBehaviour {

    public ParticleSystem hitEffect;
    public float minX = -5.0f;
    public float maxX = 8f;
    public float minY = -4f;
    public float maxY = 4f;

    IEnumerator OnTriggerEnter()
    {
        hitEffect.transform.position = transform.position;
        hitEffect.startColor = new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f));
        hitEffect.Emit(30);
        yield return null;

        transform.position = new Vector3(Random.Range(minX, maxX), Random.Range(minY, maxY), 0);

    }

}

/*
 * Turns the object to follow the device's gyroscope attitude each frame, when the device has one.
 * A temporary parent rotated by (90, 180, 0) holds the object while the attitude, multiplied by
 * (0, 0, 1, 0), is applied as local rotation. The resulting world rotation is kept and the parent
 * is destroyed.
 */
using UnityEngine;

public class UsetGyroscope : MonoBehaviour {

    bool hasGyro;
    private Gyroscope gyro;
    void OnEnable()
    {
        hasGyro = SystemInfo.supportsGyroscope;
        if (hasGyro)
        {
            gyro = Input.gyro;
            gyro.enabled = true;
        }
        else
        {
        }
    }
    /// <summary>
    /// Regaining focus re-enables the gyroscope.
    /// </summary>
    void OnApplicationFocus(bool isFocus)
    {
        if (isFocus)
        {
            OnEnable();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (hasGyro)
        {
            GameObject camParent = new GameObject("camp");
            Vector3 pos = transform.position;
            camParent.transform.position = pos;

            transform.parent = camParent.transform;
            camParent.transform.localRotation = Quaternion.Euler(90f, 180f, 0f);
            transform.localRotation = gyro.attitude * new Quaternion(0, 0, 1, 0);


            Quaternion result = transform.rotation;

            transform.parent = null;
            Destroy(camParent);
            transform.rotation = result;
            transform.position = pos;


        }
    }
}

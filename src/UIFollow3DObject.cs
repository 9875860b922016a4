using UnityEngine;

/// <summary>
/// Keeps an NGUI widget over a 3-D object: each LateUpdate the target's screen position (the
/// bounds center for a character) is turned into the UI camera's world space; z is kept.
/// </summary>
public class UIFollow3DObject : MonoBehaviour
{
	private Camera uiCamera;
	private GameObject target;

	public static UIFollow3DObject Get(GameObject go)
	{
		UIFollow3DObject follow = go.GetComponent<UIFollow3DObject>();
		if (follow == null)
		{
			follow = go.AddComponent<UIFollow3DObject>();
		}
		return follow;
	}

	public void OnInit(Camera _uiCamera, GameObject _target)
	{
		uiCamera = _uiCamera;
		target = _target;
	}

	public void StopFollow()
	{
		target = null;
	}

	void LateUpdate()
	{
		if (target == null)
		{
			return;
		}
		Vector3 worldPos = target.transform.position;
		CCharacter character = target.GetComponent<CCharacter>();
		if (character != null && character.characterBounds != null)
		{
			worldPos = character.characterBounds.transform.position;
		}
		Vector3 screenPos = Camera.main.WorldToScreenPoint(worldPos);
		Vector3 uiPos = uiCamera.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, 0));
		transform.position = new Vector3(uiPos.x, uiPos.y, transform.position.z);
	}
}

/*
 * Orbit-and-zoom camera around a pivot. Drag gestures set orbit speeds, and pinch or the mouse
 * wheel sets a zoom speed; Update applies these speeds and then damps them each frame. Start wraps
 * the target in a new holder object, so pitch is applied to the target and yaw to the holder,
 * which keeps roll at zero. The camera sits at a local z offset under its own parent, and that
 * parent is moved onto the target every frame.
 */
using UnityEngine;

#pragma warning disable 0219
#pragma warning disable 0414

public class RTSCam_RotateObject : MonoBehaviour {
	public Transform targetT;
	public float rotXSpeedModifier = 0.25f;
	public float rotYSpeedModifier = 0.25f;
	
	public float zoomSpeedModifier = 5.0f;
	
	public float minRotX = -60f;
	public float maxRotX = 60f;
	
	private Transform targetP;
	
	float dist; // distance from the camera to the target
	
	float orbitSpeedX = 0.0f;
	float orbitSpeedY = 0.0f;
	
	float zoomSpeed = 0.0f;
	
	private bool instruction = false;    
	
	void Start()
	{
		dist = transform.localPosition.z;
	
		GameObject holder = new GameObject();
		holder.transform.position = targetT.position;
		
		// From here on the target keeps only local pitch and the holder keeps only yaw.
		targetT.parent = holder.transform;
		targetP = holder.transform;
	  
	}
	
	
	void OnEnable()
	{
		IT_Gesture.onDraggingE += OnDragging;
		IT_Gesture.onPinchE += OnPinch;
	}
	
	void OnDisable()
	{
		IT_Gesture.onDraggingE -= OnDragging;
		IT_Gesture.onPinchE -= OnPinch;
	}
	
	void Update()
	{
		// orbit affect both the target and the camera
		float rotX = targetT.localRotation.eulerAngles.x;
		// Euler angles come back in 0 to 360, so 300 is mapped to -60 to let the clamp to
		// minRotX..maxRotX work.
		if(rotX>180) rotX-=360;
		
		Quaternion rotT = Quaternion.Euler(Mathf.Clamp(rotX + orbitSpeedX, minRotX, maxRotX), 0, 0);
		targetT.localRotation = rotT;
		
		float rotY = targetP.localRotation.eulerAngles.y;
		Quaternion rotP = Quaternion.Euler(0, rotY, 0) * Quaternion.Euler(0, orbitSpeedY, 0);
		targetP.rotation = rotP;
		
		transform.parent.position = targetT.position;
		
		
		// zoom affect only the camera
		dist+=Time.deltaTime * zoomSpeed*0.01f;
		// A negative local z keeps the camera behind the pivot, between 3 and 15 units away.
		dist = Mathf.Clamp(dist, -15f, -3f);
		transform.localPosition = new Vector3(0, 0, dist);
		
		
		
		// smooth the speed
		orbitSpeedX *= 1f-Time.deltaTime*12f;
		orbitSpeedY *= 1f-Time.deltaTime*3f;
		zoomSpeed *= 1f-Time.deltaTime*4f;
		
		
		
		// reading mouse scroll wheel
		zoomSpeed+= Input.GetAxis("Mouse ScrollWheel") * 500f * zoomSpeedModifier;
		
		
		
	}

	
    void OnDragging (DragInfo dragInfo)
	{
		// Scales the drag by the DPI factor before it becomes orbit speed; dragging upward gives a
		// negative pitch speed.
		dragInfo.delta/= IT_Gesture.GetDPIFactor();
		
		orbitSpeedX = -dragInfo.delta.y * rotXSpeedModifier;
		orbitSpeedY = dragInfo.delta.x * rotYSpeedModifier;
        
    }
	
    void OnPinch (PinchInfo pinfo)
	{
		zoomSpeed-= (pinfo.magnitude*zoomSpeedModifier/ IT_Gesture.GetDPIFactor());
    }
	
	
	void OnGUI()
	{
		string text = "RTS camera, the camera will orbit around a pivot point but the rotation in z-axis is locked.";
		GUI.Label(new Rect(150, 10, 400, 60), text);
		
		
		if(!instruction){
			if(GUI.Button(new Rect(10, 55, 130, 35), "Instruction On"))
			{
				instruction = true;
			}
		}
		else{
			if(GUI.Button(new Rect(10, 55, 130, 35), "Instruction Off"))
			{
				instruction = false;
			}
			
			GUI.Box(new Rect(10, 100, 400, 100), string.Empty);
		
			string instructiontext = string.Empty;
			instructiontext+="- swipe or drag on screen to rotate the camera\n";
			instructiontext+="- pinch or using mouse wheel to zoom in/out\n";
			instructiontext+="- swipe or drag on screen with 2 fingers to move around\n";
			instructiontext+="- single finger interaction can be simulate using left mosue button\n";
			instructiontext+="- two fingers interacion can be simulate using right mouse button";
			
			
			
			GUI.Label(new Rect(15, 105, 390, 90), instructiontext);
		}
	
	}
}

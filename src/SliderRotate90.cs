/*
 * Rotates an object in 90-degree steps about z, then re-centres its SliderControllerRotate on the
 * new angle so the slider works within 45 degrees either side of it. onInit, run from OnEnable,
 * caches the starting rotation and the rotate controller once.
 */
using UnityEngine;

public class SliderRotate90 : MonoBehaviour {

    private SliderControllerRotate scr;
    private bool hasInit = false;
    Quaternion currentRotateion = Quaternion.identity;

	float scrInitValue = 0.5f;
    public void onInit()
    {
        if (hasInit) return;
        
        currentRotateion = this.transform.localRotation;

        if (scr == null) scr = this.GetComponent<SliderControllerRotate>();


        hasInit = true;
    }
	// 逆时针旋转90度
	public void Rotate90()
    {
		ResetSliderController ();

        // Each call adds another -90 degree z step on top of the cached rotation.
        currentRotateion *= Quaternion.Euler(0f, 0f, -90f);
        this.transform.localRotation = currentRotateion;
	
		ReInitSliderController ();

    }
    public void ResetRotate90() { 
        
        ResetSliderController ();
        this.transform.localRotation =  Quaternion.identity;
		currentRotateion = this.transform.localRotation;
		ReInitSliderController ();

    }
		
	void ResetSliderController(){
		Debug.Log("ResetSliderController");
	}
	void ReInitSliderController(){
		// Skipped when no SliderControllerRotate was found on this object.
		if(scr){
			// eulerAngles.z lies in 0 to 360, so after one step from identity zAngle is 270 and
			// the slider spans 315 down to 225.
			int zAngle = Mathf.RoundToInt(this.transform.localRotation.eulerAngles.z);
			scr.valueFrom = zAngle+45;
			scr.valueTo = zAngle-45;
			
			
			scr.rotationFrom = new Vector3(0f,0f,scr.valueFrom);
			scr.rotationTo = new Vector3(0f,0f,scr.valueTo);
			// With value 0.5 and a span of 90, RotateTowards turns 45 degrees from zAngle+45,
			// leaving the object at zAngle.
			scr.ResetValues(scrInitValue);
		}
		
		Debug.Log("ReInitSliderController");
		
	}

	void OnEnable(){
		onInit();
	}

    void Start()
    {

    }

}

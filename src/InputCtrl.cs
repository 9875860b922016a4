#define use_ugui

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using LitJson;
using System.Xml.Linq;

public class InputCtrl : MonoBehaviour
{
    public Transform Target;
    public Camera relativeCamera;

    public bool EnableTwoFingerRotate = true;  // If True, 2-Finger-Rotation is Enable
    public bool EnableOneFingerMove = true;    // If True, 1-Finger-Move is Enable
    public bool EnableTwoFingerScale = true;   // If True, 2-Finger-Scale is Enable

    public static int touchAffectX = 1;         // 1 or -1 , If the picture follows your finger, enter "1" . Else enter "-1"
    public static int touchAffectY = 1;         // 1 or -1 , If the picture follows your finger, enter "1" . Else enter "-1"

    public float scaleMax = 50f;
    public float scaleMin = 1f;

    private Vector2 oldPosition1;
    private Vector2 oldPosition2;
    private float xLimit = 0f;          // X軸轉動角度的最大值
    private float yLimit = 0f;          // Y軸轉動角度的最大值
    private Vector3 relativePosition;
    private float cameraAngle;
    private float moveSpeed = 0.05f;
    private float xyRatio = 1f;
    private float angle = 0f;
    private bool bIsRotating = false;

    private float lowSpeed = 1f;
    private float hightSpeed = 3f;
    private float currentSpeed = 1f;

    private void OnEnable()
    {
        Initial();
    }

    private void Initial()
    {
        // If relativeCamera is empty , Use MainCamera instead .
        if (relativeCamera == null)
        {
            // When relativeCamera is unset, a camera tagged MainCamera must exist, or the
            // field-of-view read below fails.
            relativeCamera = Camera.main;
        }

        // This to get screen ratio , I use "X height/Y height" .
        xyRatio = (float)Screen.width / (float)Screen.height;

        // The half angle of camera , mainly we need to calculate "relativePosition" & "Xlimit" . 
        cameraAngle = 0.5f * Mathf.Deg2Rad * (relativeCamera.fieldOfView);

        // Freezing rotation so the user can not rotate it
        if (GetComponent<Rigidbody>())
        {
            // This stops physics torque only. The Rotate calls below still turn the target.
            GetComponent<Rigidbody>().freezeRotation = true;
        }
    }

    private void FixedUpdate()
    {
        float mult = 1;
        if(Application.platform == RuntimePlatform.Android)
        {
            // This Android factor scales the drag, the rotation threshold and the scale step.
            mult = 7;
        }

        // If there is nothing in there , Return nothing .
        if (Target == null)
        {
            return;
        }

        // Get the virtual relative position value between model & camera .
        relativePosition = relativeCamera.transform.InverseTransformPoint(Target.position);
        // Half the view height at the target's depth. With a 60° field of view and z = 10, yLimit
        // = 10 * tan(30°) ≈ 5.77.
        yLimit = relativePosition.z * Mathf.Tan(cameraAngle);       // Get the MAX angle of Y
        xLimit = relativePosition.z * Mathf.Tan(cameraAngle * xyRatio);    // Multiple xyRatio to extend the X boundary .

        // Using 1-finger to move model
        moveSpeed = (2f * xLimit) / Screen.width * 20f;

        // If only 1 finger on screen
        if (Input.touchCount == 1)
        {
            // One Finger Moving
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                if (!EnableOneFingerMove)
                {
                    return;
                }

                // Input is polled in FixedUpdate, so one frame's touch delta can be applied
                // several times or not at all, depending on how many fixed steps run that frame.
                float moveX = Input.GetTouch(0).deltaPosition.x * Time.deltaTime * moveSpeed * mult;    // Amount of xposition will change
                float moveY = Input.GetTouch(0).deltaPosition.y * Time.deltaTime * moveSpeed * mult;    // Amount of yposition will change

                Vector3 moveVector = new Vector3(moveX * touchAffectX, moveY * touchAffectY, 0f);
                relativePosition += moveVector;

                // The move is done in camera space, so dragging keeps the target at its depth from
                // the camera.
                Target.position = relativeCamera.transform.TransformPoint(relativePosition);          // Finally , Update it .
            }
        }


        // If more than 1 finger on screen
        if (Input.touchCount > 1)
        {
            // Two fingers llaying and Move
            if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
            {
                Vector2 thisPosition1 = Input.GetTouch(0).position;     // Position of finger1 on screen
                Vector2 thisPosition2 = Input.GetTouch(1).position;     // Position of finger2 on screen
                Vector2 deltaPos1 = Input.GetTouch(0).deltaPosition;     // Finger1 movement
                Vector2 deltaPos2 = Input.GetTouch(1).deltaPosition;     // Finger2 movement

                // Calculate Angle .
                Vector2 midPos = thisPosition1 - thisPosition2;        // Get vector of two fingers on screen , and convert to Vector 3
                // The earlier finger vector is rebuilt by taking each finger's delta off its
                // current position.
                Vector2 oldmidPos = (thisPosition1 - deltaPos1) - (thisPosition2 - deltaPos2);      // Get vector of two fingers before moving
                Vector3 midvector3 = new Vector3(midPos.x, midPos.y, 0);
                Vector3 oldmidvector3 = new Vector3(oldmidPos.x, oldmidPos.y, 0);
                // Two finger Zoom in & Zoom out
                float CosValue = Vector3.Dot(midvector3.normalized, oldmidvector3.normalized);

                // Rotation wins over scaling if the finger pair turned fast enough. On Android the
                // turn in radians per second must exceed 1/mult (1/7 ≈ 0.14 rad/s). On iOS the
                // per-frame cosine must drop below 0.998, about 3.6 degrees. On any other platform
                // this is false, so two fingers only scale.
                if ((Mathf.Acos(CosValue) / Time.deltaTime) > 1f / mult && Application.platform == RuntimePlatform.Android|| Vector3.Dot(midvector3.normalized, oldmidvector3.normalized) < 0.998f && Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    // Returning here also skips storing positions below, so the next scale
                    // compares against older points.
                    if (!EnableTwoFingerRotate)
                    {
                        return;
                    }

                    // Rotate
                    if (Vector3.Cross(midvector3, oldmidvector3).z > 0f)
                    {
                        Target.transform.Rotate(0, 0, -(Time.deltaTime * 100 * touchAffectX), Space.Self);
                    }
                    else
                    {
                        Target.transform.Rotate(0, 0, (Time.deltaTime * 100 * touchAffectX), Space.Self);
                    }
                }
                else
                {
                    if (!EnableTwoFingerScale)
                    {
                        return;
                    }
                    float mul = 0.2f;
                    if (Application.platform == RuntimePlatform.Android)
                    {
                        mul = 0.1f;
                    }
                    // Scale
                    if (isEnlarge(oldPosition1, oldPosition2, thisPosition1, thisPosition2) == 0)
                    {
                        // Enlarge
                        Vector3 newScale = Target.transform.localScale;
                        // Step per fixed step is 1.4 * dt * mult * 8 * mul. With a 0.02 s step
                        // that is 0.0448 on iOS (mult 1, mul 0.2) and 0.1568 on Android (mult 7,
                        // mul 0.1).
                        newScale += new Vector3(1.4f, 1.4f, 1.4f) * Time.deltaTime * mult * 8 * mul;
                        newScale.x = Mathf.Clamp (newScale.x, scaleMin, scaleMax);
                        newScale.y = Mathf.Clamp (newScale.y, scaleMin, scaleMax);
                        newScale.z = Mathf.Clamp (newScale.z, scaleMin, scaleMax);

                        Target.transform.localScale = newScale;
                    }
                    else if (isEnlarge(oldPosition1, oldPosition2, thisPosition1, thisPosition2) == 1)
                    {
                        // Shrink
                        Vector3 newScale = Target.transform.localScale;
                        newScale -= new Vector3(1.4f, 1.4f, 1.4f) * Time.deltaTime * mult * 8 * mul;
                        newScale.x = Mathf.Clamp (newScale.x, scaleMin, scaleMax);
                        newScale.y = Mathf.Clamp (newScale.y, scaleMin, scaleMax);
                        newScale.z = Mathf.Clamp (newScale.z, scaleMin, scaleMax);

                        Target.transform.localScale = newScale;
                    }
                }

                // Store positions
                oldPosition1 = thisPosition1;
                oldPosition2 = thisPosition2;
            }
        }
    }

    // Return int 0/1/2
    // If two fingers get farther apart, then return '0' [Enlarge]
    // If two fingers get closer, then return '1' [Shrink]
    // If the distance is unchanged, then return '2'
    private int isEnlarge(Vector2 oP1, Vector2 oP2, Vector2 nP1, Vector2 nP2)
    {
        //Function to check enlarge or shrink
        float leng1 = Mathf.Sqrt((oP1.x - oP2.x) * (oP1.x - oP2.x) + (oP1.y - oP2.y) * (oP1.y - oP2.y));
        float leng2 = Mathf.Sqrt((nP1.x - nP2.x) * (nP1.x - nP2.x) + (nP1.y - nP2.y) * (nP1.y - nP2.y));
        if (leng1 < leng2)
        {
            //enlarge
            return 0;
        }
        else if (leng1 > leng2)
        {
            //shrink
            return 1;
        }
        else
        {
            return 2;
        }
    }

    // Clamping Angle
    private static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360F)
        {
            angle += 360F;
        }

        if (angle > 360F)
        {
            angle -= 360F;
        }

        return Mathf.Clamp(angle, min, max);
    }

    public void RotatingBtn(bool isPlus)
    {
        // If there is nothing in there , Return nothing .
        if (Target == null)
        {
            return;
        }
    }

    public void ScaleBtn(bool isPlus)
    {
        // If there is nothing in there , Return nothing .
        if (Target == null)
        {
            return;
        }
    }

}

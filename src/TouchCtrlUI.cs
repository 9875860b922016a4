/*
 * Lets the player drag, twist and pinch one selected widget, optionObj, by touch, or drag it with
 * the mouse in the macOS editor. Each frame, Update first handles a single finger as a drag that
 * keeps the grab offset. Next it refreshes the cached size, depth and font data if optionObj has
 * changed. Last, it handles two fingers: a fast enough turn of the finger pair rotates the widget
 * about its forward axis, and anything else scales it. Dragging runs from InitMove to RemoveMove,
 * and scaling goes through ScalerImage using values cached by OptionObjectChange and the first
 * pinch frame.
 */
using UnityEngine;

public class TouchCtrlUI : MonoBehaviour
{
    private static TouchCtrlUI _instance;


    public Camera relativeCam;
    public Transform optionObj,oldoptionObj;
    Vector2 oldPosition;
    Vector2 oldPosition1;
    Vector2 oldPosition2;
    private bool isDoubleTouch;
    /// <summary>
    /// Screen rect in pixels; a lone touch outside it is ignored for that frame. Its default is an
    /// empty rect, which contains no point.
    /// </summary>
    public static Rect cameraViewRect;


    bool isRotating;
    bool isScaling;
    public bool isMoving;// in move state or not

    /// <summary>
    /// World-space gap between the widget and the grab point, so a drag moves the widget without
    /// snapping its centre to the finger.
    /// </summary>
    Vector3 tempOffset = Vector3.zero;
    public bool canInputCtrl = true;//when in some circumstance ,forbidden input

    /// <summary>
    /// Each first-frame flag is set back to true when its gesture ends or switches, so the next
    /// frame caches fresh starting values instead of stale ones.
    /// </summary>
    bool IsFirstFrameOfTwoFingers = true;//twofinger
    bool IsFirstFrameOfOneFinger = true;//onefinger

    bool IsFirstFrameOfTwoFingersScale = true;
    bool isFirstFrameOfTwoFingersRotate = true;
    bool isTextBased;

    int  mFontSize = 50;
    /// <summary>
    /// Local position saved when a pinch starts; for text items, ScalerImage moves the widget back
    /// there after each font resize.
    /// </summary>
    Vector3 mLocalPos_optionObj = Vector3.zero;//cache the localposition


    /// <summary>
    /// The widget's depth along the camera's view axis, used as z for ScreenToWorldPoint so drags
    /// stay at the same depth.
    /// </summary>
    float depthZ;

    /// <summary>
    /// Running, unrounded size for non-text widgets; ScalerImage floors only what it writes to the
    /// widget, so rounding errors do not build up.
    /// </summary>
    float tempSizeW = 100F;
    float tempSizeH = 100F;
    float SpeedEffect = 1.0F;

    public static TouchCtrlUI GetInstance
    {
        get { return _instance; }
    }
 
    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        SpeedEffect = 480.0F / Screen.height;
        if (GetComponent<Rigidbody>())
        {
            // Stops physics from turning the object, so only the two-finger code rotates it.
            GetComponent<Rigidbody>().freezeRotation = true;
        }



        OptionObjectChange();
    }

    public void OptionObjectChange()
    {
        if (optionObj == null)
        {
            return;
        }

        if (optionObj.GetComponent<UIWidget>())
        {
            tempSizeW = optionObj.GetComponent<UIWidget>().width;
            tempSizeH = optionObj.GetComponent<UIWidget>().height;
        }
        

        depthZ = relativeCam.transform.InverseTransformPoint(optionObj.position).z;
        tempOffset = optionObj.position - relativeCam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, depthZ));

        // Items whose currentType is "text" are scaled through their child UILabel's font size;
        // all other items are scaled through UIWidget width and height.
        if(optionObj.GetComponent<PasterItemBtn>().currentType.Equals("text"))
        {
            isTextBased = true;
            mFontSize = optionObj.GetComponentInChildren<UILabel>().fontSize;
            mLocalPos_optionObj = optionObj.localPosition;
        }
        else
        {
            isTextBased = false;
        }
    }

    /// <summary>
    /// Runs every frame, so frame-only events such as Began are seen once.
    /// </summary>
    void Update()
    {
        if (optionObj == null)
        {
            return;
        }
        if (canInputCtrl == false)
        {
            return;
        }
        
        // Mouse dragging is handled only in the macOS editor.
        if(Application.platform == RuntimePlatform.OSXEditor)
        {
            if (Input.GetMouseButtonDown(0))
            {
                InitMove();
            }
            if (Input.GetMouseButtonUp(0))
            {
                RemoveMove();
            }
            if (isMoving && Input.GetMouseButton(0))
            {
                Vector3 newVec3 = relativeCam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, depthZ));
                optionObj.position = newVec3 + tempOffset;
            } 
        }

        if (Input.touchCount == 1)
        {

            Touch tempTouch = Input.GetTouch(0);

            // Returning here also skips this frame's optionObj change check further down.
            if (!cameraViewRect.Contains(tempTouch.position))
            {
                return;
            }


            // On the first one-finger frame, caches depth and grab offset, and clears any rotate
            // or scale state left from a two-finger gesture.
            if (IsFirstFrameOfOneFinger)
            {
                if (optionObj != null)
                {
                    depthZ = relativeCam.transform.InverseTransformPoint(optionObj.position).z;
                    tempOffset = optionObj.position - relativeCam.ScreenToWorldPoint(new Vector3(tempTouch.position.x, tempTouch.position.y, depthZ));
                }
                IsFirstFrameOfOneFinger = false;
                isScaling = false;
                isRotating = false;
            }

            if (tempTouch.phase == TouchPhase.Began)
            {
                InitMove();
            }
            if (tempTouch.phase == TouchPhase.Canceled || tempTouch.phase == TouchPhase.Ended)
            {
               RemoveMove();
            }
            if (isMoving)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    Vector3 newVec3 = relativeCam.ScreenToWorldPoint(new Vector3(tempTouch.position.x, tempTouch.position.y, depthZ));
                    // For example, grabbing 0.5 units right of the centre gives tempOffset (-0.5,
                    // 0, 0), so the centre stays 0.5 units left of the finger as it moves.
                    optionObj.position = newVec3 + tempOffset;
                }
            }
        }
        else
        {
            IsFirstFrameOfOneFinger = true;
        }

        // Comparing against last frame's selection catches a swap of optionObj made elsewhere and
        // refreshes its cached data.
        if (oldoptionObj != optionObj)
        { 
            OptionObjectChange();
        }
        oldoptionObj = optionObj;

        if (Input.touchCount > 1)
        {
            // Nothing happens on frames where neither of the first two fingers moved.
            if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
            {
                Vector2 pos1 = Input.GetTouch(0).position;
                Vector2 pos2 = Input.GetTouch(1).position;

                if (IsFirstFrameOfTwoFingers)
                {
                    oldPosition1 = pos1;
                    oldPosition2 = pos2;
                    IsFirstFrameOfTwoFingers = false;
                    isScaling = false;
                    isRotating = false;
                    isFirstFrameOfTwoFingersRotate = true;
                    IsFirstFrameOfTwoFingersScale = true;
                }

                Vector2 delta1 = Input.GetTouch(0).deltaPosition;
                Vector2 delta2 = Input.GetTouch(1).deltaPosition;

                Vector2 v1 = (pos1 - pos2);
                // v1 is the current vector between the two fingers, and v2 is the same vector one
                // frame earlier, rebuilt by subtracting each touch's deltaPosition.
                Vector2 v2 = ((pos1 - delta1) - (pos2 - delta2));

                Vector3 tempV1 = new Vector3(v1.x, v1.y, 0);
                Vector3 tempV2 = new Vector3(v2.x, v2.y, 0);

                float cosValue = Vector3.Dot(tempV1.normalized, tempV2.normalized);



                float speedEffect = 1.0F;

                if (Application.platform == RuntimePlatform.Android)
                {
                    speedEffect = 7.0F;
                }
                
                // Acos of the dot product is the angle the pair turned this frame, and dividing by
                // deltaTime gives the turn speed. Android rotates above 1/7 rad/s and iPhone above
                // 1 rad/s; every other platform always takes the scale branch. For example, 0.02
                // rad over 0.016 s is 1.25 rad/s, which rotates on both.
                if ((Mathf.Acos(cosValue) / Time.deltaTime > (1.0F / speedEffect) && Application.platform == RuntimePlatform.Android)
                    || ((Mathf.Acos(cosValue) / Time.deltaTime > 1f && Application.platform == RuntimePlatform.IPhonePlayer))
                    )
                {
     
                    if (isFirstFrameOfTwoFingersRotate)
                    {
                        oldPosition1 = pos1;
                        oldPosition2 = pos2;
                        tempV1 = new Vector3(v1.x, v1.y, 0);
                        tempV2 = new Vector3(v2.x, v2.y, 0);

                        cosValue = Vector3.Dot(tempV1.normalized, tempV2.normalized);
                        isFirstFrameOfTwoFingersRotate = false;
                        IsFirstFrameOfTwoFingersScale = true;
                    }
                    isRotating = true;
                    float rotateAngle = Mathf.Acos(cosValue) * Mathf.Rad2Deg;
                    if (Application.platform == RuntimePlatform.Android)
                    {
                        // On Android the angle is also multiplied by four, so a 2° turn becomes
                        // 8°.
                        rotateAngle *= 4.0F;
                    }
                    // The z sign of the cross product of the current and previous vectors shows
                    // which way the pair turned, and the rotation sign is flipped to match.
                    if (Vector3.Cross(tempV1, tempV2).z > 0)
                    { 
                        optionObj.RotateAround(optionObj.position, optionObj.forward, -rotateAngle);
                    }
                    else
                    {
                        optionObj.RotateAround(optionObj.position, optionObj.forward, rotateAngle);              
                    }
                    
                }
                else
                {
                 
                    // Entering the scale branch resets the rotate flag and caches the starting
                    // positions, font size and local position.
                    if (IsFirstFrameOfTwoFingersScale)
                    {
                        oldPosition1 = pos1;
                        oldPosition2 = pos2;
                        IsFirstFrameOfTwoFingersScale = false;
                        isFirstFrameOfTwoFingersRotate = true;

                        // Only text items scale by font size and hold a UILabel.
                        if (isTextBased)
                        {
                            mFontSize = optionObj.GetComponentInChildren<UILabel>().fontSize;
                        }
                        mLocalPos_optionObj = optionObj.localPosition;
                    }
                    isScaling = true;

                    // For example, if the finger spacing grows from 200 to 220 px, distanceChange
                    // is 20 and the ratio is 20/220 ≈ 0.091. Old positions are updated every
                    // frame, so the ratio applies per frame and the sizes compound.
                    float distanceChange = Vector2.Distance(pos1, pos2) - Vector2.Distance(oldPosition1, oldPosition2);

                    // A zero change skips scaling, and nothing is scaled unless optionObj has a
                    // UIWidget.
                    if (distanceChange > 0)
                    {
                        if (optionObj.GetComponent<UIWidget>())
                        {
                            ScalerImage(distanceChange / Vector2.Distance(pos1, pos2));
                        }
                    }
                    else if (distanceChange < 0)
                    {
                        if (optionObj.GetComponent<UIWidget>())
                        {
                            ScalerImage(distanceChange / Vector2.Distance(pos1, pos2));
                        }
                    }

                    // True only when both fingers changed position since the previous frame.
                    if (oldPosition1 != pos1 && oldPosition2 != pos2)
                    {
                        isDoubleTouch = true;
                    }
                    else
                    {
                        isDoubleTouch = false;
                    }
                    oldPosition1 = pos1;
                    oldPosition2 = pos2;
                }
            }
        }
        else
        {
            isDoubleTouch = false;
            // Once fewer than two fingers remain, the next twist or pinch starts from fresh
            // positions.
            IsFirstFrameOfTwoFingers = true;
        }
    }


    public void InitMove()
    {
        // On devices the offset is taken from the first touch, and only when a touch exists;
        // elsewhere the mouse position is used.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (Input.touchCount > 0)
            {
                Touch tempTouch = Input.touches[0];
                depthZ = relativeCam.transform.InverseTransformPoint(optionObj.position).z;
                tempOffset = optionObj.position - relativeCam.ScreenToWorldPoint(new Vector3(tempTouch.position.x, tempTouch.position.y, depthZ));
                isMoving = true;
            }
            
        }
        else
        {
            depthZ = relativeCam.transform.InverseTransformPoint(optionObj.position).z;
            tempOffset = optionObj.position - relativeCam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, depthZ));
            isMoving = true; 
        }
        
    }

    public void RemoveMove()
    {
        // Ends dragging; the next InitMove or first one-finger frame computes a new offset.
        tempOffset = Vector3.zero;
        isMoving = false;
    }


    /// <summary>
    /// From input get the ray
    /// </summary>
    Transform GetRayHitTransfrom(Vector3 screenPos)
    {
        // Casts from the camera through the screen point and returns the transform of the first
        // collider within 100 units, or null.
        Ray ray = relativeCam.ScreenPointToRay(screenPos);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 100.0f))
        {
            return hit.transform;
        }
        return null;
    }

    /// <summary>
    /// Text items scale by font size, other items by width and height
    /// </summary>
    public void ScalerImage(float ratio)
    {
        if (isTextBased)
        {
            UILabel uiLable = optionObj.GetComponentInChildren<UILabel>();
            // For example, a cached size of 50 with a ratio of 0.091 gives ceil(54.55) = 55.
            uiLable.GetComponent<UILabel>().fontSize = Mathf.CeilToInt(mFontSize * (1F + ratio));
            // The widget is sized to the label plus 50 on each axis, and the saved local position
            // is restored so the resize does not shift it.
            optionObj.GetComponent<UIWidget>().width = uiLable.width + 50;
            optionObj.GetComponent<UIWidget>().height = uiLable.height + 50;
            optionObj.localPosition = mLocalPos_optionObj;
            uiLable.transform.localPosition = Vector3.zero;
            // Storing the new size means the next frame's ratio applies to it, so growth
            // compounds.
            mFontSize = uiLable.GetComponent<UILabel>().fontSize;
        }
        else
        {
            // For example, 100 x 100 with a ratio of 0.091 becomes 109.1, written to the widget as
            // 109, while 109.1 is kept for the next step.
            tempSizeW *= (1F + ratio);
            tempSizeH *= (1F + ratio);

            optionObj.GetComponent<UIWidget>().width = Mathf.FloorToInt(tempSizeW);
            optionObj.GetComponent<UIWidget>().height = Mathf.FloorToInt(tempSizeH);
        }
         
    }
}

/*
 * Fits a target transform to a square region of the screen as seen through a given camera.
 * MakeFull places three hidden helper spheres at viewport points taken from CaculateCameraViewRect
 * and a fixed top offset. It reparents them to the target's parent to read their local positions.
 * It then sets the target's scale from the top-to-bottom distance and its local position to the
 * centre, and destroys the helpers.
 */
using UnityEngine;

public class MakeFullScreen : MonoBehaviour
{
	void Start () {

	}

    public static void MakeFull(Camera relativeCamera, GameObject target, float depth)
    {
        // Only the transforms of these spheres are used, so their renderers are switched off right
        // away.
        Transform topLeft = GameObject.CreatePrimitive(PrimitiveType.Sphere).transform;
        Transform topRight = GameObject.CreatePrimitive(PrimitiveType.Sphere).transform;
        Transform bottomLeft = GameObject.CreatePrimitive(PrimitiveType.Sphere).transform;

        topLeft.gameObject.layer = 10;
        topLeft.name = "topLeft";

        topRight.gameObject.layer = 10;
        topRight.name = "topRight";

        bottomLeft.gameObject.layer = 10;
        bottomLeft.name = "bottomLeft";

        topLeft.GetComponent<Renderer>().enabled = false;
        topRight.GetComponent<Renderer>().enabled = false;
        bottomLeft.GetComponent<Renderer>().enabled = false;
        Rect captureScreen = CaculateCameraViewRect();

        // The horizontal bounds come from the rect, converted to 0..1 viewport values; the top
        // edge uses a fixed viewport height, while the bottom edge comes from rect.y.
        float xOffset = captureScreen.x / Screen.width;
        float xMaxOffset = (captureScreen.x + captureScreen.width) / Screen.width;
        float yOffset = 0.92077464f;                                                                                                        
        topLeft.position = relativeCamera.ViewportToWorldPoint(new Vector3(xOffset, yOffset, depth));
        topRight.position = relativeCamera.ViewportToWorldPoint(new Vector3(xMaxOffset, yOffset, depth));

        float yOffsetBottom = captureScreen.y / Screen.height;

        bottomLeft.position = relativeCamera.ViewportToWorldPoint(new Vector3(xOffset, yOffsetBottom, depth));
        // Setting the parent keeps the world position, so the localPosition values read below are
        // in the target's parent space.
        topLeft.parent = target.transform.parent;
        topRight.parent = target.transform.parent;
        bottomLeft.parent = target.transform.parent;


        // Only the vertical edge sets the size, and the same value is used for both x and y, so
        // the target always ends up square.
        float targetLength  = Vector3.Distance(topLeft.position, bottomLeft.position);


        Vector3 pictureBGScale = new Vector3(targetLength, targetLength, 1.0f);
        float localPosx= (topLeft.localPosition.x + topRight.localPosition.x) * 0.5f;
        // The extra 0.01 nudges the centre up in local units; z is the given depth rather than the
        // helpers' local z.
        float localPosy = (topLeft.localPosition.y + bottomLeft.localPosition.y) * 0.5f + 0.01f;
        Vector3 localPosition = new Vector3(localPosx, localPosy, depth);



        target.transform.localScale = pictureBGScale;
        target.transform.localPosition = localPosition;
        Destroy(topLeft.gameObject);
        Destroy(topRight.gameObject);
        Destroy(bottomLeft.gameObject);
    }

    static Rect CaculateCameraViewRect()
    {
        // Sizes are worked out against a 1136-high screen with the real aspect ratio, then scaled
        // back to pixels. On a 640x1136 screen, widthFullScreen is 640, offsetX is 0, offsetY is
        // 408 and newWidth is 640, giving Rect(0, 408, 640, 640).
        float widthFullScreen = 1136.0f * Screen.width / Screen.height;
        float captureScreenSize = 1136.0F;
    
        float offsetX =(1136.0f * Screen.width / Screen.height -640.0f)*0.5f;
        float offsetY =408;

        offsetX = Mathf.FloorToInt(Screen.width * offsetX / widthFullScreen );
        offsetY = Mathf.FloorToInt(Screen.height * offsetY / captureScreenSize );
 
       
        int newWidth = Mathf.FloorToInt(Screen.width * 640.0f /widthFullScreen);
        return new Rect(offsetX, offsetY, newWidth, newWidth);
    }

    void Update () {

	}
}

/*
 * Sizes and places a logo widget to suit the screen. On iOS it matches the exact pixel resolution
 * and sets the UIWidget's square size and vertical local offset, using a default for resolutions
 * not listed. On other platforms it acts only on portrait screens, applying the same values as the
 * 768 × 1024 and 1536 × 2048 cases.
 */
using UnityEngine;
/// <summary>
/// 记录中心位置  标题 部分 （ 根据设备去适应）
/// </summary>
public class SetLogoPos : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        int width = Screen.width;//当前屏幕的宽
        int height = Screen.height;//当前屏幕的高
        Debug.Log("current w = " + width + "; h = " + height);
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // A match needs both dimensions in portrait order, so a landscape report such as 2048
            // × 1536 falls through to the default branch.
            if (width == 1536 && height == 2048)
            {
                Debug.Log("iPad size retina");
                GetComponent<UIWidget>().width = 111;
                GetComponent<UIWidget>().height = 111;
                // 669f / 10 evaluates to 66.9 local units above the parent's origin; both tablet
                // resolutions share this value, and they differ only by a factor of two.
                this.transform.localPosition = new Vector3(0, 669f / 10, 0);
            }
            else if (width == 768 && height == 1024)
            {
                Debug.Log("iPad size");
                GetComponent<UIWidget>().width = 111;
                GetComponent<UIWidget>().height = 111;
                this.transform.localPosition = new Vector3(0, 669f / 10, 0);
            }
            else if (width == 640 && height == 1136)
            {
                Debug.Log("iPhone 5/5s/5c");
                GetComponent<UIWidget>().width = 200;
                GetComponent<UIWidget>().height = 200;
                this.transform.localPosition = new Vector3(0, 120f, 0);
            }
            else if (width == 640 && height == 960)
            {
                Debug.Log("iPhone 4/4s");
                GetComponent<UIWidget>().width = 236;
                GetComponent<UIWidget>().height = 236;
                this.transform.localPosition = new Vector3(0, 142f, 0);
            }
            else if (width == 1080 && height == 1920)
            {
                Debug.Log("iPhone 6 plus");
                GetComponent<UIWidget>().width = 154;
                GetComponent<UIWidget>().height = 154;
                // 928 / 10f is 92.8; the float literal forces float division.
                this.transform.localPosition = new Vector3(0, 928 / 10f, 0);
            }
            else if (width == 750 && height == 1334)
            {
                Debug.Log("iPhone 6");
                GetComponent<UIWidget>().width = 170;
                GetComponent<UIWidget>().height = 170;
                this.transform.localPosition = new Vector3(0, 1016 / 10f, 0);
            }
            else
            {
                // iOS resolutions not listed above reuse the 640 × 1136 values, size 200 and
                // offset 120.
                GetComponent<UIWidget>().width = 200;
                GetComponent<UIWidget>().height = 200;
                this.transform.localPosition = new Vector3(0, 120f, 0);
            }

        }
        else if (width / height == 0)
        {//提供初始值  放置问题
            // The branch test uses integer division: 1080 / 1920 is 0, so any portrait screen
            // enters here, while 1920 / 1080 and a square screen both give 1, which leaves the
            // widget as authored.
            Debug.Log("iPad size");
            GetComponent<UIWidget>().width = 111;
            GetComponent<UIWidget>().height = 111;
            this.transform.localPosition = new Vector3(0, 669f / 10, 0);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}//class

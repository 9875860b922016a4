/*
 * Static helpers that move a view a full screen height down and set its UIPanel drawing and
 * BoxCollider input apart, on the object alone or on its whole hierarchy.
 */
using UnityEngine;

public class UITools : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    static public void SetViewPos(GameObject go)
    {
        // Screen.height is used as local units, so a 1080-pixel-high screen gives y = -1080; x and
        // z become zero.
        go.transform.localPosition = new Vector3(0, -Screen.height, 0);
    }
    /// <summary>
    /// show and allow are independent, so a view can stay visible but take no clicks; a null go
    /// does nothing.
    /// </summary>
    static public void SetView(GameObject go, bool children, bool show, bool allow)
    {
        if (go != null)
        {
            if (children)
            {
                // GetComponentsInChildren includes go itself but skips inactive children.
                UIPanel[] panels = go.GetComponentsInChildren<UIPanel>();
                foreach (UIPanel p in panels)
                {
                    p.enabled = show;
                }
                BoxCollider[] colls = go.GetComponentsInChildren<BoxCollider>();
                foreach (BoxCollider c in colls)
                {
                    c.enabled = allow;
                }
            }
            else
            {
                // Only go's own components change here, and any it lacks are skipped.
                if (go.GetComponent<UIPanel>())
                {
                    go.GetComponent<UIPanel>().enabled = show;
                }
                if (go.GetComponent<BoxCollider>())
                {
                    go.GetComponent<BoxCollider>().enabled = allow;
                }
            }
        }
    }
}

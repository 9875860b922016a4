/*
 * Sizes a label and its parent widget against each other. In image mode, the label fits inside the
 * parent by ratios; in label mode, the parent grows around the label. FixedUpdate reapplies image
 * sizing when the parent's width changes.
 */
using UnityEngine;

public class TextInputScale : MonoBehaviour {

	public const int resizeType_label = 0;
	public const int resizeType_image = 1;

	public UIWidget parentWidget;
	public float posXbias = 0f;
	float oldParentWidgetWidth = 200;

	public float widthRatio = 0.8f;
	public float heightRatio = 0.5f;
	public float posYbias = 0.1f;

	public int currentResizeType = resizeType_image;	//  0 => label  使用label的长宽
										//  1 => image  使用image的长宽


	void FixedUpdate()
	{
		// Only width is compared, so a height change alone does not trigger a resize. parentWidget
		// must already be set.
		if (parentWidget.width != oldParentWidgetWidth) {
			ResetSize();
			oldParentWidgetWidth = parentWidget.width;
		}
	}

	public void ResetSize()
	{
		UIWidget thisWidget = (GetComponent<UIWidget> ());
		if (currentResizeType == resizeType_label) {
		} else if (currentResizeType == resizeType_image) {
			// For example, a 400×300 parent with 0.9 ratios and zero biases gives a 360×270 label
			// at the origin.
			thisWidget.width = Mathf.FloorToInt(parentWidget.width * widthRatio);
			thisWidget.height = Mathf.FloorToInt(parentWidget.height * heightRatio);
			this.transform.localPosition = new Vector3(posXbias * parentWidget.width, posYbias * parentWidget.height, 0);
		}
	}

	public void ResizeSelfAccordingtoLabel()
	{
		UIWidget thisWidget = (GetComponent<UIWidget> ());
		Debug.Log("ResizeSelfAccordingtoLabel" + thisWidget.width + " ; " + thisWidget.height);
		// The parent gets a 50-unit margin on each side, so a 120×40 label gives a 170×90 parent.
		parentWidget.width = Mathf.FloorToInt(thisWidget.width) + 50;
		parentWidget.height = Mathf.FloorToInt(thisWidget.height) + 50;
		this.transform.localPosition = Vector3.zero;
	}
}

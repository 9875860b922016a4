// Stand-in for NGUI's UIInput: an editable text field shown in a UILabel. Setting value updates the
// label and runs onChange; selection follows UICamera.selectedObject (OnSelect) or SetSelect.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    [SerializeField] protected UILabel mLabel;
    [SerializeField] protected string mValue = "";
    protected bool mSelected;

    public Color activeTextColor = Color.white;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    /// <summary>The label showing the text (this object's or a child's unless set).</summary>
    public UILabel label
    {
        get
        {
            if (mLabel == null) mLabel = GetComponentInChildren<UILabel>();
            return mLabel;
        }
        set { mLabel = value; }
    }

    public string value
    {
        get { return mValue; }
        set
        {
            if (value == null) value = "";
            if (mValue == value) return;
            mValue = value;
            if (label != null) label.text = value;
            EventDelegate.Execute(onChange);
        }
    }

    public bool isSelected
    {
        get { return mSelected; }
    }

    /// <summary>Selects or deselects the field (it becomes or stops being UICamera.selectedObject).</summary>
    public void SetSelect(bool selected)
    {
        if (selected) UICamera.selectedObject = gameObject;
        else if (UICamera.selectedObject == gameObject) UICamera.selectedObject = null;
        OnSelect(selected);
    }

    void OnSelect(bool selected)
    {
        if (mSelected == selected) return;
        mSelected = selected;
        if (selected && label != null) label.color = activeTextColor;
    }
}

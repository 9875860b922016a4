/*
 * Rotates this transform between two Euler angles by slider value. The value times the span gives
 * the maximum angle to turn from the from-rotation toward the to-rotation. onInit runs once per
 * instance, while ResetValues repeats the same setup whenever the angles change.
 */
using UnityEngine;

public class SliderControllerRotate : SliderController
{
    public Vector3 rotationFrom;
    public Vector3 rotationTo;
    private Quaternion quaFrom;
    private Quaternion quaTo;

    private bool hasInit = false;
    public override void onInit(float _value)
    {
        if (hasInit) return;

        base.onInit(_value);

        quaFrom = Quaternion.Euler(rotationFrom.x, rotationFrom.y, rotationFrom.z);
        quaTo = Quaternion.Euler(rotationTo.x, rotationTo.y, rotationTo.z);

        onUpdateValue(_value);
        Debug.Log("onInit, rotate " + this.gameObject.name);
        hasInit = true;
    }

    /// <summary>
    /// 用于更新的方法
    /// </summary>
    /// <param name="_value"></param>
    public void ResetValues(float _value)
    {
        // Unlike onInit there is no once-only guard, so both rotations are rebuilt from the
        // current rotationFrom and rotationTo on every call.
        base.onInit(_value);

        quaFrom = Quaternion.Euler(rotationFrom.x, rotationFrom.y, rotationFrom.z);
        quaTo = Quaternion.Euler(rotationTo.x, rotationTo.y, rotationTo.z);

        onUpdateValue(_value);
        Debug.Log("ResetValues " + this.gameObject.name);
    }


    public override void onUpdateValue(float _value)
    {
        base.onUpdateValue(_value);
        // RotateTowards stops at quaTo. With adjustValue 90, a value of 0.5 turns 45 degrees and
        // any value of 1 or more lands exactly on the target.
        transform.localRotation = Quaternion.RotateTowards(quaFrom, quaTo, _value*adjustValue);
    }
}

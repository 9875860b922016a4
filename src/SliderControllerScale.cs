/*
 * Scales this transform by slider value with a symmetric mapping. The value becomes a distance
 * from the middle, so the middle gives scaleFrom and both ends give scaleTo.
 */
using UnityEngine;

public class SliderControllerScale : SliderController
{
    public Vector3 scaleFrom;
    public Vector3 scaleTo;
    private bool hasInit = false;
    private void Rescale(Vector3 _scale)
    {
        float areaMultiple = 1.732f;
        
        scaleFrom = _scale;
        // x and y grow by 1.732 while z is fixed at 1.
        scaleTo = new Vector3(scaleFrom.x * areaMultiple, scaleFrom.y * areaMultiple, 1f);
        
        valueFrom = scaleFrom.x;
        valueTo = scaleTo.x;
        
        onInit(valueCurrent);
    }
    public override void onInit(float _value)
    {
        // This guard means the setup and transform update run once per instance.
        if (hasInit) return;

        base.onInit(_value);
        onUpdateValue(_value);
        Debug.Log("onInit, scale " + this.gameObject.name);
        hasInit = true;
    }
    public override void onUpdateValue(float _value)
    {
        //正负调整--

        _value *= 2;
        // Together with the Abs below, the lerp factor is |2v - 1|: 0 and 1 give 1 (scaleTo), 0.5
        // gives 0 (scaleFrom), and 0.25 gives 0.5.
        _value--;

        base.onUpdateValue(_value);
        transform.localScale = Vector3.Lerp(scaleFrom, scaleTo, Mathf.Abs(_value));
    }
}

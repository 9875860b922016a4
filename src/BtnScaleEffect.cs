/*
 * Pulses a button to draw attention: after a delay it sets the UIButton to ColorCtr's highlight
 * color, then tweens the scale to 1.1 and back tweenCount times. AddEffect gets or attaches the
 * component, and OnInitEffect starts the coroutine. RemoveEffect restores the unhighlighted color
 * and unit scale. The isBtnEffectContinue flag makes a second start do nothing while a pulse is
 * still running.
 */
using UnityEngine;
using System.Collections;

public class BtnScaleEffect : MonoBehaviour
{

    private bool isBtnEffectContinue = false;        // 此按钮动画是否第二次被调用了

    private float delayTime = 0.5f;

    private int tweenCount = 10;

    private float tweenTime = 0.225f;

    /// <summary>
    /// Returns an existing component if one is present, so repeated calls never stack two effects
    /// on one object; null input yields null.
    /// </summary>
    public static BtnScaleEffect AddEffect(GameObject _target)
    {
        if (_target == null)
        {
            return null;
        }
        BtnScaleEffect efc = _target.GetComponent<BtnScaleEffect>();
        if (efc != null)
        {
            return efc;
        }
        efc = _target.AddComponent<BtnScaleEffect>();
        return efc;
    }

    /// <summary>
    /// Destroying the component also ends its running coroutine, so no further TweenScale.Begin
    /// calls occur; the color and scale resets undo what the pulse left behind.
    /// </summary>
    public static void RemoveEffect(GameObject _target)
    {
        if (_target == null)
        {
            return;
        }
        BtnScaleEffect efc = _target.GetComponent<BtnScaleEffect>();
        if (efc != null)
        {
            Object.Destroy(efc);
        }
        TweenScale tween = _target.GetComponent<TweenScale>();
        if (tween != null)
        {
            Object.Destroy(tween);
        }
        if (_target.GetComponent<UIButton>())
        {
            _target.GetComponent<UIButton>().defaultColor = ColorCtr.GetInstance._unhightLightBtnColor;
        }
        _target.transform.localScale = Vector3.one;
    }

    public void OnInitEffect()
    {
        StartCoroutine(ScaleLargeSmale(tweenTime, tweenCount, delayTime));
    }

    /// <summary>
    /// The arguments are stored in the fields, so later parameterless calls reuse them.
    /// </summary>
    public void OnInitEffect(float _delayTime, int _tweenCount, float _tweenTime)
    {
        this.delayTime = _delayTime;
        this.tweenTime = _tweenTime;
        this.tweenCount = _tweenCount;
        OnInitEffect();
    }
    private IEnumerator ScaleLargeSmale(float tweenTime, int tweenCount, float delayTime)
    {
        if (isBtnEffectContinue)
        {
            yield break;
        }
        else
        {
            isBtnEffectContinue = true;
        }
        // With the defaults, a whole run lasts 0.5 + 10 × 2 × 0.225 = 5 seconds.
        yield return new WaitForSeconds(delayTime);
        if (gameObject.GetComponent<UIButton>())
        {
            gameObject.GetComponent<UIButton>().defaultColor = ColorCtr.GetInstance._hightLightBtnColor;
        }

        for (int i = 0; i < tweenCount; i++)
        {
            TweenScale.Begin(gameObject, tweenTime, new Vector3(1.1f, 1.1f, 1.1f));
            yield return new WaitForSeconds(tweenTime);
            TweenScale.Begin(gameObject, tweenTime, Vector3.one);
            yield return new WaitForSeconds(tweenTime);
        }
        isBtnEffectContinue = false;
    }
}

/*
 * Slides a UI object out of view and back. After a delay it tweens to posOut, runs the
 * ChangeUIWhenOut callback while the object is away, then tweens back to posIn. GetEffect gets or
 * attaches the component, and the full OnInitEffect stores positions, timings, callback and target
 * before starting the coroutine. RemoveEffect tears the effect down and snaps the object to a
 * given position. isTweening makes any start during a run do nothing.
 */
using UnityEngine;
using System.Collections;

public class UIMoveEffect : MonoBehaviour {

    public const int Move_Left = 0;
    public const int Move_Right = 1;
    
    public delegate void UIMoveEffectFunction(UIMoveEffect _currentEffect);
    
    public event UIMoveEffectFunction ChangeUIWhenOut;

    public Vector3 posOut = Vector3.zero;       // 移除屏幕时候的坐标
    public Vector3 posIn = Vector3.zero;        // 在屏幕内时候的坐标

    public float tweenTime = 0.3f;      // 动画执行时间
    public float delayTime = 0.5f;      // 延迟时间， 等待目标绘制

    public string tag = string.Empty;

    public bool isTweening = false;  // 是否正在动画中

    public GameObject targetObj;    // 被移动的对象
    
    // Use this for initialization
    void Awake () {
        // Sets the default posOut (-852, 0, 0) as the component is added, before OnInitEffect can
        // set its own.
        posOut = new Vector3(-852, 0, 0);
	}




    /// <summary>
    /// Returns an existing component if there is one, so one object never carries two of these;
    /// null input yields null.
    /// </summary>
    public static UIMoveEffect GetEffect(GameObject _target)
    {
        if (_target == null)
        {
            return null;
        }
        UIMoveEffect efc = _target.GetComponent<UIMoveEffect>();
        if (efc != null)
        {
            return efc;
        }
        efc = _target.AddComponent<UIMoveEffect>();
        return efc;
    }

    public static void RemoveEffect(GameObject _target, Vector3 _resetPos)
    {
        if (_target == null)
        {
            return;
        }
        UIMoveEffect efc = _target.GetComponent<UIMoveEffect>();
        if (efc != null)
        {
            // Destroying the component ends its coroutine, so a pending callback or return tween
            // never fires.
            Object.Destroy(efc);
        }
        TweenPosition tween = _target.GetComponent<TweenPosition>();
        if (tween != null)
        {
            Object.Destroy(tween);
        }
        _target.transform.localPosition = _resetPos;
    }

    /// <summary>
    /// Does not set targetObj, which ResetTargetObjPosition and SetTargetObjMiddlePosition need,
    /// unless the overload or the inspector has set it.
    /// </summary>
    public void OnInitEffect()
    {
        StartCoroutine(StartProcess());
    }

    public void OnInitEffect(UIMoveEffectFunction _func, string _tag, float _delayTime, Vector3 _posIn, Vector3 _posOut, float _tweenTime)
    {
        this.delayTime = _delayTime;
        this.posIn = _posIn;
        this.tweenTime = _tweenTime;
        this.posOut = _posOut;
        this.ChangeUIWhenOut = _func;
        this.tag = _tag;
        targetObj = this.gameObject;
        OnInitEffect();
    }

    private IEnumerator StartProcess()
    {
        if (isTweening)
        {
            yield break;
        }
        else
        {
            isTweening = true;
        }
        // A full run takes delayTime + 2 × tweenTime, which is 0.5 + 0.6 = 1.1 seconds with the
        // defaults.
        yield return new WaitForSeconds(delayTime);
        TweenPosition.Begin(gameObject, tweenTime, posOut);
        yield return new WaitForSeconds(tweenTime);
        if (ChangeUIWhenOut != null)
        {
            ChangeUIWhenOut(this);                 // 有回调函数就先执行回调函数
        }
        TweenPosition.Begin(gameObject, tweenTime, posIn);
        yield return new WaitForSeconds(tweenTime);

        isTweening = false;

    }

    /// <summary>
    ///  将目标对象放回初始位置（ 在屏幕内）
    /// </summary>
    public void ResetTargetObjPosition()
    {
        targetObj.transform.localPosition = posIn;
    }

    /// <summary>
    ///  将目标对象放置在中间位置（ 被推出屏幕之外）
    /// </summary>
    public void SetTargetObjMiddlePosition()
    {
        // Negating posOut puts the object on the opposite side; the default (−852, 0, 0) becomes
        // (852, 0, 0).
        targetObj.transform.localPosition = -1 * posOut;
    }
}

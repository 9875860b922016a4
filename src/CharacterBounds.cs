/*
 * Keeps an on-screen control box around a skinned character, sized from its baked mesh in the
 * space of a shared camera. A static list tracks enabled instances, and the static currentBound
 * marks the selected one. ChangeCurrentBound hides the old box, shows the new one and resets the
 * look of both. Init must run before any bounds pass, since it sets the parent, camera, meshes and
 * the two child shapes. Each physics step recomputes the eight corner points while the box is
 * shown, and a delayed request timer can trigger a fresh bounds pass.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterBounds : MonoBehaviour 
{
	/// <summary>
	/// Starting at -1, which matches none of the three states, means the first ShowBounds call is
	/// never skipped as a no-op.
	/// </summary>
	private int currentControlState = -1;//现在的控制显示状态：noen、box、sphere
	public const int state_none = 0;//无显示
	public const int state_box = 1;//显示盒子状
	public const int state_sphere = 2;//显示球状

	private bool isShow = true;//要不要显示控制框
	#region
	//列表控制
	public static CharacterBounds currentBound;//此物体正被操控
	public static List<CharacterBounds> boundList = new List<CharacterBounds> ();//当前能够被操作的物体列表，主要用作射线检测用
	public static void InitCharacterBounds()//初始化时先清零
	{
		boundList.Clear ();
		currentBound = null;
	}
	static void AddBoundToList(CharacterBounds _cb)//添加可被操控物体到列表
	{
		// Null and duplicate entries are skipped, so re-enabling an object keeps a single list
		// entry.
		if (_cb != null && !boundList.Contains (_cb)) {
			boundList.Add(_cb);		
		}
	}

	static void RemoveBoundFromList(CharacterBounds _cb)//置为不可操作时，移除列表
	{
		if (_cb != null && boundList.Contains (_cb)) {
			boundList.Remove(_cb);		
		}
	}

	public static void ChangeCurrentBound(CharacterBounds _cb)//切换被操纵物体
	{
		// A null argument only clears currentBound; the previous box keeps whatever visibility it
		// had.
		if (_cb == null) {
			currentBound = null;
			return;
		}

		if (currentBound == null) {
			if (_cb != null)
			{
				currentBound = _cb;
				currentBound.ShowHideBounds(true);
				currentBound.OnResetShow();		
			}
		} else {
			// The old bound is hidden and reset before switching. Passing the bound that is
			// already current hides it and then shows it again.
			currentBound.ShowHideBounds(false);
			currentBound.OnResetShow();
			currentBound = _cb;		
			currentBound.ShowHideBounds(true);
			currentBound.OnResetShow();		
		}
	}

	public static void ChangeCurrentBound(CharacterBounds _cb,bool isShow)//切换被操纵物体
	{
		if (_cb == null) {
			currentBound = null;
			return;
		}
		
		if (currentBound == null) {
			if (_cb != null)
			{
				currentBound = _cb;
				currentBound.ShowHideBounds(isShow);
				currentBound.OnResetShow();		
			}
		} else {
			currentBound.ShowHideBounds(false);
			currentBound.OnResetShow();
			currentBound = _cb;		
			currentBound.ShowHideBounds(isShow);
			currentBound.OnResetShow();		
		}
	}
	#endregion
	public int CurrentControlState
	{
		get
		{
			return currentControlState;
		}
	}
	public bool IsShow
	{
		get
		{
			return isShow;
		}
	}

	public Vector3 GetBoxBoundsScale
	{
		get
		{
			return boxBounds.localScale;
		}
	}
	float maxScaleSide = 1;
	public float GetMaxScaleSide
	{
		get
		{
			return maxScaleSide;
		}
	}
	
	public Transform ParentTrans;//父节点trans
	private Transform RelativeCam;//公用的相机
	Transform boxBounds,sphereBounds;
	public SkinnedMeshRenderer[] sms;//计算尺寸的主要节点
	Mesh baked;
	Vector3 boxOriginScale = Vector3.one;
	bool isFirstTimeUpdate = true;
	
	void OnEnable()
	{
		AddBoundToList(this);
		// Corners are parked at 1000 on each axis until CaculateCornerPosition runs, so GetCenter
		// returns (1000,1000,1000) before then.
		posLeftTop = Vector3.one * 1000;
		posRightTop = Vector3.one * 1000;
		posLeftBottom = Vector3.one * 1000;
		PosRightBottom = Vector3.one * 1000;
		posLeftTop2 = Vector3.one * 1000;
		posRightTop2 = Vector3.one * 1000;
		posLeftBottom2 = Vector3.one * 1000;
		PosRightBottom2 = Vector3.one * 1000;
	}

	void OnDisable()
	{
		RemoveBoundFromList(this);
	}

	void FixedUpdate()
	{
		if(isShow)
		{
			CaculateCornerPosition();//实时计算顶点位置
		}
		else
		{
			// While the unselected fade is running, the box is left alone so the tween can finish.
			if(! isShowingUnselected)
			ShowBounds(state_none);//隐藏控制框
		}
		// RequestUpdateBoundsAndCornerPosition arms timerToInvoke. It counts down each physics
		// step and runs one update when it drops below zero.
		if(timerToInvoke > 0)
		{
			timerToInvoke -= Time.deltaTime;
			if(timerToInvoke<0)
			{
				UpdateBoundsAndCornerPosition();
			}
		}


	}
	//初始化
	public void Init(Transform _ParentTrans,Transform _RelativeCam,SkinnedMeshRenderer[] _smr)
	{		
		//初始化主节点和相机
		ParentTrans = _ParentTrans;
		RelativeCam = _RelativeCam;
		//储存影响大小的主要节点
		if(_smr.Length == 0)
		{
			// An empty array makes Init collect every SkinnedMeshRenderer under the parent.
			sms = ParentTrans.GetComponentsInChildren<SkinnedMeshRenderer> ();
		}
		else
		{
			sms = _smr;
		}
		//初始化两种控制盒，以及控制显示状态
		boxBounds = transform.FindChild ("boxBounds");
		sphereBounds = transform.FindChild ("sphereBounds");
		ShowBounds (state_none);
		
		//深拷贝材质，保存原始颜色用作还原效果
		Material m = gameObject.GetComponentInChildren<Renderer> ().material;
		// A single copy of the first child renderer's material replaces the material on every
		// child renderer. Its color is kept as originColor for later resets and fades.
		m = Instantiate (m) as Material;
		originColor = m.color;//保存原色
		Renderer[] rs = gameObject.GetComponentsInChildren<Renderer> ();
		foreach (Renderer rr in rs) {
			rr.material = m;		
		}
		Debug.Log ("Init over");
	}
	//计算、并更新控制盒尺寸。
	public void UpdateBounds()
	{
		// When the box is hidden nothing is measured, so a hidden bound keeps its old size.
		if (!isShow) {
			Debug.Log("isShow == false");
			return;		
		}
		GetMeshBounds ();//计算尺寸大小

		//记录变换一开始的尺寸大小
		if (isFirstTimeUpdate) {
			boxOriginScale = boxBounds.localScale;		
			isFirstTimeUpdate = false;
		}
	}
	//设置是否显示控制框
	public void ShowHideBounds(bool _isShow)
	{
		if (_isShow) {
			ShowBounds(state_box);
		}
		else
		{
			ShowBounds(state_none);		
		}
		isShow = _isShow;
	}
	//更改显示状态，方便切换形状。
	public void ShowBounds(int _stateOrder)
	{
		if (currentControlState == _stateOrder) {
			return;		
		}
		if (_stateOrder == state_none) {
			ShowHideChildrens(transform,false);
			currentControlState = state_none;
			return ;		
		}
		if (_stateOrder == state_box) {
			ShowHideChildrens(boxBounds,true);
			ShowHideChildrens(sphereBounds,false);
			currentControlState = state_box;
			return ;		
		}
		if (_stateOrder == state_sphere) {
			ShowHideChildrens(boxBounds,false);
			ShowHideChildrens(sphereBounds,true);
			currentControlState = state_sphere;
			return;		
		}
	}
	//是否显示某形状子节点
	public void ShowHideChildrens(Transform _parent,bool _isShow)
	{
		Renderer[] rs = _parent.GetComponentsInChildren<Renderer> ();
		foreach (Renderer rr in rs) {
			rr.enabled = _isShow;		
		}
	}
	//给所有子物体设置层级，方便使用相机NGUI绘制出显示效果
	public void SetBoundsLayer(int layer)
	{
		Transform[] ts = gameObject.GetComponentsInChildren<Transform> ();
		foreach (Transform tt in ts) {
			tt.gameObject.layer = layer;		
		}
	}
	//实时检测计算尺寸大小
	public void GetMeshBounds()
	{
		baked = new Mesh ();
		// The min/max search starts at the parent's position in camera space, so the box always
		// contains that point even if every vertex lies elsewhere.
		Vector3 _vLocal = RelativeCam.InverseTransformPoint(ParentTrans.position);
		float X0 = _vLocal.x;
		float Y0 = _vLocal.y;
		float X1 = _vLocal.x;
		float Y1 = _vLocal.y;
		float Z0 = _vLocal.z;
		float Z1 = _vLocal.z;
			//遍历顶点，计算最大最小值
		{
			int _stepPoint = 10;//遍历顶点时的间隔，计算时不用使每个物体都遍历，否则会导致过大的内存消耗。
			for (int j = 0; j < sms.Length; j++) {
				sms [j].BakeMesh (baked);
				Vector3[] vs = baked.vertices;
				// Meshes over 5000 vertices are sampled at about 100 points; for example, 12000
				// vertices gives a step of 120. Smaller meshes use every tenth vertex.
				_stepPoint = vs.Length > 5000 ? vs.Length / 100 : 10;
				for (int i = 0; i < vs.Length; i += _stepPoint) {
					Vector3 _v = sms [j].transform.TransformPoint (vs [i] / sms [j].transform.lossyScale.x);
					_v = RelativeCam.InverseTransformPoint (_v);
					X0 = Mathf.Min (X0, _v.x);
					X1 = Mathf.Max (X1, _v.x);
					Y0 = Mathf.Min (Y0, _v.y);
					Y1 = Mathf.Max (Y1, _v.y);
					Z0 = Mathf.Min (Z0, _v.z);
					Z1 = Mathf.Max (Z1, _v.z);
				}
			}
			baked.Clear ();
			DestroyObject (baked);
		}
			//通过最大最小值计算控制框的尺寸。
			Vector3 scale = new Vector3 (Mathf.Max(X1 - X0,minScale), Mathf.Max(Y1 - Y0,minScale), Mathf.Max(Z1 - Z0,minScale));
			// The center is the midpoint of the camera-space extents, turned back into world
			// space; the box is then aligned to the camera's rotation.
			Vector3 center = RelativeCam.TransformPoint (new Vector3 (X1 + X0, Y1 + Y0, Z1 + Z0) * 0.5f);
			
			// Each side was clamped to at least minScale, so a flat extent still gives a side of
			// 0.2.
			boxBounds.localScale = scale;
			// The sphere uses the smallest side and maxScaleSide keeps the largest.
			sphereBounds.localScale = Vector3.one * Mathf.Min (new float[] { scale.x, scale.y, scale.z });
			// The collider is 10% larger than the visible box, so a 1 x 2 x 0.5 box gets a 1.1 x
			// 2.2 x 0.55 collider.
			transform.GetComponent<BoxCollider> ().size = scale * 1.1f;
			transform.position = center;
			transform.rotation = RelativeCam.rotation;
			maxScaleSide = Mathf.Max(new float[] { scale.x, scale.y, scale.z });
	}
	
	public Vector3 posLeftTop;//上左顶点位置
	public Vector3 posRightTop;
	public Vector3 posLeftBottom;//下右顶点位置
	public Vector3 PosRightBottom;
	public Vector3 posLeftTop2;//上左顶点位置
	public Vector3 posRightTop2;
	public Vector3 posLeftBottom2;//下右顶点位置
	public Vector3 PosRightBottom2;
	//实时计算顶点位置
	public void CaculateCornerPosition()
	{
		//以正方体左下角，为初始坐标，逆时针，依次为其余几个角落的坐标。但在此遵照以下设计排序：第一排序为左右，第二排序为上下，前后顶点为第三排序。
		posLeftTop = boxBounds.TransformPoint(new Vector3(-1,1,-1)*0.5f);
		posRightTop = boxBounds.TransformPoint(new Vector3(1,1,-1)*0.5f);
		posLeftBottom =  boxBounds.TransformPoint(new Vector3(-1,-1,-1)*0.5f);
		PosRightBottom = boxBounds.TransformPoint(new Vector3(1,-1,-1)*0.5f);

		// The -z corners come first and the +z corners second. The ±0.5 offsets are in boxBounds'
		// local space, which GetMeshBounds scales to the measured size.
		posLeftTop2 = boxBounds.TransformPoint(new Vector3(-1,1,1)*0.5f);
		posRightTop2 = boxBounds.TransformPoint(new Vector3(1,1,1)*0.5f);
		posLeftBottom2 =  boxBounds.TransformPoint(new Vector3(-1,-1,1)*0.5f);
		PosRightBottom2 = boxBounds.TransformPoint(new Vector3(1,-1,1)*0.5f);

	}

	float minScale = 0.2f;
	//按下效果
	public void PressEffect()
	{
		transform.localScale = Vector3.one * 0.98f;
	}
	//还原
	public void ReleaseEffect()
	{
		transform.localScale = Vector3.one;
	}
	//显示特效
	float tweenTime = 0.1f;
	string effectName = string.Empty;
	public void ShowEffect(string _type)
	{
		effectName = _type;
		// The selected effect pops the object to 1.2 scale and tweens it back to 1 after a 0.2 s
		// delay.
		if (_type.Equals ("selected")) {//选中效果
			gameObject.transform.localScale = Vector3.one *1.2f;
			TweenScale ts = TweenScale.Begin(gameObject,tweenTime,Vector3.one * 1);
			ts.delay = 0.2f;
		}
		else if(_type.Equals("unSelected"))
		{
			
			//取消选中效果
			if(isShowingUnselected)
				return;
			isShowingUnselected = true;
			// The unselected effect fades the box from transparent to originColor. OnFinishedTween
			// then fades it out again and finally restores its color and hides it.
			boxBounds.GetComponent<Renderer>().enabled = true;//通过颜色的ToomTween产生渐逝效果
			boxBounds.GetComponent<Renderer>().material.color = new Color(originColor.r,originColor.g,originColor.b,0);
			TweenColor tc = TweenColor.Begin(boxBounds.gameObject,tweenTime*2,originColor);
			tc.AddOnFinished(new EventDelegate(this, "OnFinishedTween"));
		}
	}
	//特效还原
	void OnFinishedTween()
	{
		// Across two tween completions, effectName steps from unSelected to unSelectedOver to
		// empty; only the unselected path in ShowEffect registers this callback.
		if (effectName.Equals ("selected")) {
			TweenScale ts = TweenScale.Begin(gameObject,tweenTime,Vector3.one * 1);
			ts.delay = 0.05f;//0.04会引发物体置顶动作
		} 
		else if(effectName.Equals("unSelected"))
		{
			//颜色的alpha来做渐隐效果
			TweenColor tc = TweenColor.Begin(boxBounds.gameObject,tweenTime * 2,new Color(originColor.r,originColor.g,originColor.b,0));
			tc.delay = 0.1f;
			effectName = "unSelectedOver";
		}
		else if(effectName.Equals("unSelectedOver"))
		{
			//还原控制方块颜色和显示效果，
			boxBounds.GetComponent<Renderer>().material.color = originColor;
			boxBounds.GetComponent<Renderer>().enabled = false;
			effectName = string.Empty;
			isShowingUnselected = false;
		}
	}
	//还原外观。
	public void OnResetShow()
	{
		// Running tweens are removed first so they cannot overwrite the color and scale set below.
		UITweener tw = boxBounds.gameObject.GetComponent<TweenColor>();
		if (tw != null) {
			DestroyObject (tw);		
		}
		tw = gameObject.GetComponent<TweenScale> ();
		if (tw != null) {
			DestroyObject (tw);		
		}
		boxBounds.GetComponent<Renderer>().material.color = originColor;
		gameObject.transform.localScale = Vector3.one;
		if (IsShow && !boxBounds.GetComponent<Renderer>().enabled) {
			boxBounds.GetComponent<Renderer>().enabled = true;
		}
		if (!IsShow && boxBounds.GetComponent<Renderer>().enabled) {
			boxBounds.GetComponent<Renderer>().enabled = false;		
		}
		effectName = string.Empty;
		isShowingUnselected = false;
	}
	Color originColor;//记录原始控制框颜色用于还原。
	bool isShowingUnselected = false;//是否正在显示渐逝效果
	float lastTime = 0;
	float timerToInvoke = 0;
	public void UpdateBoundsAndCornerPosition()//点击物体时，重新计算位置属性
	{
		GetMeshBounds ();
		CaculateCornerPosition ();
	}
	public void RequestUpdateBoundsAndCornerPosition()//点击物体时，使出备时候充裕的情况下，再去调用上一个方法
	{
		// Calls made within 0.1 s of the last update are put off by 0.2 s through timerToInvoke
		// instead of running now. lastTime only moves when the update runs immediately.
		if (Time.time - lastTime < 0.1f) {
			timerToInvoke = 0.2f;
			return;
		}
		UpdateBoundsAndCornerPosition();
		lastTime = Time.time;		
	}
	//获取中心点
	static public Vector3 GetCenter(CharacterBounds bound)
	{
		Vector3 v = bound.posLeftTop + bound.posLeftTop2
			+ bound.posLeftBottom + bound.posLeftBottom2
				+ bound.PosRightBottom + bound.PosRightBottom2
				+ bound.posRightTop + bound.posRightTop2;
		// Averaging all eight corners gives the box center as of the last CaculateCornerPosition.
		v/= 8;
		return v;
	}
}

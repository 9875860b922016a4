/*
 * Base for the appearance components. SetDelegate stores up to three callbacks, and the virtual
 * Appearance, Changing and Finished each invoke the matching one with their param, skipping any
 * that is null. Subclasses call these base methods to fire the callbacks.
 */
using UnityEngine;
using System;

namespace AR
{
	public  class  AppearanceStrategy : MonoBehaviour, IAppearance
	{
		
		#region IAppearance implementation
		
		protected System.Action<object> appearanceDelegate;
		
		protected Action<object> finishedDelegate;
		
		protected Action<object> changingDelegate;
		
		public virtual  void SetDelegate (System.Action<object> _begin, System.Action<object> _running, System.Action<object> _finish)
		{
			appearanceDelegate = _begin;
			changingDelegate = _running;
			finishedDelegate = _finish;
		}
		
		
		
		public  virtual void Appearance (object param)
		{
			if(appearanceDelegate != null){
				appearanceDelegate(param);	
			}
		}
		
		public  virtual void Finished (object param)
		{
			if(finishedDelegate != null){
				finishedDelegate(param);	
			}
		}
		
		public  virtual void Changing (object param)
		{
			if(changingDelegate !=null){
				changingDelegate(param);
			}
		}
		#endregion
		
	}
}

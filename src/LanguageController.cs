/*
 * Sets the global Localization.language from a language string, either by an explicit call or at
 * startup, where every platform other than iPhone and Android gets simplified Chinese by default.
 */
using UnityEngine;

public class LanguageController : MonoBehaviour
{
	public const string Language_English = "English";
	public const string Language_Chinese_Traditional = "Chinese_Traditional";
	public const string Language_Chinese_Simplified = "Chinese_Simplified";

	//更改显示语言
	public static void ChangeLanguage (string _language)
	{
		Localization.language = _language;
		
		Debug.Log ("change current language = " + _language);
	}
	
	//获取当前系统的语言
	public void GetCurrentLanguage (string _language)
	{
		// Does the same as ChangeLanguage, but as an instance method it needs a LanguageController
		// component to be called.
		Localization.language = _language;
		
		Debug.Log ("get current language = " + _language);
	}


	void Awake(){
		// Mobile builds skip this default, so their language stays unchanged until a later call
		// sets it.
		if (Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android) {
			ChangeLanguage( Language_Chinese_Simplified);
		}
	}
	
	void Update ()
	{

	}
}

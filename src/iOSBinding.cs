/*
 * Exposes native iOS functions to C#. Each private extern is bound with DllImport("__Internal"),
 * and each public static wrapper calls its extern only when running as IPhonePlayer. On any other
 * platform, including the editor and Android, the wrappers return without doing anything, so the
 * native entry points are never looked up there. The calls cover the home and edit native
 * surfaces, light and animation panels, string values sent to native code, and character-limit
 * notices.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public class iOSBinding
{


	/// <summary>
	/// "__Internal" makes the runtime look the symbol up in the app binary itself, where native iOS
	/// code is statically linked.
	/// </summary>
	[DllImport("__Internal")]
	private static extern void _editPhotoSaveCompleted();

	[DllImport("__Internal")]
	private static extern void _homeAddNativeSurface();

	[DllImport("__Internal")]
	private static extern void _homeRemoveNativeSurface();


	[DllImport("__Internal")]
	private static extern void _InitEditScene();
	
	[DllImport("__Internal")]
	private static extern void _EditAddNativeSurface();

	[DllImport("__Internal")]
	private static extern void _EditRemoveNativeSurface();

	[DllImport("__Internal")]
	private static extern void _callLightControl();

	
	[DllImport("__Internal")]
	private static extern void _removeLightControl();
	
	/// <summary>
	/// Despite the get prefix, these pass a string from C# into native code and return nothing.
	/// </summary>
	[DllImport("__Internal")]
	private static extern void _getLightStrength(string _strength);
	
	[DllImport("__Internal")]
	private static extern void _getShadowStrength(string _strength);
	
	[DllImport("__Internal")]
	private static extern void _getLightDirection(string _direction);

	
	[DllImport("__Internal")]
	private static extern void _callAnimationControl();

	
	[DllImport("__Internal")]
	private static extern void _removeAnimationControl();
	
	[DllImport("__Internal")]
	private static extern void _getHeadDirection(string _direction);

	[DllImport("__Internal")]
	private static extern void _getHeadDirectionState(string _state);

	
	[DllImport("__Internal")]
	private static extern void _getPoseInformation(string _info);
	
	[DllImport("__Internal")]
	private static extern void _getAnimationInformation(string _info);


    /// <summary>
    /// The character-list and serie-ID calls also send a single string each to native code.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _getAddedCharacterList(string _info);

    [DllImport("__Internal")]
    private static extern void _getAddedCharacterSerieID(string _info);

    /// <summary>
    /// These calls take no arguments, so the native side receives only the event itself.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _cannotAddMoreCharacter();

    [DllImport("__Internal")]
    private static extern void _cannotAddDifferentSerieCharacter();

    [DllImport("__Internal")]
    private static extern void _touchCharacterInOtherState();


    /// <summary>
    /// The five strings are passed by position, so their order must match the native function's
    /// parameters.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _showCharacterLimitNote(string _type, string _note, string _sticker, string _filter, string _erase);


	public static void EditPhotoSaveCompleted()
	{

		// IPhonePlayer is the platform value for iOS device builds; the editor reports an editor
		// platform even when targeting iOS, so it skips the native call.
		if (Application.platform == RuntimePlatform.IPhonePlayer) {

			_editPhotoSaveCompleted();
		}

	}

	public static void HomeAddNativeSurface()
	{
		
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			
			_homeAddNativeSurface();
		}
        


	}

    /// <summary>
    /// Pairs with HomeAddNativeSurface. Nothing here records whether a surface was added, so the
    /// caller must track that.
    /// </summary>
    public static void HomeRemoveNativeSurface()
    {

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {

            _homeRemoveNativeSurface();

        }


    }

    public static void InitEditScene()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            _InitEditScene();
        }
        

    }
	
	/// <summary>
	/// The edit-scene counterpart of the home surface pair; as there, add and remove are separate
	/// calls and no state is kept here.
	/// </summary>
	public static void EditAddNativeSurface(){
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			
			_EditAddNativeSurface();

		}
		
	}
	
	public static void EditRemoveNativeSurface(){
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			
			_EditRemoveNativeSurface();
		}
	}

	public static void CallLightControl(){
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_callLightControl();
		}
	}
	
	
	public static void RemoveLightControl(){
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_removeLightControl();
		}
	}
	
	/// <summary>
	/// strength reaches native code unchanged, with no parsing or range check here.
	/// </summary>
	public static void GetLightStrength(string strength){
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_getLightStrength(strength);
		}
	}
	
	public static void GetShadowStrength(string strength){
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_getShadowStrength(strength);
		}
	}
	
	public static void GetLightDirection(string direction){
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_getLightDirection(direction);
		}
	}
	
	
	public static void CallAnimationControl(){
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_callAnimationControl();
		}
	}
	
	
	public static void RemoveAnimationControl(){
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_removeAnimationControl();
		}
	}
	
	/// <summary>
	/// direction is forwarded exactly as given, so the caller must supply whatever format the
	/// native side expects.
	/// </summary>
	public static void GetHeadDirection(string direction){
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_getHeadDirection(direction);
		}
	}

	public static void GetHeadDirectionState(string state){
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_getHeadDirectionState(state);
		}
	}
	
	
	public static void GetPoseInformation(string info){
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_getPoseInformation(info);
		}
	}
	
	public static void GetAnimationInformation(string info){
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_getAnimationInformation(info);
		}
	}


    /// <summary>
    /// info is passed through as one string; the caller builds its contents.
    /// </summary>
    public static void GetAddedCharacterList(string info)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _getAddedCharacterList(info);
        }
    }


    public static void GetAddedCharacterSerieID(string info)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _getAddedCharacterSerieID(info);
        }
    }


    public static void CannotAddMoreCharacter()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _cannotAddMoreCharacter();
        }
    }


    public static void CannotAddDifferentSerieCharacter()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _cannotAddDifferentSerieCharacter();
        }
    }

    public static void TouchCharacterInOtherState()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _touchCharacterInOtherState();
        }
    }


    public static void ShowCharacterLimitNote(string type, string note, string sticker, string filter, string erase)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _showCharacterLimitNote(type, note, sticker, filter, erase);
        }
    }
}

/*
 * Bridges Unity and the Android activity in both directions. The static jo handle, taken from
 * UnityPlayer.currentActivity, is set only by the getInstance property, so any method that calls
 * into Java needs getInstance to have been read first. Most methods that take one string forward
 * it to PlantformInteractions or ArInteractions, and several act only when the string is "1". The
 * others call Java methods of the same or a similar name, and some return strings. A static field
 * tracks which AR camera is in use.
 */
using UnityEngine;

public class androidToos : MonoBehaviour {
    /**
 *	android 与 unity方法交互类 +类似单例
 */
    //ANDROID与UNIT交互的对象，静态静态
    private static AndroidJavaClass jc;
    private static AndroidJavaObject jo;
    private static androidToos instance;
    private static string mPath;

    /// <summary>
    /// These camera names are passed to ArInteractions.OnClick_Rotate and compared in
    /// liveArCameraToChange.
    /// </summary>
    private static string FOUNT_CAMERA = "front";
    private static string BACK_CAMERA = "back";
    private static string curCamera = BACK_CAMERA;

    public static androidToos getInstance
    {
        get
        {
            // jc, jo and instance are created together only on the first read; later reads reuse
            // them.
            if (instance == null)
            {
                jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");//这个实际上不是外挂，是unity自带的
                jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                instance = new androidToos();
            }

            return instance;
        }
    }

    void Awake()
    {
        // The AR scene starts on the back camera each time it loads.
        curCamera = BACK_CAMERA;
    }

    void Start()
    {
    }

    public string initScreenConfig(){
        return jo.Call<string>("screenConfig");
    }

    //显示布局
    public void showNativeView()
    {
        jo.Call("showNativeView");

        PlantformInteractions.GetInstance.OnClickTabBtn ("3D角色");//要求增加打开GL时，就打开3D角色 + 回到原始状态
    }
    //传递数据
    public void ShowView(string msg)
    {
        Debug.Log("picture path:" + msg);
        mPath = msg;
         showNativeView();
        PlantformInteractions.GetInstance.SelectAPicture("file://" + msg);
    }
    //传递当前的tab
    public void SendCurTab(string msg)
    {
        PlantformInteractions.GetInstance.OnClickTabBtn(msg);
    }

    //货到角色
    public void ShowChara(string msg){
        PlantformInteractions.GetInstance.OnClickACharacter (msg);
    }
    public void openAlbum(){
        jo.Call("openAlbum");
    }
    // 取消，返回到unity首页
    public void Cancel(string msg){
        openUtilSp.index =1;//这是为了首页
        // Java is told a scene change is starting before scene 0 loads; the message argument is
        // not used.
        whenChangeScene(true);
        Application.LoadLevel(0);
    }
    public void showCharaControlPop(params object[] args){
        // The params array becomes the Java method's argument list, so its count and types must
        // match that method.
        jo.Call("showCharaControlPop",args);
    }
    public void showCharaEditPop(params object[] args){
        jo.Call("showCharaEditPop",args);
    }
    //滑动滚动条，使得光晕更模糊
    public void LslChangeShadowIntensity(string msg){
        PlantformInteractions.GetInstance.ChangeShadowIntensity(msg);
    }
    public void LslChangeLightIntensity(string msg){
        PlantformInteractions.GetInstance.OnSliderChangeLightIntensity(msg);
    }
   
    //滑动滚动条，调整水平的阴影
    public void shadowController(string msg){
        PlantformInteractions.GetInstance.ShadowPickerValueChanged(msg);
    }
    //点击动作和表情列表，更换成不同姿势和表情
    public void ChangeCharaPoseOrFace(string msg){
        PlantformInteractions.GetInstance.ChangeCharacterAnimation (msg);
    }
    //滑动水平位置盘，调整角色头的朝向
    public void SetLookScreenPos(string msg){
        PlantformInteractions.GetInstance.SetLookScreenPosStr (msg);
    }
    //显示贴图
    public void ShowSticker(string msg){
        PlantformInteractions.GetInstance.OnClickAPaster (msg);
    }

    //滑动贴图滚动条，调节图片透明度
    public void Translucence(string msg){
        PlantformInteractions.GetInstance.EraseOpacity (msg);
    }
    //选择擦除笔的大小
    public void WipeArea(string msg){
        PlantformInteractions.GetInstance.ShowEraseRect (msg);
    }
    public void resetEraser(string msg){
        // Reselects the picture last passed to ShowView and does nothing if ShowView has not run.
        if(mPath!=null){
            PlantformInteractions.GetInstance.SelectAPicture("file://" + mPath);
        }
    }
    //选择 擦除和恢复选项
    public void WipeAndRecover(string msg){
        PlantformInteractions.GetInstance.EraseSet (msg);
    }
    //滑动滤镜滚动条，调整色调的深浅
    public void FilterSeekbar(string msg){
        PlantformInteractions.GetInstance.OnFilterSliderChange (msg);
    }
    //选择滤镜数据
    public void SelectFilter(string msg){
        PlantformInteractions.GetInstance.OnSelectFilter (msg);
    }
    //选择其他id时，重置为初始化状态
	public void setNone(string msg){
        // Forwards in the same way as SendCurTab.
        PlantformInteractions.GetInstance.OnClickTabBtn (msg);
    }

    //点击分享按钮前的跳转
    public void ToUploadEventActivity(string str){
        jo.Call("ToUploadEventActivity",str);
    }
    public void ResultCaptureImage(string str){
        // The string argument is not used; the call itself triggers the capture.
        PlantformInteractions.GetInstance.OnClickConfirmToCaptureImage ();
    }
    //调用获取搜藏的json
    public string getLightJson(){
        return jo.Call<string> ("getLightJson");
    }
    //添加不同系列时，提示
    public void addDifferentSeriesTip(){
        jo.Call ("addDifferentSeriesTip");
    }

    public void addCharaMore(){
        jo.Call ("addCharaMore");
    }

    //震动
    public void shakeView(){
        jo.Call ("shakeView");
    }
    public string getPictureName(){
        return jo.Call<string>("getPictureName");
    }
    public void loaddingDialog(bool show){
        // Calls the Java method loadSceneDialog, whose name differs from this wrapper's.
        jo.Call("loadSceneDialog",show);
    }
    public void isFristStart(){
        jo.Call ("isFristStart");
    }
    public void whenChangeScene(bool isChanging){
        jo.Call ("whenChangeScene",isChanging);
    }
    public void setIsSecondScene(bool isSecondScene){
        jo.Call ("setIsSecondScene",isSecondScene);
    }
    public void setSceneIndex(int curSceneIndex){
        jo.Call ("setSceneIndex",curSceneIndex);
    }

    //测试机型
    public void SpecialCpu(string msg){
        // Only the exact string mt6795 triggers SetMZ; any other value is ignored.
        if (msg.Equals ("mt6795")) {
            PlantformInteractions.GetInstance.SetMZ ();
        }
    }

    public void TosMsg(string msg){
        jo.Call ("TosMsg",msg);
    }
    public void resetSceneFunction(){
        // Calls Java's resetScene; the resetScene(string) overload below works in the other
        // direction and asks PlantformInteractions to confirm the reset.
        jo.Call ("resetScene");
    }
    /*增加一个是否重置场景的功能*/
    public void resetScene(string msg){
        PlantformInteractions.GetInstance.SureToResetLimitFunction();
    }

    public void showNativeArView()
    {
        jo.Call("showNativeArView");
    }
    public void ShowArChara(string msg)
    {
        Debug.Log("chara_json:" + msg);
        ArInteractions.GetInstance.OnClick_NewARCharacter(msg);
    }
    public void liveArToBack(string msg)
    {
        // Acts only on "1", and sets openUtilSp.index before OnClick_Back runs.
        if (msg.Equals("1"))
        {
            openUtilSp.index = 1;//这是为了首页
            ArInteractions.GetInstance.OnClick_Back();
        }
    }
    public void liveArCameraToChange(string str)
    {
        if (str.Equals("1"))
        {
            // Toggles between the two cameras, telling ArInteractions which camera to use before
            // updating curCamera.
            if (curCamera.Equals(FOUNT_CAMERA))
            {//后置
                ArInteractions.GetInstance.OnClick_Rotate(BACK_CAMERA);
                curCamera = BACK_CAMERA;
            }
            else if (curCamera.Equals(BACK_CAMERA))
            {
                ArInteractions.GetInstance.OnClick_Rotate(FOUNT_CAMERA);
                curCamera = FOUNT_CAMERA;
            }
        }
    }



    public void liveArCapture(string str)
    {
        if (str.Equals("1"))
        {
            ArInteractions.GetInstance.OnClick_Capture();
            // The Java success tip is sent right after OnClick_Capture returns.
            jo.Call("TipForPhotoSaveSuccess");
        }
    }
    public void updateAlbum(string str)
    {
        jo.Call("updateAlbum", str);
    }


}

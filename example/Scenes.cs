// The start: the app's scenes as placeholders. Each level holds the objects its scripts find by
// name or sit on, with the inspector references they read, and nothing more. Level 0 is home,
// 1 the photo-edit scene, 2 the AR scene.
using System.Collections.Generic;
using UnityEngine;
using static Example.SceneKit;

namespace Example
{
    /// <summary>
    /// Level builders plus a list of the root objects they made. Build runs one level builder, then
    /// Activate, so every object New made during the build wakes in the same pass.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// The index into this array is the level number; for example level 7 is "TestWebCamera",
        /// which Build passes by name to ToolScenes.
        /// </summary>
        public static readonly string[] LevelNames = { "Home", "PhotoEdit", "AR", "ModelTest", "CapturePose", "TestPaster", "testFilter", "TestWebCamera", "tester", "testCharacterData", "Components" };

        /// <summary>
        /// Holds only objects made through Root. Entries for destroyed objects are removed lazily
        /// by AllRoots and Build.
        /// </summary>
        static readonly List<GameObject> roots = new List<GameObject>();

        /// <summary>The root objects the builders made that still exist (for finding inactive objects).</summary>
        public static IEnumerable<GameObject> AllRoots()
        {
            // Unity's overloaded == makes destroyed objects equal null, so this drops roots that
            // no longer exist.
            roots.RemoveAll(r => r == null);
            // A copy is returned, so callers can enumerate it while later builds add to the list.
            return roots.ToArray();
        }

        /// <summary>Host.levelBuilder: builds the scene of a level.</summary>
        public static void Build(int index)
        {
            // Stale entries from a previous level are pruned before new roots are added.
            roots.RemoveAll(r => r == null);
            switch (index)
            {
                case 0:
                    Home();
                    break;
                case 1:
                    PhotoEdit();
                    break;
                case 2:
                    AR();
                    break;
                case 10:
                    ComponentsScene.Build();
                    break;
                // Levels 3 to 9 have no builder here and are built by name through ToolScenes.
                case 3: case 4: case 5: case 6: case 7: case 8: case 9:
                    ToolScenes.Build(LevelNames[index]);
                    break;
                default:
                    // An unknown index builds nothing and returns before Activate.
                    Debug.LogError("the example has no scene for level " + index);
                    return;
            }
            // Wakes everything New created during this build, children first and then roots.
            Activate();
        }

        /// <summary>
        /// A root is created inactive like any New object, and it is also recorded so AllRoots can
        /// find it even while it is inactive.
        /// </summary>
        internal static GameObject Root(string name)
        {
            GameObject go = New(name);
            roots.Add(go);
            return go;
        }

        // ---------------- level 0: home ----------------

        static void Home()
        {
            // Home holds just two script objects and no visuals.
            Add<openUtilSp>(Root("openUtilSp"));
            Add<LanguageController>(Root("LanguageController"));
        }

        // ---------------- shared parts ----------------

        /// <summary>The scene camera. The edit scene's is orthographic with the UI camera's size and
        /// place: UICtrlCharacterManager puts the corner buttons at the bounds' world corners seen
        /// through the UI camera, and CCharacter.SetCharacterPosZ changes a character's depth "so it
        /// keeps its x and y on screen" — both hold only then. The AR camera is perspective.</summary>
        internal static Camera MainCamera(bool orthographic)
        {
            GameObject go = Root("Main Camera");
            // Unity's Camera.main looks cameras up by this tag.
            go.tag = "MainCamera";
            Camera cam = Add<Camera>(go);
            cam.orthographic = orthographic;
            // Size 1 shows 2 world units of height, the same as the UI camera. fieldOfView matters
            // only for the perspective AR camera.
            cam.orthographicSize = 1f;
            cam.fieldOfView = 60f;
            cam.nearClipPlane = 0.3f;
            cam.farClipPlane = 1000f;
            // Clears the UI-layer bit (1 << 5 = 32), so UI widgets are drawn only by the UI
            // camera.
            cam.cullingMask = ~(1 << UILayer);
            // Depth 0 renders before the UI camera at depth 1.
            cam.depth = 0;
            return cam;
        }

        static LightAndShadowController MainLight(Transform sunCenter)
        {
            GameObject go = Root("LightAndShadowController");
            // The light points 50° down and is turned -30° about the vertical axis.
            go.transform.rotation = Quaternion.Euler(50f, -30f, 0f);
            Light light = Add<Light>(go);
            light.type = LightType.Directional;
            light.intensity = 1f;
            LightAndShadowController ls = Add<LightAndShadowController>(go);
            ls.mainLight = light;
            // The edit scene passes null here; the AR scene passes its SunCenter object.
            ls.SunCenter = sunCenter;
            return ls;
        }

        /// <summary>A skybox material whose exposure the light hub drives (scene lighting settings).</summary>
        static void Skybox()
        {
            Material sky = new Material(Shader.Find("Skybox/Cubemap"));
            // The skybox starts at an exposure of 1.3 and is set as the scene's skybox through
            // RenderSettings.
            sky.SetFloat("_Exposure", 1.3f);
            RenderSettings.skybox = sky;
        }

        /// <summary>An NGUI root of 1334 virtual pixels in height.</summary>
        internal static GameObject UIRootObject(string name)
        {
            GameObject go = Root(name);
            go.layer = UILayer;
            UIRoot root = Add<UIRoot>(go);
            // Constrained scaling to a manual height of 1334 makes the virtual screen 1334 px
            // tall. The 2/1334 scale maps those pixels onto the 2 world units an orthographic
            // size-1 camera sees.
            root.scalingStyle = UIRoot.Scaling.Constrained;
            root.manualHeight = 1334;
            go.transform.localScale = Vector3.one * (2f / 1334f);
            return go;
        }

        /// <summary>The NGUI camera "uiCamera" (orthographic, size 1, UICamera) under a UI root.</summary>
        internal static Camera UICameraObject(Transform root)
        {
            // Made with New under the root, so the camera inherits the UI layer and wakes with the
            // rest of the scene in Activate.
            GameObject go = New("uiCamera", root);
            Camera cam = Add<Camera>(go);
            cam.orthographic = true;
            cam.orthographicSize = 1f;
            // A negative near plane lets the orthographic camera see widgets on both sides of its
            // own z.
            cam.nearClipPlane = -10f;
            cam.farClipPlane = 10f;
            cam.depth = 1;
            // Clearing only depth draws the UI over the main camera's image; depth 1 makes it
            // render after it.
            cam.clearFlags = CameraClearFlags.Depth;
            // The UI camera renders and sends events only for the UI layer.
            cam.cullingMask = 1 << UILayer;
            UICamera ui = Add<UICamera>(go);
            ui.eventReceiverMask = 1 << UILayer;
            return cam;
        }

        /// <summary>
        /// A sprite at depth 5 whose collider, when asked for, matches the sprite's size.
        /// </summary>
        static GameObject Sprite(string name, Transform parent, Vector3 localPosition, int width, int height, string spriteName, bool collider)
        {
            GameObject go = New(name, parent, localPosition);
            UISprite s = Widget<UISprite>(go, width, height, 5);
            s.spriteName = spriteName;
            if (collider)
            {
                Collider(go, width, height);
            }
            return go;
        }

        /// <summary>
        /// Sizes are keyed by sprite name, for example gesture_01 at 120×160 (portrait) and
        /// gesture_05 at 160×120 (landscape).
        /// </summary>
        static void RegisterSpriteSizes()
        {
            UISprite.spriteSizes["gesture_01"] = new Vector2(120, 160);
            UISprite.spriteSizes["gesture_05"] = new Vector2(160, 120);
            UISprite.spriteSizes["black"] = new Vector2(60, 60);
            UISprite.spriteSizes["white"] = new Vector2(60, 60);
        }

        // ---------------- level 1: photo edit ----------------

        internal static void PhotoEdit()
        {
            // Sprite sizes are registered before any widget of this level is built.
            RegisterSpriteSizes();
            Skybox();

            // The scene view: the photo square of the default viewport "0|0.1|1|0.5625" on 750x1334
            // virtual pixels (ScaleToFullScreen refits it to the real viewport).
            Vector3 photoCentre = new Vector3(0, 158, 0);
            // 750 is the full width of the 750×1334 virtual screen. Every photo layer below uses
            // this size and photoCentre, so the layers stay aligned.
            const int photoSize = 750;

            // The edit scene's camera is orthographic; its light gets no sun centre.
            Camera mainCam = MainCamera(true);
            MainLight(null);

            // NGUI: the main UI root with the camera, the photo layers, the eraser, magnifier and buttons.
            GameObject uiRoot = UIRootObject("UIRoot");
            Camera uiCam = UICameraObject(uiRoot.transform);
            UICamera uiCamera = uiCam.GetComponent<UICamera>();

            // The bottom photo layer at depth 0. ScaleToFullScreen refits it using the UI camera.
            GameObject photo = New("PhotoContainer", uiRoot.transform, photoCentre);
            UITexture photoTex = Widget<UITexture>(photo, photoSize, photoSize, 0);
            Add<ScaleToFullScreen>(photo).fatherCam = uiCam;

            // The eraser layer sits directly above the photo at depth 1, with the same centre and
            // size.
            GameObject eraserGo = New("EraserTool", uiRoot.transform, photoCentre);
            EraserTool eraser = Add<EraserTool>(eraserGo);
            UITexture eraserTex = Widget<UITexture>(eraserGo, photoSize, photoSize, 1);
            InputCtrl inputCtrl = Add<InputCtrl>(eraserGo);
            inputCtrl.Target = eraserGo.transform;
            inputCtrl.relativeCamera = uiCam;
            // All three gestures of InputCtrl start switched off, and the UIDragObject below
            // starts disabled.
            inputCtrl.EnableOneFingerMove = false;
            inputCtrl.EnableTwoFingerRotate = false;
            inputCtrl.EnableTwoFingerScale = false;
            UIDragObject drag = Add<UIDragObject>(eraserGo);
            drag.target = eraserGo.transform;
            drag.enabled = false;
            // The collider covers the whole photo square, so touches anywhere on the photo hit the
            // eraser layer.
            Collider(eraserGo, photoSize, photoSize);
            Add<ScaleToFullScreen>(eraserGo).fatherCam = uiCam;

            GameObject front = New("PhotoContainerTransformFront", uiRoot.transform, photoCentre);
            UITexture frontTex = Widget<UITexture>(front, photoSize, photoSize, 2);
            // The front layer at depth 2 starts with its texture disabled; CCameraController
            // receives it below.
            frontTex.enabled = false;
            Add<ScaleToFullScreen>(front).fatherCam = uiCam;

            // The lomo layer sits at depth 3, above the other photo layers.
            GameObject lomo = New("lomo", uiRoot.transform, photoCentre);
            Widget<UITexture>(lomo, photoSize, photoSize, 3);

            // The brush sprite, 70 px at depth 10, draws above every photo layer; it becomes the
            // eraser's _brushTarget.
            GameObject brush = New("UISprite", uiRoot.transform, photoCentre);
            UISprite brushSprite = Widget<UISprite>(brush, 70, 70, 10);
            brushSprite.spriteName = "brush";

            // The magnifier: its panel holds the view frame "Bigger", the surface it is laid out
            // against and the two corner places it moves between; its camera follows the finger.
            GameObject magnifier = New("UIPanel", uiRoot.transform);
            UIPanel magnifierPanel = Add<UIPanel>(magnifier);
            // The magnifier panel starts disabled; the eraser receives it as _biggerView.
            magnifierPanel.enabled = false;
            GameObject surface = New("TextureSurface", magnifier.transform, photoCentre);
            Widget<UIWidget>(surface, photoSize, photoSize, 0);
            Add<ScaleToFullScreen>(surface).fatherCam = uiCam;
            // Worked number: a 200 px box centred 275 px from the photo centre reaches 275 + 100 =
            // 375, half of 750. So each container fills a top corner of the photo.
            GameObject left = New("ContainerLeft", magnifier.transform, photoCentre + new Vector3(-275, 275, 0));
            Widget<UIWidget>(left, 200, 200, 0);
            GameObject right = New("ContainerRight", magnifier.transform, photoCentre + new Vector3(275, 275, 0));
            Widget<UIWidget>(right, 200, 200, 0);
            // The view frame starts in the left corner place.
            GameObject biggerView = New("Bigger", magnifier.transform, left.transform.localPosition);
            Widget<UIWidget>(biggerView, 200, 200, 20);
            // biggerbg starts at the same place and holds a reference to the view frame.
            Add<biggerbg>(New("biggerbg", magnifier.transform, left.transform.localPosition)).bigger = biggerView.transform;

            GameObject biggerCamGo = New("biggerCam", uiRoot.transform, photoCentre);
            Camera biggerCam = Add<Camera>(biggerCamGo);
            biggerCam.orthographic = true;
            // Size 0.15 against the UI camera's 1 shows about 1 / 0.15 ≈ 6.7 times less area, a
            // magnified view of the UI layer.
            biggerCam.orthographicSize = 0.15f;
            biggerCam.nearClipPlane = -10f;
            biggerCam.farClipPlane = 10f;
            biggerCam.cullingMask = 1 << UILayer;
            // Depth 2 renders after the UI camera; the camera starts disabled.
            biggerCam.depth = 2;
            biggerCam.enabled = false;
            Bigger bigger = Add<Bigger>(biggerCamGo);
            bigger.biggerObj = biggerView.transform;
            bigger.left = left.transform;
            bigger.right = right.transform;
            // Bigger gets the view frame, both corner places and the main UICamera.
            bigger.mainUI = uiCamera;

            eraser.uiTex = eraserTex;
            eraser._uiCamera = uiCam;
            eraser._biggerView = magnifierPanel;
            eraser._biggerCam = biggerCam;
            eraser._brushTarget = brushSprite;
            // The eraser's references are set while everything is still inactive, so they are in
            // place before any Awake runs.
            eraser.colorShow = new Color(1f, 0.5f, 0.5f, 1f);

            // The four corner buttons of the selected character (the fourth is the rotate handle).
            UIWidget[] cornerBtns = new UIWidget[4];
            string[] btnNames = { "btnClose", "btnLight", "btnEdit", "btnShadow" };
            for (int i = 0; i < 4; i++)
            {
                // Each corner button is an 80 px sprite named after its object, with a collider.
                // They are created at zero and handed to UICtrlCharacterManager in this array
                // order.
                cornerBtns[i] = Sprite(btnNames[i], uiRoot.transform, Vector3.zero, 80, 80, btnNames[i], true).GetComponent<UISprite>();
            }

            // The watermark sits 250 px right and 300 px below the photo centre, as a 200×80
            // texture at depth 15.
            GameObject waterMark = New("WaterMarkController", uiRoot.transform, photoCentre + new Vector3(250, -300, 0));
            Add<WaterMarkController>(waterMark);
            Add<AsyncGetImage>(waterMark);
            Widget<UITexture>(waterMark, 200, 80, 15);

            GameObject notice = New("NoticeUICtr", uiRoot.transform, new Vector3(0, 560, 0));
            // The notice gets a non-null GUIStyle. Its panel starts at alpha 0, so the notice is
            // hidden until something raises the alpha.
            Add<NoticeUICtr>(notice).style = new GUIStyle();
            UIPanel noticePanel = Add<UIPanel>(notice);
            noticePanel.alpha = 0f;
            Widget<UILabel>(New("UILabel", notice.transform), 600, 60, 30);

            GameObject gesture = New("GestureHinter", uiRoot.transform, photoCentre);
            Add<GestureHinter>(gesture);
            UISprite gestureSprite = Widget<UISprite>(gesture, 120, 160, 25);
            // gesture_01 matches the 120×160 size registered above; alpha 0 hides the hint at
            // start.
            gestureSprite.spriteName = "gesture_01";
            gestureSprite.alpha = 0f;
            Widget<UILabel>(New("UILabel", gesture.transform, new Vector3(0, -120, 0)), 300, 50, 26);

            GameObject handHint = New("HandHintController", uiRoot.transform, photoCentre);
            HandHintController hand = Add<HandHintController>(handHint);
            Widget<UIWidget>(handHint, photoSize, photoSize, 40);
            GameObject handFrames = New("PlayImages", handHint.transform);
            PlayImages handPlay = Add<PlayImages>(handFrames);
            // The frame path and count are set on the player; the controller receives the camera
            // and the animated texture.
            handPlay.framePath = "HandHint/frame";
            handPlay.frameCount = 3;
            hand.uicam = uiCam;
            hand.animTex = Widget<UITexture>(handFrames, 200, 200, 41);

            GameObject eraseHint = New("EraseHintController", uiRoot.transform, photoCentre);
            EraseHintController eraseHintCtl = Add<EraseHintController>(eraseHint);
            Widget<UIWidget>(eraseHint, photoSize, photoSize, 45);
            // The erase hint stacks background 46, mask 47 and animation 48 above its own widget
            // at 45.
            eraseHintCtl.bg = Widget<UITexture>(New("UITexture", eraseHint.transform), photoSize, photoSize, 46);
            eraseHintCtl.mask = Widget<UITexture>(New("UITexture", eraseHint.transform), photoSize, photoSize, 47);
            GameObject eraseFrames = New("PlayImages", eraseHint.transform);
            PlayImages erasePlay = Add<PlayImages>(eraseFrames);
            erasePlay.framePath = "EraseTeach/frame";
            erasePlay.frameCount = 3;
            eraseHintCtl.animTex = Widget<UITexture>(eraseFrames, 200, 200, 48);

            GameObject pops = New("PopController", uiRoot.transform);
            PopController popCtl = Add<PopController>(pops);
            // Three pop-ups, stacked at y 400, 300 and 200.
            popCtl.pop_addCharacter = Pop(pops.transform, new Vector3(0, 400, 0));
            popCtl.pop_editMore = Pop(pops.transform, new Vector3(0, 300, 0));
            popCtl.pop_warning = Pop(pops.transform, new Vector3(0, 200, 0));

            // The second NGUI root holds the stickers.
            GameObject uiRoot2 = UIRootObject("UIRoot (1)");
            New("PlaceHolder", uiRoot2.transform, photoCentre);

            // The scripts without art.
            Add<PlantformInteractions>(Root("PlantformInteractions"));
            Add<LanguageController>(Root("LanguageController"));

            // The camera controller and screen capture share one object; the controller receives
            // the bottom photo layer and the front photo layer.
            GameObject camCtl = Root("CCameraController");
            CCameraController cameraController = Add<CCameraController>(camCtl);
            Add<CaptureScreen>(camCtl);
            cameraController.PhotoEditBottom = photoTex;
            cameraController.PhotoEditBottomFront = frontTex;

            Add<EditPhotoController>(Root("EditPhotoController"));

            // The character controller and the three input scripts share one object.
            GameObject charCtl = Root("CCharacterController");
            Add<CCharacterController>(charCtl);
            Add<EvenTouch_new>(charCtl);
            Add<GetInputEvent>(charCtl);
            Add<TapEvent>(charCtl);

            Add<PasterObjectController>(Root("PasterObjectController"));
            Add<TouchCtrlUI>(Root("TouchCtrlUI")).relativeCam = uiCam;

            GameObject filter = Root("FilterInfor");
            Add<FilterInfor>(filter);
            Add<AmplifyColorEffect>(filter);

            // The corner manager receives the UI camera and the four corner buttons.
            UICtrlCharacterManager corner = Add<UICtrlCharacterManager>(Root("UICtrlCharacterManager"));
            corner.uiCam = uiCam;
            corner.btns = cornerBtns;

            ColorCtr colors = Add<ColorCtr>(Root("ColorCtr"));
            // Highlight colours are amber; the unhighlighted text and button colours are white.
            colors._hightLightTextColor = new Color(1f, 0.8f, 0.2f, 1f);
            colors._unhightLightTextColor = Color.white;
            colors._hightLightBtnColor = new Color(1f, 0.8f, 0.2f, 1f);
            colors._unhightLightBtnColor = Color.white;
            colors._unseletFilterTextBgColor = new Color(0.2f, 0.2f, 0.2f, 1f);
            colors._whitColor = Color.white;

            // The UI root and its camera are at the world origin, so this puts the main camera in
            // the same place.
            mainCam.transform.position = Vector3.zero;
        }

        /// <summary>
        /// A 400×100 pop-up sprite at depth 50 with a 360×60 label at depth 51 above it.
        /// </summary>
        static PopFunctions Pop(Transform parent, Vector3 localPosition)
        {
            GameObject go = New("PopFunctions", parent, localPosition);
            PopFunctions pop = Add<PopFunctions>(go);
            Widget<UISprite>(go, 400, 100, 50);
            Widget<UILabel>(New("UILabel", go.transform), 360, 60, 51);
            return pop;
        }

        // ---------------- level 2: AR ----------------

        internal static void AR()
        {
            Skybox();

            // The camera picture: a quad under its own orthographic camera, behind everything.
            GameObject webCamCamGo = Root("WebCamCamera");
            // The picture camera sits 100 units below the scene. At depth -1 it renders before the
            // main camera and sees only layer 4.
            webCamCamGo.transform.position = new Vector3(0, -100, 0);
            Camera webCamCam = Add<Camera>(webCamCamGo);
            webCamCam.orthographic = true;
            webCamCam.orthographicSize = 1f;
            webCamCam.depth = -1;
            webCamCam.cullingMask = 1 << 4;
            // The quad is 10 units in front of its camera. Its layer is set after New because New
            // copies the parent's layer, and layer 4 is the one its camera renders.
            GameObject webCam = New("WebCam", webCamCamGo.transform, new Vector3(0, 0, 10));
            webCam.layer = 4;
            Add<WebCam>(webCam);
            Add<MeshFilter>(webCam).mesh = QuadMesh();
            Add<MeshRenderer>(webCam).material = PlainMaterial(Color.white);

            Camera mainCam = MainCamera(false);
            // The perspective AR camera clears only depth, so the camera picture stays behind the
            // scene. It skips both the UI layer and layer 4.
            mainCam.clearFlags = CameraClearFlags.Depth;
            mainCam.cullingMask = ~((1 << UILayer) | (1 << 4));
            Add<NewGyroscope>(mainCam.gameObject);

            GameObject sun = Root("SunCenter");
            // The SunCenter root becomes the light's SunCenter.
            MainLight(sun.transform);

            GameObject ar = Root("ArInteractions");
            ArInteractions arInteractions = Add<ArInteractions>(ar);
            // The AR scene's ArInteractions starts with the default character data.
            arInteractions._data = DefaultCharacterData();

            Add<CharacterControllerAR>(Root("CharacterControllerAR"));

            GameObject touch = Root("_characterController");
            EvenTouch_AR evenTouch = Add<EvenTouch_AR>(touch);
            evenTouch.eventCamera = mainCam;
            // The touch script uses the main camera, and its gesture recognizer is the
            // GetInputEvent on the same object.
            evenTouch._gestureRecognizer = Add<GetInputEvent>(touch);

            Add<CaptureScreenAr>(Root("CaptureScreenAr"));

            ARAudioController audio = Add<ARAudioController>(Root("ARAudioController"));
            AudioInfo dida = new AudioInfo();
            dida.name = "dida";
            // AudioClip.Create takes sample count, channels and frequency: 11025 samples at 22050
            // Hz is 0.5 s, and the tap clip's 4410 samples are 0.2 s.
            dida.clip = AudioClip.Create("dida", 11025, 1, 22050, false);
            audio.sceneAudios = new AudioInfo[] { dida };
            AudioInfo tap = new AudioInfo();
            tap.name = "tap";
            tap.clip = AudioClip.Create("tap", 4410, 1, 22050, false);
            audio.touchAudios = new AudioInfo[] { tap };

            GameObject uiRoot = UIRootObject("UIRoot");
            Camera uiCam = UICameraObject(uiRoot.transform);

            GameObject panel = New("PanelUI", uiRoot.transform);
            Add<UIPanel>(panel);

            GameObject arrow = New("Arrow", panel.transform);
            Add<ArrowIndecator>(arrow);
            Widget<UISprite>(arrow, 80, 80, 10).spriteName = "arrow";

            // The reset button is 520 px below the centre. Its two rings of 140 and 160 px sit at
            // depths 9 and 8, behind the 120 px button at depth 10.
            GameObject reset = New("ResetBtn", panel.transform, new Vector3(0, -520, 0));
            ResetBtnEffect resetEffect = Add<ResetBtnEffect>(reset);
            Widget<UISprite>(reset, 120, 120, 10).spriteName = "reset";
            Collider(reset, 120, 120);
            resetEffect.circle1 = Widget<UISprite>(New("UISprite", reset.transform), 140, 140, 9);
            resetEffect.circle2 = Widget<UISprite>(New("UISprite", reset.transform), 160, 160, 8);

            GameObject manager = New("UICtrlCharacterManagerAR", panel.transform);
            UICtrlCharacterManagerAR managerAR = Add<UICtrlCharacterManagerAR>(manager);
            managerAR.uiCam = uiCam;
            managerAR.WorldCam = mainCam;
            GameObject rotateBtn = New("UISprite", manager.transform);
            UISprite rotateSprite = Widget<UISprite>(rotateBtn, 100, 100, 12);
            rotateSprite.spriteName = "rotate";
            Collider(rotateBtn, 100, 100);
            // The AR manager's only button is the rotate sprite.
            managerAR.btns = new UIWidget[] { rotateSprite };

            GameObject splash = New("SplashObj", uiRoot.transform);
            // The splash covers the whole 750×1334 screen at depth 100, above everything, and
            // starts at alpha 0.
            UISprite splashSprite = Widget<UISprite>(splash, 750, 1334, 100);
            splashSprite.spriteName = "white";
            splashSprite.alpha = 0f;
        }

        /// <summary>The character data the AR scene's inspector holds for its debug button.</summary>
        internal static CharacterData DefaultCharacterData()
        {
            CharacterData data = new CharacterData();
            data.mPath = string.Empty;
            data.waterMarkPath = string.Empty;
            data.mSerieID = "test";
            data.mCharacterID = "test";
            // The selected pose and face are the first entries of their lists and match clip names
            // the bundle's character has.
            data.mSelectPose = "pose1";
            data.mSelectFace = "face1";
            data.mPoseList.AddRange(new string[] { "pose1", "pose2", "pose3" });
            data.mFaceList.AddRange(new string[] { "face1", "face2", "face3" });
            data.maxNumLimit = "5";
            // As Unity serializes them: no null strings or arrays.
            data.pasterTypeLimit = new PartFunctionLimit("no", new string[0]);
            data.filterLimit = new PartFunctionLimit("no", new string[0]);
            data.otherSeriesLimit = new PartFunctionLimit("no", new string[0]);
            data.eraseLimit = new FunctionLimit();
            // Each limit's functionName is set to an empty string after construction, so none of
            // them is left null.
            data.pasterTypeLimit.functionName = string.Empty;
            data.filterLimit.functionName = string.Empty;
            data.otherSeriesLimit.functionName = string.Empty;
            data.eraseLimit.functionName = string.Empty;
            return data;
        }
    }
}

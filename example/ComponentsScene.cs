// The start: the "Components" level, one object for each small component that no loaded scene holds,
// carrying what its script reads, so each can be driven with send, touch, mouse, key and click.
// NGUI parts sit under "UIRoot" (1 virtual pixel = 1 screen pixel on 750x1334, (0, 0) at the screen
// centre); 3-D parts in front of the perspective "Main Camera" at the origin.
using UnityEngine;
using static Example.SceneKit;

namespace Example
{
    public static class ComponentsScene
    {
        public static void Build()
        {
            GameObject camGo = Scenes.MainCamera(false).gameObject;

            GameObject uiRoot = Scenes.UIRootObject("UIRoot");
            Camera uiCam = Scenes.UICameraObject(uiRoot.transform);
            Transform ui = uiRoot.transform;

            ColorCtr colors = Add<ColorCtr>(Scenes.Root("ColorCtr"));
            colors._hightLightBtnColor = new Color(1f, 0.8f, 0.2f, 1f);
            colors._unhightLightBtnColor = Color.white;
            Add<CaptureScreen>(Scenes.Root("CaptureScreen"));

            // Pickers: a 200x200 square (screen x 75..275, y 867..1067) and a circle of radius 100
            // around screen (575, 967); the circle's values drive TestQuaterion.GetValue.
            UIColorPicker square = Picker<UIColorPicker>("UIColorPicker", ui, new Vector3(-200, 300, 0), uiCam);
            square.SetDelegate(v => Debug.Log("UIColorPicker value " + v));
            UIColorPickerCircle circle = Picker<UIColorPickerCircle>("UIColorPickerCircle", ui, new Vector3(200, 300, 0), uiCam);

            GameObject quat = Scenes.Root("TestQuaterion");
            TestQuaterion test = Add<TestQuaterion>(quat);
            quat.transform.position = new Vector3(0, 0, 10);
            test.cube = Scenes.Root("Cube").transform;
            test.cube.position = new Vector3(0, 0, 10);
            test.sphere = Scenes.Root("Sphere").transform;
            test.plane = Scenes.Root("Plane").transform;
            test.cameraTrans = camGo.transform;
            test.parent = Scenes.Root("Parent").transform;
            test.child = Scenes.Root("Child").transform;
            test.target = Scenes.Root("Target").transform;
            test.picker = circle;

            // Sliders: a rotation of ±45° about z (with Rotate90) and a scale from 1 to 2.
            GameObject rot = Scenes.Root("SliderControllerRotate");
            SliderControllerRotate sr = Add<SliderControllerRotate>(rot);
            sr.valueFrom = 45;
            sr.valueTo = -45;
            sr.rotationFrom = new Vector3(0, 0, 45);
            sr.rotationTo = new Vector3(0, 0, -45);
            Add<SliderRotate90>(rot);
            SliderControllerScale ss = Add<SliderControllerScale>(Scenes.Root("SliderControllerScale"));
            ss.valueFrom = 1;
            ss.valueTo = 2;
            ss.scaleFrom = Vector3.one;
            ss.scaleTo = new Vector3(2, 2, 1);

            // A horizontal list of ten cells 158 apart starting at the screen's left edge; a click on
            // a cell reaches ScrollViewClickAdjust.OnClickItem, as the cells' buttons do.
            GameObject scroll = New("ScrollView", ui, new Vector3(-375, -500, 0));
            Add<UIPanel>(scroll);
            Add<ScrollViewClickAdjust>(scroll);
            GameObject grid = New("Grid", scroll.transform);
            for (int i = 0; i < 10; i++)
            {
                GameObject item = Sprite("Item" + i, grid.transform, new Vector3(i * 158, 0, 0), 150, 150);
                Collider(item, 150, 150);
                UIEventListener.Get(item).onClick = go => ScrollViewClickAdjust.OnClickItem(go.transform);
            }

            // Effects.
            GameObject move = Sprite("UIMoveEffect", ui, new Vector3(0, -300, 0), 200, 80);
            UIMoveEffect moveEffect = Add<UIMoveEffect>(move);
            moveEffect.posIn = move.transform.localPosition;
            moveEffect.targetObj = move;
            moveEffect.ChangeUIWhenOut += e => Debug.Log("UIMoveEffect out at " + e.transform.localPosition);
            GameObject pulse = Sprite("BtnScaleEffect", ui, new Vector3(0, -150, 0), 120, 60);
            Add<UIButton>(pulse);
            Add<BtnScaleEffect>(pulse);
            Add<ActiveEffect>(Box("ActiveEffect", new Vector3(-2, 0, 10), Color.gray));

            GameObject marker = Scenes.Root("CEffectObject");
            Add<CEffectObject>(marker);
            Box("Arrow", Vector3.zero, Color.red).transform.SetParent(marker.transform, false);
            Collider(Box("EffectTarget", new Vector3(2, 0, 10), Color.blue), 1, 1);

            Add<AudioController>(Scenes.Root("AudioController"));
            // The clip PlayAudio takes by name: send AudioController PlayAudio Click.
            Add<AudioSource>(Scenes.Root("Click")).clip = AudioClip.Create("click", 22050, 1, 22050, false);

            // Fitting and sizing.
            GameObject full = Scenes.Root("MakeFullScreen");
            Add<MakeFullScreen>(full);
            New("Backdrop", full.transform);
            Add<SetLogoPos>(Sprite("SetLogoPos", ui, new Vector3(0, 500, 0), 150, 150));
            GameObject tools = New("UITools", ui);
            Add<UITools>(tools);
            Add<UIPanel>(tools);
            Collider(tools, 10, 10);
            GameObject toolsChild = New("UIToolsChild", tools.transform);
            Add<UIPanel>(toolsChild);
            Collider(toolsChild, 10, 10);

            GameObject plane = Scenes.Root("MarkPlane");
            plane.transform.position = new Vector3(0, -2, 10);
            MarkShadow mark = Add<MarkShadow>(New("MarkShadow", plane.transform));
            mark.relativePlane = plane.transform;
            mark.BoneLeft = New("BoneLeft", plane.transform, new Vector3(-1, 1, 0)).transform;
            mark.BoneRight = New("BoneRight", plane.transform, new Vector3(1, 1, 1)).transform;

            GameObject frame = Sprite("CaptionFrame", ui, new Vector3(0, 150, 0), 200, 100);
            GameObject caption = New("TextInputScale", frame.transform);
            Widget<UILabel>(caption, 160, 50, 6);
            Add<TextInputScale>(caption).parentWidget = frame.GetComponent<UIWidget>();

            // AR appearances: the targets, the effect prefab (kept inactive) and the jump-in shadow.
            Scenes.Root("AppearanceEffect");
            Inactive(Box("Sparkle", Vector3.zero, Color.yellow));
            Scenes.Root("AppearanceJumpIn");
            Box("SimpleShadow", new Vector3(0, -1, 10), Color.black);
            Scenes.Root("AppearanceScale");
            Add<StaticCalls>(Scenes.Root("StaticCalls"));

            // Demo scripts.
            GameObject target = Scenes.Root("DemoSceneTarget");
            Add<DemoSceneTarget>(target).hitEffect = Add<ParticleSystem>(New("HitEffect", target.transform));
            Add<Back>(Scenes.Root("Back"));
            GameObject text = Scenes.Root("CustomFontMeshGenerator");
            Add<MeshFilter>(text);
            Add<MeshRenderer>(text);
            Add<CustomFontMeshGenerator>(text);
            GameObject charge = Scenes.Root("ChargeModeSwitcher");
            Add<ChargeModeSwitcher>(charge).tapDetector = Add<TapDetector>(charge);
            // The OS font list, full-width rows from the top, is drawn after the buttons above, so they keep their clicks.
            Add<LoadOSFonts>(Scenes.Root("LoadOSFonts"));
            Widget<UILabel>(New("Label", ui, new Vector3(0, -600, 0)), 300, 40, 6);

            // Input.Touches' gesture object, and the RTS camera: a pivot (targetT) with the camera 8 behind it.
            Add<IT_Gesture>(Scenes.Root("Gesture"));
            GameObject pivot = Scenes.Root("RTSPivot");
            pivot.transform.position = new Vector3(0, 0, 20);
            GameObject rts = New("RTSCam_RotateObject", pivot.transform, new Vector3(0, 0, -8));
            Add<RTSCam_RotateObject>(rts).targetT = pivot.transform;
        }

        static T Picker<T>(string name, Transform parent, Vector3 localPosition, Camera uiCam) where T : UIColorPicker
        {
            GameObject go = Sprite(name, parent, localPosition, 200, 200);
            T picker = Add<T>(go);
            picker.uiCam = uiCam;
            picker.picker = Sprite("Knob", go.transform, Vector3.zero, 20, 20).transform;
            return picker;
        }

        static GameObject Sprite(string name, Transform parent, Vector3 localPosition, int width, int height)
        {
            GameObject go = New(name, parent, localPosition);
            Widget<UISprite>(go, width, height, 5);
            return go;
        }

        static GameObject Box(string name, Vector3 position, Color color)
        {
            GameObject go = Scenes.Root(name);
            go.transform.position = position;
            Add<MeshFilter>(go).mesh = BoxMesh(Vector3.one, -0.5f);
            Add<MeshRenderer>(go).material = PlainMaterial(color);
            return go;
        }
    }

    /// <summary>The static calls no project script makes, each run by `send StaticCalls <method>` on the
    /// level's objects.</summary>
    public class StaticCalls : MonoBehaviour
    {
        void MakeFull()
        {
            MakeFullScreen.MakeFull(Camera.main, Player.FindAny("Backdrop"), 10f);
        }

        void HideViews()
        {
            UITools.SetView(Player.FindAny("UITools"), true, false, false);
        }

        void ShowView()
        {
            UITools.SetView(Player.FindAny("UITools"), false, true, true);
        }

        void AppearanceEffect()
        {
            AR.AppearanceEffect.GetAppearance(Player.FindAny("AppearanceEffect"), 0.3f, Player.FindAny("Sparkle"), new Vector3(0, 0, 5)).Appearance(4);
        }

        void AppearanceJumpIn()
        {
            AR.AppearanceJumpIn.GetAppearance(Player.FindAny("AppearanceJumpIn"), new Vector3(0, 5, 10), new Vector3(0, -1, 10), 0.5f, Player.FindAny("SimpleShadow").transform, null).Appearance(null);
        }
    }
}

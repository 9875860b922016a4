// The start: the placeholder prefabs the scripts load with Resources.Load (Host.prefabs) and the
// placeholder character any existing asset-bundle file yields (Host.bundleAssets). Each builder
// runs in the stand-in's asset scope; Instantiate copies it into the scene.
using UnityEngine;
using static Example.SceneKit;

namespace Example
{
    /// <summary>
    /// Builders for the objects the scripts load by name. Each registered delegate makes a new
    /// object tree whenever it is invoked. Objects built here are not made through SceneKit.New, so
    /// they start active and Activate does not track them.
    /// </summary>
    public static class Prefabs
    {
        /// <summary>World scale of the NGUI roots (2 / 1334 virtual pixels).</summary>
        const float UIScale = 2f / 1334f;

        /// <summary>
        /// Register must run before any lookup of these keys. The two sticker keys share one
        /// builder and differ only in the flag passed.
        /// </summary>
        public static void Register()
        {
            Host.prefabs["Paster"] = () => Paster(true);
            Host.prefabs["Paster_textOnly"] = () => Paster(false);
            Host.prefabs["PasterLabel"] = PasterLabel;
            Host.prefabs["characterBounds"] = CharacterBoundsPrefab;
            Host.prefabs["prefabs/_ShadowController"] = ShadowController;
            Host.prefabs["prefabs/SoftShadowProjector"] = SoftShadowProjector;
            // Each call yields a one-element array holding a newly built character.
            Host.bundleAssets = () => new GameObject[] { Character() };
        }

        /// <summary>
        /// SetParent with worldPositionStays false keeps the new object's local position and scale
        /// as given instead of compensating for the parent's scale. Copying the parent's layer
        /// keeps UI children on the layer the UI camera renders and raycasts.
        /// </summary>
        static GameObject Child(string name, Transform parent, Vector3 localPosition)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent, false);
            go.transform.localPosition = localPosition;
            go.layer = parent.gameObject.layer;
            return go;
        }

        // ---------------- stickers ----------------

        /// <summary>Sticker root (tag PasterItem) → PasterTex (PasterItemBtn, UITexture, collider)
        /// → Frame and the five buttons, wired with UIButtonMessage to PasterTex.</summary>
        static GameObject Paster(bool withImage)
        {
            // The flag picks the root's name; the rest of the tree is built the same way either
            // way.
            GameObject root = new GameObject(withImage ? "Paster" : "Paster_textOnly");
            root.layer = UILayer;
            root.tag = "PasterItem";
            // Saved at the UI's world scale: PasterItemBtn.Init reparents the root keeping its world
            // scale, so it lands under the UI root at local scale 1.
            root.transform.localScale = Vector3.one * UIScale;

            // The buttons and the frame are children of PasterTex, not of the root, so they follow
            // the picture when PasterTex is moved, scaled or rotated.
            GameObject tex = Child("PasterTex", root.transform, Vector3.zero);
            PasterItemBtn item = tex.AddComponent<PasterItemBtn>();
            // Depth order inside a sticker: picture 3, frame 4, buttons 6, so the frame draws over
            // the picture and the buttons over both.
            Widget<UITexture>(tex, 300, 300, 3);
            Collider(tex, 300, 300);

            // The frame is 310 px against the picture's 300, a 5 px margin on each side.
            Widget<UISprite>(Child("Frame", tex.transform, Vector3.zero), 310, 310, 4).spriteName = "frame";

            // The offsets of ±150 are half the 300 px picture, so the buttons sit at its corners
            // and edge. Close is top-left, scale bottom-right, rotate top-right, colour
            // bottom-left, and edit at the middle of the bottom edge.
            item.ObjClose = Button("ObjClose", tex, new Vector3(-150, 150, 0), "OnClickCloseBtn", "close");
            // No function name is passed, so this handle gets no UIButtonMessage; its
            // UIDragScaleAndRotate acts on the picture's UITexture with scaling and rotating both
            // on.
            item.ObjScale = Button("ObjScale", tex, new Vector3(150, -150, 0), null, "scale");
            UIDragScaleAndRotate scale = item.ObjScale.AddComponent<UIDragScaleAndRotate>();
            scale.target = tex.GetComponent<UITexture>();
            scale._allowScale = true;
            scale._allowRotate = true;
            item.ObjRotate = Button("ObjRotate", tex, new Vector3(150, 150, 0), "OnClickRotateBtn", "rotate");
            item.ObjColor = Button("ObjColor", tex, new Vector3(-150, -150, 0), "OnClickColorBtn", "black");
            // The colour button also gets a UIButton whose normal sprite matches the sprite it was
            // created with.
            item.ObjColor.AddComponent<UIButton>().normalSprite = "black";
            item.ObjEdit = Button("ObjEdit", tex, new Vector3(0, -150, 0), "OnClickEditBtn", "edit");
            return root;
        }

        /// <summary>
        /// Every button is a 60×60 sprite at depth 6 with a collider of the same size. A
        /// UIButtonMessage is added only when a function name is given.
        /// </summary>
        static GameObject Button(string name, GameObject sticker, Vector3 localPosition, string function, string spriteName)
        {
            GameObject go = Child(name, sticker.transform, localPosition);
            Widget<UISprite>(go, 60, 60, 6).spriteName = spriteName;
            Collider(go, 60, 60);
            if (function != null)
            {
                UIButtonMessage msg = go.AddComponent<UIButtonMessage>();
                // The target is the object passed in (PasterTex in Paster), which carries
                // PasterItemBtn, not the tagged root.
                msg.target = sticker;
                msg.functionName = function;
            }
            return go;
        }

        static GameObject PasterLabel()
        {
            GameObject go = new GameObject("PasterLabel");
            go.layer = UILayer;
            // Same UIScale as the sticker root, so its 240×60 virtual pixels measure the same in
            // world units as widgets under a UI root.
            go.transform.localScale = Vector3.one * UIScale;
            UILabel label = Widget<UILabel>(go, 240, 60, 5);
            label.text = "Hello";
            // UIInput edits the label created just above; the collider of the same 240×60 size is
            // what receives touches.
            UIInput input = go.AddComponent<UIInput>();
            input.label = label;
            go.AddComponent<TextInputScale>();
            Collider(go, 240, 60);
            return go;
        }

        // ---------------- character parts ----------------

        /// <summary>CharacterBounds with its collider and the two shapes it shows.</summary>
        static GameObject CharacterBoundsPrefab()
        {
            GameObject root = new GameObject("characterBounds");
            root.AddComponent<CharacterBounds>();
            // The collider is a unit cube, and the shapes below use a box mesh from -0.5 to 0.5 on
            // each axis, so the collider and the shapes line up around the root's origin.
            root.AddComponent<BoxCollider>().size = Vector3.one;
            // One translucent white material (alpha 0.3) is shared by both shapes.
            Material m = PlainMaterial(new Color(1f, 1f, 1f, 0.3f));
            foreach (string name in new string[] { "boxBounds", "sphereBounds" })
            {
                GameObject shape = Child(name, root.transform, Vector3.zero);
                // Both children, including sphereBounds, get the same box mesh; yBase -0.5 centres
                // its unit height on the origin.
                shape.AddComponent<MeshFilter>().mesh = BoxMesh(Vector3.one, -0.5f);
                shape.AddComponent<MeshRenderer>().material = m;
            }
            return root;
        }

        /// <summary>ShadowControllerNew with its simple shadow plane (RealDirectionShadow on a six-vertex mesh).</summary>
        static GameObject ShadowController()
        {
            GameObject root = new GameObject("_ShadowController");
            ShadowControllerNew shadow = root.AddComponent<ShadowControllerNew>();
            GameObject plane = Child("shadowPlane_simple", root.transform, Vector3.zero);
            plane.AddComponent<MeshFilter>().mesh = ShadowPlaneMesh();
            // The shadow plane gets its own half-transparent black material each time the prefab
            // is built.
            plane.AddComponent<MeshRenderer>().material = PlainMaterial(new Color(0f, 0f, 0f, 0.5f));
            plane.AddComponent<RealDirectionShadow>();
            // The controller reaches its plane through this field, set here because nothing else
            // links them.
            shadow.shadowPlane_simple = plane;
            return root;
        }

        static GameObject SoftShadowProjector()
        {
            // Only the components are added; none of their fields are set.
            GameObject root = new GameObject("SoftShadowProjector");
            root.AddComponent<ShadowProjectorTool>();
            root.AddComponent<Projector>();
            root.AddComponent<DynamicShadowProjector.DrawTargetObject>();
            root.AddComponent<DynamicShadowProjector.ShadowTextureRenderer>();
            return root;
        }

        // ---------------- the bundle's character ----------------

        public static readonly string[] ClipNames = { "pose1", "pose2", "pose3", "face1", "face2", "face3", "special1" };

        /// <summary>A root with CCharacter and an Animator (clips pose1..3, face1..3, special1), a
        /// box-shaped skinned body 0.25 × 0.6 × 0.2 standing on its origin (400 virtual pixels tall
        /// under the edit scene's camera), and the bones
        /// spine1 → spine2 → neck → head with BodyPartIdentify.</summary>
        public static GameObject Character()
        {
            GameObject root = new GameObject("character");
            CCharacter character = root.AddComponent<CCharacter>();
            Animator animator = root.AddComponent<Animator>();
            // Each character gets its own controller, with one clip per entry of ClipNames.
            animator.runtimeAnimatorController = Controller();

            GameObject body = Child("body", root.transform, Vector3.zero);
            SkinnedMeshRenderer smr = body.AddComponent<SkinnedMeshRenderer>();
            // yBase 0 puts the body's bottom at the root's origin; the 0.6 height is split into 10
            // steps of 0.06 by the mesh's 11 rings.
            smr.sharedMesh = BoxMesh(new Vector3(0.25f, 0.6f, 0.2f), 0f);
            Material skin = PlainMaterial(new Color(0.9f, 0.8f, 0.7f, 1f));
            skin.SetFloat("_Glossiness", 0.5f);
            smr.material = skin;
            // The body renderer is the only entry of mainBodyRenders.
            character.mainBodyRenders = new SkinnedMeshRenderer[] { smr };

            // parent walks down the chain, so each bone is created under the previous one.
            Transform parent = root.transform;
            BodyPartIdentify.Struct_BodyPart[] parts =
            {
                BodyPartIdentify.Struct_BodyPart.spine1, BodyPartIdentify.Struct_BodyPart.spine2,
                BodyPartIdentify.Struct_BodyPart.neck, BodyPartIdentify.Struct_BodyPart.head,
            };
            // Heights are offsets from the previous bone. Traced: spine1 at 0.3, spine2 at 0.4,
            // neck at 0.52 and head at 0.57 above the root, all within the 0.6-tall body.
            float[] heights = { 0.3f, 0.1f, 0.12f, 0.05f };
            for (int i = 0; i < parts.Length; i++)
            {
                // The bone is named with the enum value's text, for example "spine1".
                GameObject bone = Child(parts[i].ToString(), parent, new Vector3(0, heights[i], 0));
                bone.AddComponent<BodyPartIdentify>().bodyPart = parts[i];
                parent = bone.transform;
            }
            return root;
        }

        static RuntimeAnimatorController Controller()
        {
            AnimationClip[] clips = new AnimationClip[ClipNames.Length];
            for (int i = 0; i < clips.Length; i++)
            {
                // Clips are made in ClipNames order, so clips[i] carries ClipNames[i].
                clips[i] = new AnimationClip(ClipNames[i], 1f);
            }
            return new RuntimeAnimatorController(clips);
        }
    }
}

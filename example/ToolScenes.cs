// The start: the tool and test scenes (ModelTest, CapturePose, TestPaster, testFilter, TestWebCamera,
// tester, testCharacterData): each the level-1 or level-2 placeholder scene plus the tool's own objects.
// The tools that fetch from the web get the server stand-in (stubs/AssetServer) with its files.
using System.IO;
using System.Linq;
using UnityEngine;
using static Example.SceneKit;

namespace Example
{
    /// <summary>
    /// Builds tool and test scenes by name: each builder first lays down a base scene through
    /// Scenes, then adds its buttons, labels and tool component on top, and the builders for the
    /// web tools call Servers first so the hosts are mapped before anything else is built.
    /// </summary>
    public static class ToolScenes
    {
        /// <summary>The hosts the tools' URLs name; each is served from its own folder.</summary>
        public static readonly string[] ServerHosts = { "api.example:8001", "assets.example", "www.demo-assets.example", "www.asset-server.example" };

        /// <summary>The light presets the tools read from testLight.xml.</summary>
        public const string LightJson = "{\"environmentMin\":0.2,\"environmentMax\":0.9,\"mainLightMin\":0.1,\"mainLightMax\":0.6,\"hdrAdd\":1.1,\"hdrOrigin\":1.4,\"addThread\":0.4,\"reflectionMax\":0.8}";

        /// <summary>
        /// Matches the exact, case-sensitive scene name; a name that matches no case builds nothing
        /// and raises no error.
        /// </summary>
        public static void Build(string name)
        {
            switch (name)
            {
                case "ModelTest":
                    ModelTest();
                    break;
                case "CapturePose":
                    CapturePose();
                    break;
                case "TestPaster":
                    TestPaster();
                    break;
                case "testFilter":
                    TestFilter();
                    break;
                case "TestWebCamera":
                    TestWebCamera();
                    break;
                case "tester":
                    Tester();
                    break;
                case "testCharacterData":
                    Scenes.PhotoEdit();
                    Add<testCharacterData>(Scenes.Root("testCharacterData")).testData = CharacterJson();
                    break;
            }
        }

        static Transform MainUI()
        {
            // First throws InvalidOperationException when no root is named "UIRoot", so this must
            // run after a base scene that creates that root has been built.
            return Scenes.AllRoots().First(r => r.name == "UIRoot").transform;
        }

        /// <summary>An NGUI button (sprite, collider, a child label) in the free band below the photo.</summary>
        static GameObject Button(string name, Transform parent, int column, int row, string text)
        {
            // Lays buttons on a grid whose columns step 150 right from x = -300 and whose rows
            // step 100 down from y = -300; for example, column 2, row 1 gives (0, -400).
            GameObject go = New(name, parent, new Vector3(-300 + 150 * column, -300 - 100 * row, 0));
            // The sprite has depth 60 and its label 61, so the label draws above it, and the
            // collider matches the 130x80 sprite so the whole button takes clicks.
            Widget<UISprite>(go, 130, 80, 60).spriteName = "button";
            Collider(go, 130, 80);
            Widget<UILabel>(New("Label", go.transform), 120, 70, 61).text = text;
            return go;
        }

        static UILabel Label(string name, Transform parent, Vector3 localPosition)
        {
            // Labels are 700 by 60 at depth 62, which is above both the sprite and the label of
            // every button.
            return Widget<UILabel>(New(name, parent, localPosition), 700, 60, 62);
        }

        /// <summary>The level-1 light under the name the tools find it by.</summary>
        static void NameMainLight()
        {
            // Renames the first root that has a LightAndShadowController; First throws when there
            // is none, so the base scene must already be built.
            Scenes.AllRoots().First(r => r.GetComponent<LightAndShadowController>() != null).name = "_MainLight";
        }

        static string CharacterJson()
        {
            // The pose and face lists each name three entries, with pose1 and face1 selected, so
            // the character data starts with a valid selection.
            return "{\"mPath\":\"file://" + Application.streamingAssetsPath + "/asset_u3d.assetbundle\",\"mSerieID\":\"test\",\"mCharacterID\":\"test\","
                + "\"mSelectPose\":\"pose1\",\"mSelectFace\":\"face1\",\"mPoseList\":[\"pose1\",\"pose2\",\"pose3\"],\"mFaceList\":[\"face1\",\"face2\",\"face3\"]}";
        }

        // ---------------- the web servers ----------------

        /// <summary>Writes the files the servers hold (when missing), starts the server stand-in and
        /// points the hosts at it: host H is served from data/servers/H.</summary>
        static void Servers()
        {
            string root = Path.Combine(Host.dataFolder, "servers");
            // ReadAllBytes throws if 1.png is missing, and that happens before any server file is
            // written.
            byte[] photo = File.ReadAllBytes(Path.Combine(Application.dataPath, "1.png"));
            // Every .assetbundle path gets these same bytes, so each host and platform folder
            // serves the same bundle content.
            byte[] bundle = Encoding(Player.BundleText);
            ServerFile(root, "www.demo-assets.example/test/modelTest/1.png", photo);
            ServerFile(root, "www.demo-assets.example/test/modelTest/lightXML/testLight.xml", Encoding(LightJson));
            ServerFile(root, "www.demo-assets.example/test/modelTest/asset_ios.assetbundle", bundle);
            ServerFile(root, "www.demo-assets.example/test/CapturePose/asset_android.assetbundle", bundle);
            ServerFile(root, "assets.example/test/CapturePose/bg.png", BlankTexture(640, 480, new Color(0.3f, 0.5f, 0.3f, 1f)).EncodeToPNG());
            ServerFile(root, "assets.example/test/CapturePose/sky.png", BlankTexture(640, 480, new Color(0.4f, 0.6f, 0.9f, 1f)).EncodeToPNG());
            ServerFile(root, "assets.example/test/CapturePose/testLight.xml", Encoding(LightJson));
            ServerFile(root, "assets.example/test/CapturePose/asset_ios.assetbundle", bundle);
            ServerFile(root, "assets.example/test/CapturePose/asset_android.assetbundle", bundle);
            ServerFile(root, "www.asset-server.example/test/CapturePose/asset_ios.assetbundle", bundle);
            // The pose lists of characters 7 and 8 (pose ids are unique across characters).
            ServerFile(root, "api.example:8001/poses_7.json", Encoding("[{\"id\":\"1\",\"animation_clip_name\":\"pose1\",\"animation_image_url\":\"\"},"
                + "{\"id\":\"2\",\"animation_clip_name\":\"pose2\",\"animation_image_url\":\"http://api.example:8001/photos/2.png\"},"
                + "{\"id\":\"3\",\"animation_clip_name\":\"face1\",\"animation_image_url\":\"\"},"
                + "{\"id\":\"4\",\"animation_clip_name\":\"face2\",\"animation_image_url\":\"\"}]"));
            ServerFile(root, "api.example:8001/poses_8.json", Encoding("[{\"id\":\"5\",\"animation_clip_name\":\"pose2\",\"animation_image_url\":\"\"}]"));
            // Start returns a base URL for the root folder, and each host maps to url/host; a
            // request for assets.example/test/CapturePose/bg.png therefore reaches
            // root/assets.example/test/CapturePose/bg.png.
            string url = AssetServer.Server.Start(root);
            foreach (string host in ServerHosts)
            {
                // The indexer overwrites an earlier entry, so calling Servers again remaps each
                // host to the newly returned url instead of throwing.
                Host.hostMap[host] = url + "/" + host;
            }
        }

        static byte[] Encoding(string text)
        {
            return System.Text.Encoding.UTF8.GetBytes(text);
        }

        static void ServerFile(string root, string path, byte[] bytes)
        {
            string file = Path.Combine(root, path);
            // An existing file is left untouched, so edits to server files survive later builds;
            // CreateDirectory makes any missing parent folders and does nothing for folders that
            // already exist.
            if (!File.Exists(file))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllBytes(file, bytes);
            }
        }

        // ---------------- ModelTest ----------------

        static void ModelTest()
        {
            // The order matters: the hosts are mapped first, then PhotoEdit builds the roots that
            // NameMainLight and MainUI look up.
            Servers();
            Scenes.PhotoEdit();
            NameMainLight();
            Transform ui = MainUI();
            string[] names = { "Btn_LoadBG", "Btn_LoadCharacter", "Btn_Look", "Btn_UpdateData", "Btn_bound", "Btn_erase",
                "Btn_character", "Btn_pose", "Btn_face", "Btn_capture", "btn_previous", "btn_next" };
            for (int i = 0; i < names.Length; i++)
            {
                // Twelve names on a five-column grid use i % 5 for the column and i / 5 for the
                // row, so index 7, Btn_pose, lands at column 2, row 1; the text is the part after
                // the first underscore, for example "btn_next" becomes "next".
                Button(names[i], ui, i % 5, i / 5, names[i].Substring(names[i].IndexOf('_') + 1));
            }
            Label("Label_info", ui, new Vector3(0, 620, 0));
            // ModelTestUIManager sits on its own root and starts with the default character data.
            Add<ModelTestUIManager>(Scenes.Root("ModelTestUIManager"))._data = Scenes.DefaultCharacterData();
        }

        // ---------------- CapturePose ----------------

        static void CapturePose()
        {
            Servers();
            // Maps the prefab key "captureTool/Btn_pose" to the PoseButton factory before the
            // scene and CapturePoseTool are built.
            Host.prefabs["captureTool/Btn_pose"] = PoseButton;
            Scenes.PhotoEdit();
            NameMainLight();
            Label("Label_info", MainUI(), new Vector3(0, 620, 0));

            // The tool's own UI root: TriggerCapturePannel shows and hides it.
            GameObject tool = Scenes.UIRootObject("UIRoot_CapturePose");
            Add<UIPanel>(tool);
            // Eight names fill row 0 and then columns 0 to 2 of row 1.
            string[] names = { "Btn_LoadBG", "Btn_LoadCharacter", "Btn_Look", "Btn_face", "Btn_UpdateData", "Btn_bound", "Btn_requestData", "Btn_Shadow" };
            for (int i = 0; i < names.Length; i++)
            {
                Button(names[i], tool.transform, i % 5, i / 5, names[i].Substring(names[i].IndexOf('_') + 1));
            }
            // The character-id input sits below the button rows at (150, -500) and takes clicks
            // through its own 280x80 collider.
            GameObject input = New("Input_characterId", tool.transform, new Vector3(150, -500, 0));
            Widget<UILabel>(input, 280, 80, 60);
            Collider(input, 280, 80);
            UIInput uiInput = Add<UIInput>(input);
            // The tool starts with character id "1".
            uiInput.value = "1";

            GameObject scroll = New("Scroll View_poseBtns", tool.transform, new Vector3(-200, 500, 0));
            // NGUI's UIScrollView works through the UIPanel on its own object, so the panel is
            // added first.
            Add<UIPanel>(scroll);
            Add<UIScrollView>(scroll);

            // CapturePoseTool is given the input it reads the character id from.
            Add<CapturePoseTool>(New("CapturePoseTool", tool.transform)).uiInput = uiInput;
        }

        /// <summary>The pose button the tool fills in: its name, id and state labels.</summary>
        static GameObject PoseButton()
        {
            // Each call makes a new, unparented button; the code that uses it is left to place it.
            GameObject go = new GameObject("Btn_pose");
            // The button is put on the UI layer so that NGUI's UI camera renders it and takes its
            // input.
            go.layer = UILayer;
            Widget<UISprite>(go, 200, 60, 70).spriteName = "button";
            Collider(go, 200, 60);
            // UIDragScrollView makes a drag that starts on the button scroll the scroll view that
            // contains it.
            go.AddComponent<UIDragScrollView>();
            string[] labels = { "label_btn_name", "label_id", "label_state" };
            for (int i = 0; i < labels.Length; i++)
            {
                GameObject label = new GameObject(labels[i]);
                label.transform.SetParent(go.transform, false);
                // The three labels sit at x = -60, 0 and 60 across the 200-wide button.
                label.transform.localPosition = new Vector3(-60 + 60 * i, 0, 0);
                label.layer = UILayer;
                // The labels use depth 71, so they draw above the button's sprite at depth 70.
                Widget<UILabel>(label, 60, 50, 71);
            }
            return go;
        }

        // ---------------- TestPaster, testFilter ----------------

        static void TestPaster()
        {
            Servers();
            Scenes.PhotoEdit();
            Transform ui = MainUI();
            string[] names = { "Btn_paster_image", "Btn_paster_image_text", "Btn_paster_text", "Btn_LoadBG" };
            for (int i = 0; i < names.Length; i++)
            {
                // Substring(4) drops the "Btn_" prefix, so "Btn_paster_image_text" becomes
                // "paster_image_text"; the four buttons fill columns 0 to 3 of row 0.
                Button(names[i], ui, i, 0, names[i].Substring(4));
            }
            // TestPaster starts from a new, default PasterData.
            Add<TestPaster>(Scenes.Root("TestPaster")).data = new PasterData();
        }

        static void TestFilter()
        {
            // Unlike the other photo tools, testFilter does not call Servers.
            Scenes.PhotoEdit();
            Transform ui = MainUI();
            Button("btn_previous", ui, 0, 0, "previous");
            Button("btn_next", ui, 1, 0, "next");
            Button("Btn_lomo", ui, 2, 0, "lomo");
            // The filter info label sits at y = -450, below the button row at y = -300.
            Label("Label_filterInfo", ui, new Vector3(0, -450, 0));
            Add<testFilter>(Scenes.Root("testFilter"));
        }

        // ---------------- TestWebCamera, tester (the AR scene) ----------------

        static void TestWebCamera()
        {
            Scenes.AR();
            GameObject canvas = Scenes.Root("Canvas");
            // These are uGUI buttons on the Canvas, not NGUI ones, and they have no label.
            Add<UnityEngine.UI.Button>(New("btn_back", canvas.transform));
            Add<UnityEngine.UI.Button>(New("btn_front", canvas.transform));
            Add<TestWebCamera>(Scenes.Root("TestWebCamera"));
        }

        static void Tester()
        {
            Scenes.AR();
            // A second, untagged camera (not Scenes.MainCamera): tester finds it by this name.
            Add<Camera>(Scenes.Root("Main Camera 1")).depth = -2;

            // The character placed in the scene (an instance of the bundle's character).
            Host.prefabs["example/character"] = Prefabs.Character;
            GameObject character = (GameObject)Object.Instantiate(Resources.Load("example/character"));
            // Places the character at (0, -1, 3), in front of the scene's cameras along z.
            character.transform.position = new Vector3(0, -1, 3);

            tester t = Add<tester>(Scenes.Root("tester"));
            // GetComponent returns null if the instance has no CCharacter, and that null is what
            // tester receives.
            t.cc = character.GetComponent<CCharacter>();
            t.data = Scenes.DefaultCharacterData();
        }
    }
}

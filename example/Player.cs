// The start: the player of the example program. It sets up the engine stand-in (platform, screen,
// data folder, level builder, prefabs, bundle assets, native activity), loads a level and runs the
// command lines the README lists (its "Start"). Tests use the same class to build the same scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Example
{
    public class Player
    {
        /// <summary>
        /// The settings a run starts from. The defaults are an Android phone with a 750x1334
        /// screen, level "0" and a data folder named "run".
        /// </summary>
        public class Options
        {
            public RuntimePlatform platform = RuntimePlatform.Android;
            public string level = "0";
            public int screenWidth = 750;
            public int screenHeight = 1334;
            public string dataFolder = "run";
            /// <summary>What the native activity answers to screenConfig().</summary>
            public string viewport = "0|0.1|1|0.5625";

            /// <summary>
            /// Reads the arguments as option/value pairs. Every option needs a value, so an odd
            /// last argument fails with "missing value" before its name is even checked. For
            /// example "--screen 1080X1920 --level 2" sets the width to 1080, the height to 1920
            /// and the level to "2".
            /// </summary>
            public static Options Parse(string[] args)
            {
                Options o = new Options();
                for (int i = 0; i < args.Length; i++)
                {
                    string a = args[i];
                    // v is null only when a is the last argument.
                    string v = i + 1 < args.Length ? args[i + 1] : null;
                    if (v == null)
                    {
                        throw new ArgumentException("missing value after " + a);
                    }
                    switch (a)
                    {
                        case "--platform":
                            // The platform name is matched without regard to case, so "android"
                            // works.
                            o.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), v, true);
                            break;
                        case "--level":
                            o.level = v;
                            break;
                        case "--screen":
                            // The text is lower-cased first, so both "x" and "X" separate width
                            // from height.
                            string[] wh = v.ToLowerInvariant().Split('x');
                            if (wh.Length != 2)
                            {
                                throw new ArgumentException("--screen wants WIDTHxHEIGHT, got " + v);
                            }
                            o.screenWidth = int.Parse(wh[0], CultureInfo.InvariantCulture);
                            o.screenHeight = int.Parse(wh[1], CultureInfo.InvariantCulture);
                            break;
                        case "--data":
                            o.dataFolder = v;
                            break;
                        default:
                            throw new ArgumentException("unknown option " + a);
                    }
                    // Skips the value this option just used, so the loop moves on to the next
                    // option name.
                    i++;
                }
                return o;
            }
        }

        public readonly Options options;
        public readonly NativeActivity activity;

        /// <summary>
        /// With null options the defaults are used. The activity copies the viewport once, here, so
        /// changing options.viewport later does not reach it.
        /// </summary>
        public Player(Options options)
        {
            this.options = options ?? new Options();
            activity = new NativeActivity(this.options.viewport);
        }

        /// <summary>
        /// Any ArgumentException from parsing bad arguments comes out of this constructor.
        /// </summary>
        public Player(params string[] args) : this(Options.Parse(args))
        {
        }

        /// <summary>Resets the engine (keeping Host.output, so a caller may capture the lines), registers
        /// the scenes and assets and loads the start level at once.</summary>
        public void Start()
        {
            // The caller's output sink is saved before Reset and put back wrapped by OneLine, so a
            // test that set Host.output still receives every line.
            Action<string, string> output = Host.output;
            Host.Reset();
            Host.output = OneLine(output);
            Host.platform = options.platform;
            Host.screenWidth = options.screenWidth;
            Host.screenHeight = options.screenHeight;
            Host.dataFolder = options.dataFolder;
            // Each call a script makes to the Android activity goes to this player's
            // NativeActivity, which logs it and answers its getters.
            Host.androidActivity = activity.Call;
            Host.gyroAttitude = UprightAttitude();
            Host.levelBuilder = Scenes.Build;
            Host.levelNames = new List<string>(Scenes.LevelNames);
            // Prefabs and the data-folder files are set up after all the Host fields and before
            // the level loads, so level scripts can find them when they start.
            Prefabs.Register();
            PrepareDataFolder();

            // The level may be given as an index or as a name; -1 means neither matched.
            int index = LevelIndex(options.level);
            if (index < 0)
            {
                // Prints the range of valid indices and every level name, then returns without
                // loading anything.
                Host.output("error", "no level " + options.level + " (levels: 0 .. " + (Scenes.LevelNames.Length - 1) + ", " + string.Join(", ", Scenes.LevelNames) + ")");
                return;
            }
            if (options.platform == RuntimePlatform.Android && index != 0)
            {
                // On the device every run passes home first, whose androidToos.getInstance links the
                // androidToos messages (they call the static activity object) to the activity.
                androidToos unused = androidToos.getInstance;
            }
            // The level loads at once, within this call.
            Host.LoadLevel(index);
        }

        /// <summary>
        /// These are shared by all Player instances: the most recent wrapper OneLine made and the
        /// sink it wraps.
        /// </summary>
        static Action<string, string> lastWrapper, lastInner;

        /// <summary>Every output line on one line: line breaks inside a message become " | ".</summary>
        static Action<string, string> OneLine(Action<string, string> inner)
        {
            // If Host.output is still the wrapper from the previous Start, its inner sink is
            // wrapped instead. Without this, each Start would add one more layer of wrapping
            // around the last. Only the most recent wrapper is recognised.
            if (inner == lastWrapper && lastInner != null)
            {
                inner = lastInner;
            }
            // For example "a\r\nb\n" becomes "a\nb\n", then "a\nb" once the trailing line break is
            // trimmed, and finally "a | b". A null text prints as "null".
            Action<string, string> wrapper = (kind, text) =>
                inner(kind, text == null ? "null" : text.Replace("\r\n", "\n").TrimEnd('\n').Replace("\n", " | "));
            lastInner = inner;
            lastWrapper = wrapper;
            return wrapper;
        }

        /// <summary>The gyroscope of a phone held upright in portrait, looking ahead: the attitude under
        /// which the AR camera's gyro script (parent turned (90, 180, 0), attitude times (0, 0, 1, 0))
        /// gives the camera no rotation.</summary>
        public static Quaternion UprightAttitude()
        {
            // With P the parent turn and Q = (0, 0, 1, 0), the attitude A = P⁻¹·Q⁻¹ gives P·A·Q =
            // P·P⁻¹·Q⁻¹·Q, which is the identity, so the camera ends up unrotated.
            return Quaternion.Inverse(Quaternion.Euler(90f, 180f, 0f)) * Quaternion.Inverse(new Quaternion(0, 0, 1, 0));
        }

        /// <summary>
        /// A whole number is used only as an index. If it is out of range the result is -1, and the
        /// name list is not searched. Other text matches a level name regardless of case, and the
        /// first match wins.
        /// </summary>
        public static int LevelIndex(string level)
        {
            int index;
            if (int.TryParse(level, NumberStyles.Integer, CultureInfo.InvariantCulture, out index))
            {
                return index >= 0 && index < Scenes.LevelNames.Length ? index : -1;
            }
            for (int i = 0; i < Scenes.LevelNames.Length; i++)
            {
                if (string.Equals(Scenes.LevelNames[i], level, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>What a placeholder asset-bundle file holds.</summary>
        public const string BundleText = "placeholder asset bundle: loading it yields the placeholder character\n";

        /// <summary>The data folder holds the placeholder bundle and photo the code reads by path.</summary>
        void PrepareDataFolder()
        {
            // Each file is written only when it is missing, so files already in the folder stay as
            // they are between runs.
            string streaming = Application.streamingAssetsPath;
            Directory.CreateDirectory(streaming);
            string bundle = Path.Combine(streaming, "asset_u3d.assetbundle");
            if (!File.Exists(bundle))
            {
                File.WriteAllText(bundle, BundleText);
            }
            string photo = Path.Combine(Application.dataPath, "1.png");
            if (!File.Exists(photo))
            {
                // The photo is a 640x480 PNG of one flat colour.
                File.WriteAllBytes(photo, SceneKit.BlankTexture(640, 480, new Color(0.5f, 0.6f, 0.7f, 1f)).EncodeToPNG());
            }
        }

        /// <summary>Runs one command line; false after quit.</summary>
        public bool Run(string commandLine)
        {
            // A null line counts as empty. Empty lines and lines starting with "#" do nothing and
            // return true, so command scripts can hold comments.
            string line = commandLine == null ? string.Empty : commandLine.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                return true;
            }
            string rest;
            // The command is the first word. The rest is passed on untrimmed, and each handler
            // trims it or splits it as it needs.
            string command = NextWord(line, out rest);
            try
            {
                switch (command)
                {
                    case "quit":
                    case "exit":
                        // These are the only commands that return false, which tells the caller to
                        // stop.
                        return false;
                    case "send":
                        Send(rest);
                        break;
                    case "frames":
                        Frames(ParseInt(rest));
                        break;
                    case "wait":
                        // Turns seconds into whole frames, rounding up. For example, with a frame
                        // time of 0.02, "wait 0.1" gives 0.1 / 0.02 = 5, and 5 - 0.001 rounds up
                        // to 5. The small subtraction stops a float result such as 5.0000001 from
                        // becoming 6 frames.
                        Frames(Mathf.CeilToInt(ParseFloat(rest) / Host.frameTime - 0.001f));
                        break;
                    case "touch":
                        TouchCommand(rest);
                        break;
                    case "release":
                        Host.Release();
                        // Each input command steps one frame after the event, so scripts have read
                        // it by the time the next command runs.
                        Frames(1);
                        break;
                    case "mouse":
                        MouseCommand(rest);
                        break;
                    case "key":
                        // Key names are matched without regard to case, for example "key escape".
                        Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest.Trim(), true));
                        Frames(1);
                        break;
                    case "scroll":
                        Host.Scroll(ParseFloat(rest));
                        Frames(1);
                        break;
                    case "click":
                        Click(rest.Trim());
                        break;
                    case "inspect":
                        Inspect(rest);
                        break;
                    default:
                        Error("unknown command: " + line);
                        break;
                }
            }
            catch (CommandException e)
            {
                // Usage errors are printed as written. Any other exception is printed with its
                // type and where it was thrown. Either way Run still returns true, so a script
                // goes on after an error.
                Error(e.Message);
            }
            catch (Exception e)
            {
                Error(command + ": " + Describe(e));
            }
            return true;
        }

        /// <summary>
        /// Steps the engine n times by the fixed frame time. Zero or a negative n steps nothing.
        /// </summary>
        public void Frames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                Host.Step(Host.frameTime);
            }
        }

        /// <summary>
        /// Marks an expected mistake in a command, whose message is printed without exception
        /// details.
        /// </summary>
        class CommandException : Exception
        {
            public CommandException(string message) : base(message) { }
        }

        static void Error(string text)
        {
            Host.output("error", text);
        }

        /// <summary>
        /// Reflection wraps exceptions in TargetInvocationException, so these layers are removed to
        /// report the exception the script threw. Setting EXAMPLE_STACK to 1 prints the full stack
        /// in place of the "(at Type.Method)" note.
        /// </summary>
        static string Describe(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            string where = e.TargetSite != null && e.TargetSite.DeclaringType != null
                ? " (at " + e.TargetSite.DeclaringType.Name + "." + e.TargetSite.Name + ")" : string.Empty;
            if (Environment.GetEnvironmentVariable("EXAMPLE_STACK") == "1" && e.StackTrace != null)
            {
                where = " " + e.StackTrace;
            }
            return e.GetType().Name + ": " + e.Message + where;
        }

        /// <summary>
        /// Splits at the first space or tab. The rest starts just after that one character, so "a
        /// b" gives "a" and " b".
        /// </summary>
        static string NextWord(string text, out string rest)
        {
            text = text.TrimStart();
            int space = text.IndexOfAny(new char[] { ' ', '\t' });
            if (space < 0)
            {
                rest = string.Empty;
                return text;
            }
            rest = text.Substring(space + 1);
            return text.Substring(0, space);
        }

        /// <summary>
        /// Parses with the invariant culture, so a comma is never read as a decimal point. Text
        /// that is not a whole number becomes a CommandException.
        /// </summary>
        static int ParseInt(string text)
        {
            int v;
            if (!int.TryParse(text.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out v))
            {
                throw new CommandException("not a whole number: '" + text.Trim() + "'");
            }
            return v;
        }

        static float ParseFloat(string text)
        {
            float v;
            if (!float.TryParse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out v))
            {
                throw new CommandException("not a number: '" + text.Trim() + "'");
            }
            return v;
        }

        // ---- send ----

        /// <summary>UnitySendMessage(object, method, argument): every component's method of that name
        /// taking nothing or one argument (a string, else converted by Argument); a returned value is printed.</summary>
        void Send(string text)
        {
            string rest, objectName;
            // Only active objects count, and at least one word is kept for the method. For "send
            // Main Camera Foo bar", "Main Camera Foo" is tried first, then "Main Camera" matches,
            // leaving "Foo bar".
            GameObject go = ResolveObject(text, true, 1, out objectName, out rest);
            string method = NextWord(rest, out rest);
            if (objectName.Length == 0 || method.Length == 0)
            {
                throw new CommandException("usage: send <object> <method> [argument]");
            }
            // The argument is the remaining text as typed, so a string parameter receives any
            // spaces inside it.
            string argument = rest;
            if (go == null)
            {
                throw new CommandException("send: no active object named '" + objectName + "'");
            }
            bool found = false;
            // Like SendMessage, the message goes to every script on the object, and each one with
            // a matching method is called.
            foreach (Component c in go.GetComponents<Component>())
            {
                if (!(c is MonoBehaviour))
                {
                    continue;
                }
                MethodInfo m = FindMessageMethod(c.GetType(), method, argument.Length > 0);
                if (m == null)
                {
                    continue;
                }
                found = true;
                object result;
                try
                {
                    ParameterInfo[] ps = m.GetParameters();
                    // An error from converting the argument is not caught here. It ends the send
                    // at this component, and Run prints it.
                    result = m.Invoke(c, ps.Length == 1 ? new object[] { Argument(argument, ps[0].ParameterType) } : new object[0]);
                }
                catch (TargetInvocationException e)
                {
                    Error(Describe(e));
                    continue;
                }
                if (m.ReturnType == typeof(void))
                {
                    continue;
                }
                // A returned IEnumerator is started as a coroutine on that component instead of
                // being printed.
                if (result is IEnumerator)
                {
                    ((MonoBehaviour)c).StartCoroutine((IEnumerator)result);
                    continue;
                }
                Host.output("return", Format(result));
            }
            // found is set as soon as a method matches, even if that method then threw.
            if (!found)
            {
                throw new CommandException("send: " + objectName + " has no method " + method + "() or " + method + "(value)");
            }
        }

        /// <summary>The method taking one string, else one value if an argument is given, else none.</summary>
        static MethodInfo FindMessageMethod(Type type, string name, bool hasArgument)
        {
            // Walks from the component's own class up to, but not including, MonoBehaviour, so
            // engine methods are never picked. A one-string overload is returned at once, even
            // from a base class. Otherwise the first one-parameter and zero-parameter methods
            // found are kept. With Hit() and Hit(int), "send X Hit 3" calls Hit(int) and "send X
            // Hit" calls Hit().
            MethodInfo noArg = null, oneArg = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition)
                    {
                        continue;
                    }
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1 && ps[0].ParameterType == typeof(string))
                    {
                        return m;
                    }
                    if (ps.Length == 1 && oneArg == null)
                    {
                        oneArg = m;
                    }
                    if (ps.Length == 0 && noArg == null)
                    {
                        noArg = m;
                    }
                }
            }
            return hasArgument ? oneArg ?? noArg : noArg ?? oneArg;
        }

        /// <summary>The argument as SendMessage hands a value of the parameter's type: int, float, bool,
        /// an enum by name, a Vector2/Vector3 written x|y[|z], or a scene object by name (the GameObject,
        /// the component of that type on it, or the clip of the AudioSource on it).</summary>
        static object Argument(string text, Type type)
        {
            // A string is passed untrimmed, exactly as typed.
            if (type == typeof(string))
            {
                return text;
            }
            text = text.Trim();
            if (type == typeof(int))
            {
                return ParseInt(text);
            }
            if (type == typeof(float))
            {
                return ParseFloat(text);
            }
            if (type == typeof(bool))
            {
                // Accepts True or false in any case. Other text throws, and Run reports it.
                return bool.Parse(text);
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, text, true);
            }
            if (type == typeof(Vector2) || type == typeof(Vector3))
            {
                // "1|2" gives (1, 2, 0), and a Vector2 parameter keeps only x and y. Text with
                // fewer than two parts throws, and Run reports it.
                string[] xyz = text.Split('|');
                Vector3 v = new Vector3(ParseFloat(xyz[0]), ParseFloat(xyz[1]), xyz.Length > 2 ? ParseFloat(xyz[2]) : 0f);
                return type == typeof(Vector2) ? (object)(Vector2)v : v;
            }
            // Any other type is looked up by object name in the scene, including inactive objects.
            GameObject go = FindAny(text);
            Object value = go;
            if (go != null && type == typeof(AudioClip))
            {
                AudioSource source = go.GetComponent<AudioSource>();
                value = source != null ? source.clip : null;
            }
            else if (go != null && type != typeof(GameObject))
            {
                value = go.GetComponent(type);
            }
            if (value == null)
            {
                throw new CommandException("send: no " + type.Name + " named '" + text + "'");
            }
            return value;
        }

        // ---- input ----

        void TouchCommand(string text)
        {
            // The coordinates come in x y pairs, one pair per finger, so "touch 100 200 300 400"
            // puts down two fingers. No numbers, or an odd count, is rejected.
            string[] parts = text.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0 || parts.Length % 2 != 0)
            {
                throw new CommandException("usage: touch <x> <y> [<x2> <y2>]");
            }
            Vector2[] positions = new Vector2[parts.Length / 2];
            for (int i = 0; i < positions.Length; i++)
            {
                positions[i] = new Vector2(ParseFloat(parts[2 * i]), ParseFloat(parts[2 * i + 1]));
            }
            Host.Touch(positions);
            Frames(1);
        }

        void MouseCommand(string text)
        {
            string[] parts = text.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            // Exactly three words are needed: the action and then x and y.
            if (parts.Length != 3)
            {
                throw new CommandException("usage: mouse <down|drag|up> <x> <y>");
            }
            Vector2 p = new Vector2(ParseFloat(parts[1]), ParseFloat(parts[2]));
            switch (parts[0])
            {
                case "down":
                    Host.MouseDown(p);
                    break;
                case "drag":
                    Host.MouseDrag(p);
                    break;
                case "up":
                    Host.MouseUp(p);
                    break;
                default:
                    throw new CommandException("usage: mouse <down|drag|up> <x> <y>");
            }
            Frames(1);
        }

        /// <summary>A tap on a button: a uGUI Button's onClick, or what UICamera sends after an NGUI tap, when
        /// UICamera.Raycast finds the button under the finger.</summary>
        void Click(string objectName)
        {
            if (objectName.Length == 0)
            {
                throw new CommandException("usage: click <object>");
            }
            // GameObject.Find finds only active objects, so an inactive button cannot be clicked.
            GameObject go = GameObject.Find(objectName.Trim());
            if (go == null)
            {
                throw new CommandException("click: no active object named '" + objectName + "'");
            }
            UnityEngine.UI.Button button = go.GetComponent<UnityEngine.UI.Button>();
            if (button != null)
            {
                // A uGUI button's onClick is called directly, with no hit test.
                button.onClick.Invoke();
            }
            else
            {
                // The finger lands on the middle of the collider's part on the screen of the UI camera of its layer.
                Collider box = go.GetComponent<Collider>();
                // Uses the first NGUI camera whose culling mask includes the object's layer.
                UICamera ui = UICamera.list.Find(c => (c.cachedCamera.cullingMask & (1 << go.layer)) != 0);
                Camera cam = ui == null ? null : ui.cachedCamera;
                // The touch point is halfway between the screen positions of the collider's bounds
                // corners, with each corner clamped to the screen. For corners at (-10, -10) and
                // (90, 40), the low corner becomes (0, 0), so the finger lands at (45, 20). The
                // raycast must hit this exact object, not a child or anything in front of it.
                if (box == null || cam == null || UICamera.Raycast((Vector3.Max(cam.WorldToScreenPoint(box.bounds.min), Vector3.zero)
                    + Vector3.Min(cam.WorldToScreenPoint(box.bounds.max), new Vector3(Screen.width, Screen.height, 0))) / 2, out cam) != go)
                {
                    throw new CommandException("click: a touch on " + objectName + " does not reach it (no collider, disabled, hidden or covered)");
                }
                // OnClick goes to every component on the object, and an object with no handler
                // raises no error.
                go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            }
            Frames(1);
        }

        // ---- inspect ----

        void Inspect(string text)
        {
            string rest, objectName;
            // Inactive objects count too, and the whole text may be the name, because no words
            // have to be left over.
            GameObject go = ResolveObject(text, false, 0, out objectName, out rest);
            string path = rest.Trim();
            if (objectName.Length == 0)
            {
                throw new CommandException("usage: inspect <object> [<Component>.<member>[.<member>...]]");
            }
            // No object of that name: a static member of the engine class of that name.
            Type engine = go == null ? typeof(Object).Assembly.GetType("UnityEngine." + objectName) : null;
            // An engine class is only used together with a member path, and only when no object
            // has that name. For example "inspect Screen width" reads the static Screen.width.
            if (go == null && (engine == null || path.Length == 0))
            {
                throw new CommandException("inspect: no object named '" + objectName + "'");
            }
            // With no path, a one-line summary of the object's active state and transform is
            // printed.
            if (path.Length == 0)
            {
                Transform t = go.transform;
                Host.output("return", go.name + " active=" + Format(go.activeSelf) + " activeInHierarchy=" + Format(go.activeInHierarchy)
                    + " position=" + Format(t.position) + " localPosition=" + Format(t.localPosition)
                    + " eulerAngles=" + Format(t.eulerAngles) + " localScale=" + Format(t.localScale));
                return;
            }
            // The first part names a component type (or a static member when the name is an engine
            // class). Each further part reads a member of the value before it.
            string[] names = path.Split('.');
            object value = engine != null ? Member(null, names[0], names[0], engine) : FindComponent(go, names[0]);
            // A static member may itself be null, so the missing-component error applies only to
            // objects.
            if (value == null && engine == null)
            {
                throw new CommandException("inspect: " + objectName + " has no component " + names[0]);
            }
            for (int i = 1; i < names.Length; i++)
            {
                // The path up to this part is passed along so error messages can say where the
                // lookup stopped.
                value = Member(value, names[i], string.Join(".", names, 0, i + 1));
            }
            Host.output("return", Format(value));
        }

        /// <summary>The object named by the longest run of leading words (names may hold spaces, e.g.
        /// "Main Camera"), leaving at least minRest words; null and the first word when none matches.</summary>
        static GameObject ResolveObject(string text, bool activeOnly, int minRest, out string name, out string rest)
        {
            // ends holds the end of each word (each space or tab that follows a non-space) plus
            // the end of the text. Names are tried from the longest down to the first word, always
            // leaving at least minRest words. If nothing matches, the first word is returned as
            // the name, with a null object.
            text = text.Trim();
            List<int> ends = new List<int>();
            for (int i = 0; i < text.Length; i++)
            {
                if ((text[i] == ' ' || text[i] == '\t') && i > 0 && text[i - 1] != ' ' && text[i - 1] != '\t')
                {
                    ends.Add(i);
                }
            }
            ends.Add(text.Length);
            for (int n = ends.Count - minRest; n >= 1; n--)
            {
                string candidate = text.Substring(0, ends[n - 1]);
                GameObject go = activeOnly ? GameObject.Find(candidate) : FindAny(candidate);
                if (go != null)
                {
                    name = candidate;
                    rest = ends[n - 1] < text.Length ? text.Substring(ends[n - 1] + 1) : string.Empty;
                    return go;
                }
            }
            name = NextWord(text, out rest);
            return null;
        }

        /// <summary>GameObject.Find, then every object below the scene roots, active or not.</summary>
        public static GameObject FindAny(string name)
        {
            // An active object found by GameObject.Find wins. Otherwise every root is searched in
            // depth, and inactive objects count.
            GameObject go = GameObject.Find(name);
            if (go != null)
            {
                return go;
            }
            foreach (GameObject root in Scenes.AllRoots())
            {
                Transform t = FindBelow(root.transform, name);
                if (t != null)
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        /// <summary>
        /// Checks the node itself before its children, depth first, and returns the first match.
        /// </summary>
        static Transform FindBelow(Transform t, string name)
        {
            if (t.name == name)
            {
                return t;
            }
            for (int i = 0; i < t.childCount; i++)
            {
                Transform found = FindBelow(t.GetChild(i), name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Matches the simple name of the component's class or of any of its base classes, so
        /// "MonoBehaviour" finds the first script. The first matching component wins. "GameObject"
        /// gives the object itself, so its own members can be read.
        /// </summary>
        static object FindComponent(GameObject go, string typeName)
        {
            if (typeName == "GameObject")
            {
                return go;
            }
            foreach (Component c in go.GetComponents<Component>())
            {
                for (Type t = c.GetType(); t != null; t = t.BaseType)
                {
                    if (t.Name == typeName)
                    {
                        return c;
                    }
                }
            }
            return null;
        }

        /// <summary>A field or property of target (a static one of type when given), or a float of a material
        /// by its shader property name (_Exposure).</summary>
        static object Member(object target, string name, string path, Type type = null)
        {
            // Checks the Unity equality as well, so a destroyed object counts as null. A static
            // lookup (type given) has no target and skips this check.
            if (type == null && (target == null || (target is Object && (Object)target == null)))
            {
                throw new CommandException("inspect: " + path + ": the value before is null");
            }
            // "items[2]" reads the member items and then takes element 2. The '[' has to follow at
            // least one character of the name.
            int index = -1;
            int bracket = name.IndexOf('[');
            if (bracket > 0 && name.EndsWith("]"))
            {
                index = int.Parse(name.Substring(bracket + 1, name.Length - bracket - 2), CultureInfo.InvariantCulture);
                name = name.Substring(0, bracket);
            }
            object value = null;
            bool found = false;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            // Searches one class at a time up the hierarchy, with DeclaredOnly, so private members
            // of base classes can be read. At each class a field is tried before a property.
            // Indexers and properties with no getter are skipped.
            for (Type t = type ?? target.GetType(); t != null && !found; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, flags);
                if (f != null)
                {
                    value = f.GetValue(target);
                    found = true;
                    break;
                }
                PropertyInfo p = t.GetProperty(name, flags);
                if (p != null && p.GetIndexParameters().Length == 0 && p.GetGetMethod(true) != null)
                {
                    try
                    {
                        value = p.GetValue(target, null);
                    }
                    catch (TargetInvocationException e)
                    {
                        throw new CommandException("inspect: " + path + ": " + Describe(e));
                    }
                    found = true;
                }
            }
            // When no member matches on a material, a name starting with "_", such as "_Exposure",
            // is read as a shader float.
            if (!found && target is Material && name.StartsWith("_"))
            {
                value = ((Material)target).GetFloat(name);
                found = true;
            }
            if (!found)
            {
                throw new CommandException("inspect: " + (type ?? target.GetType()).Name + " has no field or property " + name);
            }
            if (index >= 0)
            {
                // The index works on anything that implements IList, such as arrays and lists. An
                // index past the end gives a command error.
                IList list = value as IList;
                if (list == null || index >= list.Count)
                {
                    throw new CommandException("inspect: " + path + ": no element " + index);
                }
                value = list[index];
            }
            return value;
        }

        // ---- formatting ----

        static string F(float v)
        {
            // Keeps up to four decimals. Rounding a small negative number gives "-0", which is
            // shown as "0", so -0.00001 prints as 0.
            string s = v.ToString("0.####", CultureInfo.InvariantCulture);
            return s == "-0" ? "0" : s;
        }

        /// <summary>
        /// Turns a value into the text printed after "return". Destroyed Unity objects print as
        /// null and booleans as True or False. Vectors, quaternions, colours and rects list their
        /// components through F, so (1.5, -0.00001, 2) prints as "(1.5, 0, 2)".
        /// </summary>
        public static string Format(object value)
        {
            if (value == null)
            {
                return "null";
            }
            if (value is Object && (Object)value == null)
            {
                return "null";
            }
            // Strings are returned as they are before the enumerable case, so a string is never
            // printed as a list of characters.
            if (value is string)
            {
                return (string)value;
            }
            if (value is bool)
            {
                return (bool)value ? "True" : "False";
            }
            if (value is float)
            {
                return F((float)value);
            }
            if (value is double)
            {
                return ((double)value).ToString("0.####", CultureInfo.InvariantCulture);
            }
            if (value is Vector2)
            {
                Vector2 v = (Vector2)value;
                return "(" + F(v.x) + ", " + F(v.y) + ")";
            }
            if (value is Vector3)
            {
                Vector3 v = (Vector3)value;
                return "(" + F(v.x) + ", " + F(v.y) + ", " + F(v.z) + ")";
            }
            if (value is Vector4)
            {
                Vector4 v = (Vector4)value;
                return "(" + F(v.x) + ", " + F(v.y) + ", " + F(v.z) + ", " + F(v.w) + ")";
            }
            if (value is Quaternion)
            {
                Quaternion q = (Quaternion)value;
                return "(" + F(q.x) + ", " + F(q.y) + ", " + F(q.z) + ", " + F(q.w) + ")";
            }
            if (value is Color)
            {
                Color c = (Color)value;
                return "RGBA(" + F(c.r) + ", " + F(c.g) + ", " + F(c.b) + ", " + F(c.a) + ")";
            }
            if (value is Rect)
            {
                Rect r = (Rect)value;
                return "(x:" + F(r.x) + ", y:" + F(r.y) + ", width:" + F(r.width) + ", height:" + F(r.height) + ")";
            }
            // Other numbers, such as int, print in the invariant culture.
            if (value is IFormattable)
            {
                return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
            }
            // Lists and arrays are printed item by item, formatting each item this same way, for
            // example [1, (0, 1), null]. Unity objects are left out of this case, so any that are
            // enumerable print by ToString.
            if (value is IEnumerable && !(value is Object))
            {
                StringBuilder sb = new StringBuilder("[");
                bool first = true;
                foreach (object item in (IEnumerable)value)
                {
                    if (!first)
                    {
                        sb.Append(", ");
                    }
                    sb.Append(Format(item));
                    first = false;
                }
                return sb.Append("]").ToString();
            }
            return value.ToString();
        }
    }
}

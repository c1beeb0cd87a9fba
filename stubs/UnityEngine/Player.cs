// Stand-in for the Unity engine: the player (the host's part), which loads a scene and runs the
// frame loop in real time from typed commands, and the engine's static services: Time, Input,
// SceneManager, Application, Debug, PlayerPrefs, JsonUtility and Resources.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Threading;
using TMPro;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Player
    {
        internal static bool building;
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(GameObject gameObject, float due)> destroys = new List<(GameObject, float)>();
        internal static int activeScene;
        internal static int pendingScene = -1;
        private static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        private static readonly Stopwatch clock = Stopwatch.StartNew();
        private static LoopContext context = new LoopContext();
        private static float lastFrame;
        private static float fixedTime;

        public static bool HasQuit { get; internal set; }

        internal static float Realtime => (float)clock.Elapsed.TotalSeconds;

        /// <summary>
        /// The builder of a scene: it creates the objects and sets their fields, as a scene file
        /// would hold them.
        /// </summary>
        public static void Register(int buildIndex, Action build) => scenes[buildIndex] = build;

        /// <summary>
        /// Starts a fresh player on the scene: work that the last one left waiting is dropped.
        /// </summary>
        public static void Start(int buildIndex)
        {
            context = new LoopContext();
            HasQuit = false;
            LoadScene(buildIndex);
        }

        private static void LoadScene(int buildIndex)
        {
            SynchronizationContext.SetSynchronizationContext(context);
            pendingScene = -1;
            foreach (var root in Roots())
            {
                root.Kill();
            }
            coroutines.Clear();
            destroys.Clear();
            activeScene = buildIndex;
            building = true;
            try
            {
                scenes[buildIndex]();
            }
            finally
            {
                building = false;
            }
            foreach (var root in Roots())
            {
                root.Activate();
            }
            // Start runs before the new scene's first frame, so no input comes before it.
            SendAll("Start");
        }

        private static GameObject[] Roots() => GameObject.all.Where(g => g.transform.parent is null).ToArray();

        private static void SendAll(string message)
        {
            foreach (var behaviour in GameObject.all.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray())
            {
                if (!behaviour.live || behaviour.started == (message == "Start"))
                {
                    continue;
                }
                behaviour.started = true;
                behaviour.Send(message);
            }
        }

        /// <summary>
        /// One frame, about 1/60 s after the last one.
        /// </summary>
        private static void Frame()
        {
            SynchronizationContext.SetSynchronizationContext(context);
            var sleep = lastFrame + 1f / 60f - Realtime;
            if (sleep > 0f)
            {
                Thread.Sleep(TimeSpan.FromSeconds(sleep));
            }
            var now = Realtime;
            var delta = Math.Min(now - lastFrame, 1f / 3f) * Time.timeScale;
            lastFrame = now;
            Time.frameCount++;
            Time.time += delta;
            Time.deltaTime = delta;
            SendAll("Start");
            Time.deltaTime = Time.fixedDeltaTime;
            for (fixedTime += delta; fixedTime >= Time.fixedDeltaTime; fixedTime -= Time.fixedDeltaTime)
            {
                SendAll("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
            }
            Time.deltaTime = delta;
            SendAll("Update");
            foreach (var coroutine in coroutines.ToArray())
            {
                if (!coroutine.done && coroutine.owner.live && coroutine.Ready)
                {
                    coroutine.Step();
                }
                if (coroutine.done || !coroutine.owner.live)
                {
                    coroutines.Remove(coroutine);
                }
            }
            context.Run();
            foreach (var destroy in destroys.Where(d => d.due <= Time.time).ToArray())
            {
                destroys.Remove(destroy);
                destroy.gameObject.Kill();
            }
            Input.EndFrame();
            if (pendingScene >= 0)
            {
                LoadScene(pendingScene);
            }
        }

        /// <summary>
        /// Sets the text of the active input field.
        /// </summary>
        public static void TypeText(string text)
        {
            var field = Object.FindObjectOfType<TMP_InputField>();
            if (field)
            {
                field.text = text;
            }
            else
            {
                Console.WriteLine("No active input field");
            }
        }

        /// <summary>
        /// Clicks the active button on the object of that name, then runs a frame.
        /// </summary>
        public static void PressButton(string name)
        {
            var button = Object.FindObjectsOfType(typeof(Button)).Cast<Button>().FirstOrDefault(b => b.name == name);
            if (!button)
            {
                Console.WriteLine("No active button " + name);
                return;
            }
            SynchronizationContext.SetSynchronizationContext(context);
            try
            {
                button.onClick.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
            Frame();
        }

        public static void PressKey(string name) => HoldKey(name, 0f);

        /// <summary>
        /// Holds the key down that long; it is down in the first frame only.
        /// </summary>
        public static void HoldKey(string name, float seconds)
        {
            if (!Enum.TryParse(name, out KeyCode key) || !Enum.IsDefined(key))
            {
                Console.WriteLine("Unknown key " + name);
                return;
            }
            Input.held.Add(key);
            Input.down.Add(key);
            var end = Realtime + seconds;
            do
            {
                Frame();
            }
            while (Realtime < end);
            Input.held.Remove(key);
        }

        public static void Click(float x, float y) => PressMouse(0, x, y);

        public static void RightClick(float x, float y) => PressMouse(1, x, y);

        private static void PressMouse(int button, float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0f);
            Input.mouse[button] = true;
            Frame();
        }

        public static void Wait(float seconds)
        {
            var end = Realtime + seconds;
            while (Realtime < end && !HasQuit)
            {
                Frame();
            }
        }

        /// <summary>
        /// The screen as text: each active object, indented by depth, with what it shows.
        /// </summary>
        public static string Show()
        {
            var screen = new StringBuilder(FormattableString.Invariant($"time={Time.time:0.00} timeScale={Time.timeScale}\n"));
            foreach (var root in Roots())
            {
                Show(root, 0, screen);
            }
            return screen.ToString();
        }

        private static void Show(GameObject gameObject, int depth, StringBuilder screen)
        {
            if (!gameObject.activeSelf)
            {
                return;
            }
            var p = gameObject.transform.position;
            screen.Append(' ', depth * 2).Append(FormattableString.Invariant($"{gameObject.name} ({p.x:0.00}, {p.y:0.00})"));
            foreach (var component in gameObject.components)
            {
                var shown = component switch
                {
                    TextMeshProUGUI t => $"text=\"{t.text}\"",
                    TMP_InputField f => $"text=\"{f.text}\"",
                    Image i when i.sprite => "sprite=" + i.sprite.name,
                    SpriteRenderer s when s.sprite => "sprite=" + s.sprite.name,
                    Animator a when a.trigger != null => "anim=" + a.trigger,
                    AudioSource s when s.isPlaying => "playing=" + s.clip?.name,
                    _ => null
                };
                if (shown != null)
                {
                    screen.Append(' ').Append(shown);
                }
            }
            screen.Append('\n');
            foreach (Transform child in gameObject.transform)
            {
                Show(child.gameObject, depth + 1, screen);
            }
        }

        /// <summary>
        /// Runs the commands, one a line, until quit, the end of input or Application.Quit.
        /// </summary>
        public static void Run(TextReader input)
        {
            string line;
            while (!HasQuit && (line = input.ReadLine()) != null)
            {
                var words = line.Trim().Split(' ', 2);
                var rest = words.Length > 1 ? words[1] : "";
                var args = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(a => float.TryParse(a, NumberStyles.Float, CultureInfo.InvariantCulture, out var n) ? n : float.NaN).ToArray();
                switch (words[0])
                {
                    case "type":
                        TypeText(rest);
                        break;
                    case "button":
                        PressButton(rest);
                        break;
                    case "key":
                        PressKey(rest);
                        break;
                    case "hold" when args.Length == 2 && !float.IsNaN(args[1]):
                        HoldKey(rest.Split(' ')[0], args[1]);
                        break;
                    case "click" when args.Length == 2 && !args.Any(float.IsNaN):
                        Click(args[0], args[1]);
                        break;
                    case "rclick" when args.Length == 2 && !args.Any(float.IsNaN):
                        RightClick(args[0], args[1]);
                        break;
                    case "wait" when args.Length == 1 && !float.IsNaN(args[0]):
                        Wait(args[0]);
                        break;
                    case "show":
                        Console.Write(Show());
                        break;
                    case "quit":
                        return;
                    case "":
                        break;
                    default:
                        Console.WriteLine("Unknown command or arguments: " + line);
                        break;
                }
            }
        }

        /// <summary>
        /// Runs posted await continuations inside the frame loop, as Unity's own context does.
        /// </summary>
        private sealed class LoopContext : SynchronizationContext
        {
            private readonly ConcurrentQueue<(SendOrPostCallback callback, object state)> posted = new ConcurrentQueue<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback callback, object state) => posted.Enqueue((callback, state));

            internal void Run()
            {
                for (var n = posted.Count; n > 0 && posted.TryDequeue(out var item); n--)
                {
                    try
                    {
                        item.callback(item.state);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError(e);
                    }
                }
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        /// <summary>
        /// Fixed at 0.02 s and read-only in this stub; Unity's fixedDeltaTime also defaults to 0.02
        /// s but can be set.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
        /// <summary>
        /// An internal, writable field here; Unity exposes frameCount as a public read-only
        /// property.
        /// </summary>
        internal static int frameCount;
    }

    /// <summary>
    /// Holds only these eight keys; Unity's KeyCode has many more, so any other key name fails to
    /// parse here, and HoldKey reports it as unknown.
    /// </summary>
    public enum KeyCode
    {
        Return,
        Escape,
        Space,
        Alpha1,
        Alpha2,
        A,
        D,
        F2
    }

    /// <summary>
    /// Set by the player: keys held, keys and mouse buttons pressed this frame, the mouse position.
    /// </summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static readonly bool[] mouse = new bool[3];

        public static Vector3 mousePosition { get; internal set; }

        public static bool anyKeyDown => down.Count > 0 || mouse.Contains(true);

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        public static bool GetKey(KeyCode key) => held.Contains(key);

        public static bool GetMouseButtonDown(int button) => mouse[button];

        internal static void EndFrame()
        {
            down.Clear();
            Array.Clear(mouse);
        }
    }

    public static class Application
    {
        private static string dataPath;

        /// <summary>
        /// The current folder unless set.
        /// </summary>
        public static string persistentDataPath
        {
            // Settable in this stub so that each test can point it at its own folder; Unity's
            // persistentDataPath is read-only and set by the platform.
            get => dataPath ?? Directory.GetCurrentDirectory();
            set => dataPath = value;
        }

        /// <summary>
        /// Only sets the flag that stops Run and Wait. Unity closes the player, and ignores the
        /// call in the editor.
        /// </summary>
        public static void Quit() => Player.HasQuit = true;
    }

    public static class Debug
    {
        /// <summary>
        /// Writes to standard output; Unity sends these messages to its Console window and player
        /// log.
        /// </summary>
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);

        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    /// <summary>
    /// Kept in memory for the life of the process.
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, string> strings = new Dictionary<string, string>();

        public static string GetString(string key, string defaultValue) => strings.TryGetValue(key, out var value) ? value : defaultValue;

        public static void SetString(string key, string value) => strings[key] = value;
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Uses System.Text.Json with public fields included. Unlike Unity's JsonUtility, this
        /// writes public properties too, and skips private fields marked [SerializeField], which
        /// Unity writes.
        /// </summary>
        public static string ToJson(object obj, bool prettyPrint) => JsonSerializer.Serialize(obj, obj.GetType(), new JsonSerializerOptions { IncludeFields = true, WriteIndented = prettyPrint });

        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }

    /// <summary>
    /// There are no resources here, so every load finds nothing.
    /// </summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => null;
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Carries only the build index here; Unity's Scene also has a name, path and other members.
    /// </summary>
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>
        /// The scene is loaded anew after the current frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) => Player.pendingScene = sceneBuildIndex;

        public static Scene GetActiveScene() => new Scene { buildIndex = Player.activeScene };
    }
}

// Stand-in of the Unity engine: the frame loop with its scenes, time, input, screen, application and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The frame loop: scenes registered by name in build order, loads at the end of a frame,
    /// messages to the behaviours, and a record of what a screen and speakers would give.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static int pending = -1;
        internal static int loaded = -1;
        static bool building;

        /// <summary>GUI.DrawTexture calls of the last frame.</summary>
        public static readonly List<string> drawn = new List<string>();
        /// <summary>Sounds played and URLs opened, for the host to print and clear.</summary>
        public static readonly List<string> sounds = new List<string>(), urls = new List<string>();
        public static bool quit;

        public static IEnumerable<GameObject> Objects => objects.ToList();
        internal static string sceneName => loaded < 0 ? string.Empty : scenes[loaded].name;

        /// <summary>A new run: everything is destroyed, the scenes registered anew, PlayerPrefs read from the file, the first scene loaded.</summary>
        public static void Boot(string prefsFile, IEnumerable<(string name, Action build)> sceneList, string firstScene)
        {
            foreach (GameObject go in objects)
                Destroy(go);
            objects.Clear();
            kept.Clear();
            scenes.Clear();
            scenes.AddRange(sceneList);
            drawn.Clear();
            sounds.Clear();
            urls.Clear();
            quit = false;
            Time.Reset();
            Input.Reset();
            Screen.SetResolution(960, 600, false);
            PlayerPrefs.Open(prefsFile);
            Load(scenes.FindIndex(s => s.name == firstScene));
        }

        /// <summary>A template outside the scene: it gets no messages until it is instantiated.</summary>
        public static GameObject Prefab(GameObject go)
        {
            foreach (Transform t in go.transform.Subtree())
            {
                t.gameObject.template = true;
                objects.Remove(t.gameObject);
            }
            return go;
        }

        internal static void LoadLevel(int index) => pending = index;
        internal static void LoadLevel(string name) => pending = scenes.FindIndex(s => s.name == name);

        static void Load(int index)
        {
            foreach (GameObject go in objects.Where(go => !kept.Contains(go.transform.root.gameObject)).ToList())
            {
                Destroy(go);
                objects.Remove(go);
            }
            loaded = index;
            building = true;
            scenes[index].build();
            building = false;
            foreach (GameObject go in objects.ToList())
                if (go.transform.parent is null)
                    Refresh(go);
        }

        static void Destroy(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components)
                c.destroyed = true;
        }

        /// <summary>Activation calls Awake once and OnEnable; deactivation calls OnDisable.</summary>
        internal static void Refresh(GameObject go)
        {
            if (building || go.template || go.destroyed)
                return;
            foreach (Transform t in go.transform.Subtree().ToList())
                foreach (Behaviour b in t.gameObject.components.OfType<Behaviour>().ToList())
                {
                    if (!b.awoken && t.gameObject.activeInHierarchy)
                    {
                        b.awoken = true;
                        Call(b, "Awake");
                    }
                    bool live = b.awoken && b.enabled && t.gameObject.activeInHierarchy && !b.destroyed;
                    if (live != b.live)
                    {
                        b.live = live;
                        Call(b, live ? "OnEnable" : "OnDisable");
                    }
                }
        }

        internal static bool Call(Behaviour b, string method, params object[] args)
        {
            var key = (b.GetType(), method, args.Length);
            if (!methods.TryGetValue(key, out MethodInfo m))
                methods[key] = m = b.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
            m?.Invoke(b, args);
            return m != null;
        }

        static List<Behaviour> Live() => objects.SelectMany(go => go.components.OfType<Behaviour>()).Where(b => b.live).ToList();

        /// <summary>
        /// One frame: Start where not started yet, every Update, rigidbodies move, audio advances in
        /// real time, OnGUI, then the "down" flags clear and a requested load takes effect.
        /// </summary>
        public static void Frame(float seconds)
        {
            Time.Advance(seconds);
            foreach (Behaviour b in Live())
                if (b.live && !b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            foreach (Behaviour b in Live())
                if (b.live)
                    Call(b, "Update");
            foreach (GameObject go in objects.Where(go => go.activeInHierarchy).ToList())
            {
                Rigidbody body = go.GetComponent<Rigidbody>();
                // There is no gravity, drag, collision or FixedUpdate here: a body just moves by
                // velocity times deltaTime, so a ball at speed 8 moves about 0.133 units per 1/60
                // s frame. In Unity the physics engine moves rigidbodies.
                if (body)
                    go.transform.position = go.transform.position + body.velocity * Time.deltaTime;
            }
            foreach (AudioSource source in objects.SelectMany(go => go.components.OfType<AudioSource>()))
                source.Advance(seconds);
            drawn.Clear();
            foreach (Behaviour b in Live())
                if (b.live)
                    Call(b, "OnGUI");
            Input.EndFrame();
            if (pending >= 0)
            {
                int index = pending;
                pending = -1;
                Load(index);
            }
        }

        /// <summary>There is no physics engine: the host delivers a collision to the behaviours of both objects.</summary>
        public static void Collide(GameObject a, GameObject b)
        {
            foreach (Behaviour x in a.components.OfType<Behaviour>().Where(x => x.live).ToList())
                Call(x, "OnCollisionEnter", new Collision { gameObject = b });
            foreach (Behaviour x in b.components.OfType<Behaviour>().Where(x => x.live).ToList())
                Call(x, "OnCollisionEnter", new Collision { gameObject = a });
        }
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }

        internal static void Advance(float seconds)
        {
            unscaledDeltaTime = seconds;
            deltaTime = seconds * timeScale;
            time += deltaTime;
            realtimeSinceStartup += seconds;
        }

        internal static void Reset()
        {
            timeScale = 1f;
            deltaTime = unscaledDeltaTime = time = realtimeSinceStartup = 0;
        }
    }

    /// <summary>Set by the host: keys, the mouse and the joystick's horizontal axis.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static bool button, buttonDown;
        public static Vector3 mousePosition;
        public static float horizontalAxis;

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        /// <summary>
        /// The index is ignored, so every mouse button reads as the one button the host sets,
        /// unlike Unity, which keeps buttons 0, 1 and 2 apart.
        /// </summary>
        public static bool GetMouseButton(int index) => button;
        public static bool GetMouseButtonDown(int index) => buttonDown;
        /// <summary>
        /// Only "Horizontal" gives a value and any other axis reads 0, whereas Unity reads every
        /// axis set up in its input settings.
        /// </summary>
        public static float GetAxis(string axis) => axis == "Horizontal" ? horizontalAxis : 0;

        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && held.Add(key))
                down.Add(key);
            else if (!pressed)
                held.Remove(key);
        }

        public static void SetMouseButton(bool pressed)
        {
            buttonDown = pressed && !button;
            button = pressed;
        }

        internal static void EndFrame()
        {
            down.Clear();
            buttonDown = false;
        }

        internal static void Reset()
        {
            held.Clear();
            EndFrame();
            button = false;
            mousePosition = new Vector3();
            horizontalAxis = 0;
        }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 960;
        public static int height { get; private set; } = 600;
        public static bool fullScreen;
        public static Resolution[] resolutions =
        {
            new Resolution { width = 960, height = 600, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 },
        };

        /// <summary>
        /// preferredRefreshRate is ignored in this stub, unlike Unity.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate = 0)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class Application
    {
        public static int loadedLevel => Engine.loaded;
        public static string loadedLevelName => Engine.sceneName;
        public static void LoadLevel(int index) => Engine.LoadLevel(index);
        public static void LoadLevel(string name) => Engine.LoadLevel(name);
        /// <summary>
        /// OpenURL only records the URL and Quit only sets a flag the host checks, whereas Unity
        /// opens the URL through the system and ends the player.
        /// </summary>
        public static void OpenURL(string url) => Engine.urls.Add(url);
        public static void Quit() => Engine.quit = true;
    }

    /// <summary>Ints and strings by key; Save writes them to the file that the next run reads.</summary>
    public static class PlayerPrefs
    {
        static string file;
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        static readonly Dictionary<string, string> strings = new Dictionary<string, string>();

        internal static void Open(string path)
        {
            file = path;
            ints.Clear();
            strings.Clear();
            if (!File.Exists(path))
                return;
            foreach (string[] line in File.ReadAllLines(path).Select(l => l.Split('\t')).Where(l => l.Length == 3))
                if (line[0] == "int")
                    ints[line[1]] = int.Parse(line[2], CultureInfo.InvariantCulture);
                else
                    strings[line[1]] = line[2];
        }

        public static int GetInt(string key, int defaultValue) => ints.TryGetValue(key, out int value) ? value : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static string GetString(string key) => strings.TryGetValue(key, out string value) ? value : string.Empty;
        public static void SetString(string key, string value) => strings[key] = value;

        /// <summary>
        /// Prefs are written as a tab-separated text file at the path Boot gave, where Unity keeps
        /// them in platform storage.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            File.WriteAllLines(file, ints.Select(p => "int\t" + p.Key + "\t" + p.Value.ToString(CultureInfo.InvariantCulture))
                .Concat(strings.Select(p => "string\t" + p.Key + "\t" + p.Value)));
        }
    }
}

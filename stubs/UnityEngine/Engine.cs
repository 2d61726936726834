// Stand-in for the Unity engine's API, not the engine: the frame loop, scenes, input and the other services
// that the game's scripts call. Engine holds the host calls that the player in example/ makes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The host's side: the scene's objects, the scene builders and the frame.</summary>
    public static class Engine
    {
        /// <summary>The scene's objects in creation order.</summary>
        public static readonly List<GameObject> objects = new List<GameObject>();
        /// <summary>The builders that stand for the scene files, by scene name.</summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        /// <summary>Set by Application.Quit.</summary>
        public static bool quit;
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static string nextScene;
        internal const BindingFlags Methods = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>Start where not yet run, Update, coroutines, then the Destroy calls, a scene load and the frame's input.</summary>
        public static void Frame()
        {
            StartScripts();
            // Unlike Unity, a frame here has no FixedUpdate or LateUpdate pass.
            foreach (var script in Scripts())
                Call(script, "Update");
            foreach (var coroutine in coroutines.ToArray())
                if (!coroutine.owner || !coroutine.Step(Time.deltaTime))
                    coroutines.Remove(coroutine);
            DestroyDoomed();
            if (nextScene != null)
            {
                foreach (var o in objects.ToArray().Where(o => !Root(o).kept))
                    Remove(o);
                var builder = scenes[nextScene];
                nextScene = null;
                builder();
                DestroyDoomed();
                StartScripts();
            }
            Input.keysDown.Clear();
            Input.mouseButtonsUp.Clear();
        }

        static MonoBehaviour[] Scripts() => objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();

        static void StartScripts()
        {
            foreach (var script in Scripts().Where(s => !s.started))
            {
                script.started = true;
                // Call discards the return value, so an IEnumerator Start only creates its
                // iterator and none of its body runs, where Unity runs it as a coroutine.
                Call(script, "Start");
            }
        }

        static GameObject Root(GameObject o) => o.transform.parent == null ? o : Root(o.transform.parent.gameObject);

        static void DestroyDoomed()
        {
            foreach (var o in doomed.ToArray())
                Remove(o);
            doomed.Clear();
        }

        /// <summary>
        /// No OnDestroy is called on the removed scripts, unlike Unity.
        /// </summary>
        static void Remove(GameObject o)
        {
            foreach (var child in o.transform.children.ToArray())
                Remove(child.gameObject);
            o.destroyed = true;
            o.components.ForEach(c => c.destroyed = true);
            o.transform.SetParent(null, false);
            objects.Remove(o);
        }

        internal static void Call(object target, string method)
        {
            var found = target.GetType().GetMethod(method, Methods, Type.EmptyTypes);
            if (found != null)
                Invoke(target, found, null);
        }

        /// <summary>A script's exception is logged and the frame goes on, as in the engine.</summary>
        internal static void Invoke(object target, MethodInfo method, object[] args)
        {
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine($"{e.InnerException.GetType().Name}: {e.InnerException.Message}");
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at one sixtieth, so 60 frames are always one second, where Unity measures each
        /// frame.
        /// </summary>
        public static float deltaTime = 1 / 60f;
    }

    public static class Screen
    {
        public static int width, height;
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        Android
    }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static void Quit() => Engine.quit = true;
    }

    public enum KeyCode
    {
        Escape,
        LeftShift,
        Mouse1,
        UpArrow,
        DownArrow,
        LeftArrow,
        RightArrow
    }

    /// <summary>State that the host sets; what is down or up lasts one frame.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
        public static readonly HashSet<int> mouseButtonsUp = new HashSet<int>();
        public static bool GetKey(KeyCode key) => keysHeld.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetMouseButtonUp(int button) => mouseButtonsUp.Contains(button);
    }

    public static class Debug
    {
        public static Logger unityLogger { get; } = new Logger();
        public static void Log(object message) => Console.WriteLine(Convert.ToString(message, CultureInfo.InvariantCulture));
    }

    public class Logger
    {
        public void LogError(string tag, object message) => Console.WriteLine($"{tag}: {message}");
    }

    /// <summary>Kept for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue) => ints.TryGetValue(key, out var value) ? value : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 Lerp(Vector2 a, Vector2 b, float t) => new Vector2(Mathf.Lerp(a.x, b.x, t), Mathf.Lerp(a.y, b.y, t));
        /// <summary>Equal within 1e-5, as the engine defines it.</summary>
        public static bool operator ==(Vector2 a, Vector2 b) => (a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) < 1e-10f;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
        public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2})");
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
        public static float Abs(float f) => Math.Abs(f);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame with the builder registered under the name.</summary>
        public static void LoadScene(string sceneName)
        {
            if (Engine.scenes.ContainsKey(sceneName))
                Engine.nextScene = sceneName;
            else
                Console.WriteLine($"Error: Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings");
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public Image image => GetComponent<Image>();
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}

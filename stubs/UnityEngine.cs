// Stand-in for the Unity engine: the types and members that the game's scripts, the other stand-ins,
// the example and the tests use, with Unity's names and meaning, and Engine, the engine's loop, that
// the host drives with simulated game time. No physics, rendering or audio.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The engine's loop. A frame calls Awake, Start and Update on the active objects' behaviours, then
    /// the Invoke calls and coroutine steps that are due, then a pending scene load, and moves game time on.
    /// </summary>
    public static class Engine
    {
        const float step = 1f / 64;

        public static readonly List<GameObject> objects = new List<GameObject>();

        internal static double time;
        internal static int scene;
        internal static AsyncOperation loading;
        static KeyCode? keyUp;
        static int frame;
        static Action<int> builder;
        static readonly List<(MonoBehaviour owner, string method, IEnumerator routine, int frame, double at)> waits = new();

        /// <summary>Starts a new run in scene 0; sceneBuilder makes the objects of a scene by build index.</summary>
        public static void Start(Action<int> sceneBuilder)
        {
            builder = sceneBuilder;
            PlayerPrefs.DeleteAll();
            time = 0;
            Time.timeScale = 1;
            Load(0);
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / step); i++) Frame();
        }

        /// <summary>The key counts as released during the next frame.</summary>
        public static void ReleaseKey(KeyCode key) => keyUp = key;

        public static void Frame()
        {
            Each(b => !b.awoken, b => { b.awoken = true; Call(b, "Awake"); });
            Each(b => b.awoken && b.enabled && !b.started, b => { b.started = true; Call(b, "Start"); });
            Each(b => b.started && b.enabled, b => Call(b, "Update"));
            foreach (var wait in waits.Where(w => w.frame <= frame && w.at <= time).ToList())
            {
                waits.Remove(wait);
                if (wait.routine == null) Call(wait.owner, wait.method);
                else Step(wait.owner, wait.routine);
            }
            if (loading != null && loading.allowSceneActivation)
            {
                var done = loading;
                Load(done.scene);
                done.isDone = true;
                done.progress = 1;
            }
            time += step * Time.timeScale;
            frame++;
            keyUp = null;
        }

        static void Each(Func<MonoBehaviour, bool> when, Action<MonoBehaviour> act)
        {
            foreach (var o in objects.ToArray())
                foreach (var b in o.components.OfType<MonoBehaviour>().ToArray())
                    if (o.activeInHierarchy && when(b)) act(b);
        }

        static void Load(int index)
        {
            objects.Clear();
            waits.Clear();
            loading = null;
            scene = index;
            builder(index);
        }

        internal static bool IsUp(KeyCode key) => keyUp == key;

        internal static object Call(object target, string method, object value = null)
        {
            var m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return m?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
        }

        internal static void Schedule(MonoBehaviour owner, string method, IEnumerator routine, float delay) =>
            waits.Add((owner, method, routine, frame + 1, time + delay));

        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext()) Schedule(owner, null, routine, routine.Current is WaitForSeconds w ? w.seconds : 0);
        }
    }

    public class GameObject
    {
        public string name;
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only sets the flag here. In Unity, activating also calls OnEnable (and Awake the first
        /// time) at once, and deactivating calls OnDisable. This stub runs Awake at the next frame
        /// and never calls OnEnable or OnDisable.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            // Here Awake waits for the next Engine.Frame, whereas Unity calls Awake at once when a
            // component is added to an active object.
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public void SendMessage(string methodName, object value = null)
        {
            // A message that no component handles is skipped silently here, whereas Unity's
            // SendMessage by default logs an error when nothing receives it.
            foreach (var component in components.ToArray()) Engine.Call(component, methodName, value);
        }

        public static GameObject Find(string name) => Engine.objects.Find(o => o.name == name && o.activeInHierarchy);
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) => Engine.Schedule(this, methodName, null, time);
        public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Engine.Call(this, methodName));
        public void StartCoroutine(IEnumerator routine) => Engine.Step(this, routine);
        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        public Vector3 position;
        readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }
        public Matrix4x4 localToWorldMatrix => Matrix4x4.Translate(position);

        public void SetParent(Transform value)
        {
            // A null value throws here, where Unity detaches the transform. The old parent also
            // keeps this child in its list.
            parent = value;
            value.children.Add(this);
        }

        public Transform GetChild(int index) => children[index];
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public RigidbodyConstraints constraints;
    }

    public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

    public class Collider : Component { }

    public class BoxCollider : Collider
    {
        public Vector3 size;
    }

    public class Collision { }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
    }

    public class AudioClip { }

    public class Sprite
    {
        public string name;
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public override string ToString() => $"RGBA({r}, {g}, {b}, {a})";
    }

    /// <summary>Only translation: the stand-in's transforms have no rotation or scale.</summary>
    public struct Matrix4x4
    {
        Vector3 translation;

        public static Matrix4x4 Translate(Vector3 vector) => new Matrix4x4 { translation = vector };
        public Vector3 MultiplyPoint(Vector3 point) => point + translation;
    }

    /// <summary>Draws nothing: each cube is one line through Debug.Log.</summary>
    public static class Gizmos
    {
        public static Matrix4x4 matrix;
        public static Color color;

        public static void DrawCube(Vector3 center, Vector3 size) =>
            Debug.Log($"cube at {matrix.MultiplyPoint(center)} size {size} color {color}");
    }

    public enum KeyCode { R = 114 }

    public static class Input
    {
        public static bool GetKeyUp(KeyCode key) => Engine.IsUp(key);
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float time => (float)Engine.time;
    }

    /// <summary>Kept in memory for the run; a key never set reads 0.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key) => ints.GetValueOrDefault(key);
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void DeleteAll() => ints.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class AsyncOperation
    {
        internal int scene;
        public bool allowSceneActivation = true;
        public bool isDone { get; internal set; }
        /// <summary>
        /// Starts at 0.9 and jumps to 1 when the load runs. Unity's progress climbs during loading
        /// and only holds at 0.9 while activation is not allowed.
        /// </summary>
        public float progress { get; internal set; } = 0.9f;
    }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public float fillAmount = 1;
        public Sprite overrideSprite;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    /// <summary>A load happens at the end of the frame, once the operation allows activation.</summary>
    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.scene };
        public static void LoadScene(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => Engine.loading = new AsyncOperation { scene = sceneBuildIndex };
    }
}

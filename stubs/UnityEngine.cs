// Stand-in for the Unity engine (namespace UnityEngine): only the members the scripts call, run by
// Unity's rules (messages found by name, a scene built whole before its Awake, Start before the first
// Update, InvokeRepeating on the frame clock, Destroy and LoadScene at the end of the frame), plus
// Engine, the few members the host uses to drive it. No rendering and no physics beyond a Rigidbody
// moving by its velocity; a rotation keeps its Euler angles. The console is the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>What the host uses to run the engine: scenes, frames, keys and quitting.</summary>
    public static class Engine
    {
        public static Action<string> sceneBuilder;
        public static Func<string, Type, Object> assetMaker;
        public static bool quitRequested;
        internal static int frame;
        internal static bool building;
        internal static string sceneName = "";
        internal static string pendingScene;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly HashSet<string> keys = new HashSet<string>();
        static readonly List<Component> toWake = new List<Component>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        internal class Invocation { public Component target; public string method; public float next, rate; }

        internal static float time { get { return frame * Time.deltaTime; } }

        /// <summary>Starts the app afresh on the named scene, as a new run of the program.</summary>
        public static void Start(string scene)
        {
            foreach (GameObject go in objects.ToList()) go.Remove();
            toDestroy.Clear();
            invokes.Clear();
            keys.Clear();
            PlayerPrefs.prefs.Clear();
            frame = 0;
            quitRequested = false;
            pendingScene = null;
            Load(scene);
        }

        public static void PressKey(string key) { keys.Add(key); }

        /// <summary>Runs one frame; true when it ended by loading a scene.</summary>
        public static bool Frame()
        {
            frame++;
            foreach (Component c in Live())
            {
                if (c is MonoBehaviour && !c.started && Runs(c)) { c.started = true; Send(c, "Start"); }
            }
            // FixedUpdate runs exactly once per frame here; Unity can run it zero or several times
            // per frame.
            Broadcast("FixedUpdate");
            Broadcast("Update");
            foreach (Invocation i in invokes.ToList())
            {
                if (i.next > time + 0.001f || !Runs(i.target)) continue;
                i.next += i.rate;
                Send(i.target, i.method);
            }
            Broadcast("LateUpdate");
            Broadcast("OnGUI");
            keys.Clear();
            FlushDestroy();
            if (pendingScene == null) return false;
            Load(pendingScene);
            return true;
        }

        public static void Quit() { Broadcast("OnApplicationQuit"); }

        /// <summary>The first live component of the type, shown or hidden.</summary>
        public static Component FindComponent(Type type)
        {
            return Live().FirstOrDefault(c => type.IsInstanceOfType(c));
        }

        internal static List<Component> Live()
        {
            return objects.Where(o => !o.destroyed).SelectMany(o => o.components).ToList();
        }

        static bool Runs(Component c)
        {
            return c && c.gameObject.active && !(c is Behaviour && !((Behaviour)c).enabled);
        }

        static void Broadcast(string message)
        {
            foreach (Component c in Live()) if (Runs(c)) Send(c, message);
        }

        /// <summary>Calls the named method on the component, if its class has one, as a Unity message.</summary>
        internal static void Send(Component c, string message)
        {
            MethodInfo m;
            if (!messages.TryGetValue((c.GetType(), message), out m))
            {
                messages[(c.GetType(), message)] = m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            }
            if (m == null) return;
            try { m.Invoke(c, null); }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                Console.Error.WriteLine(e.InnerException.GetType().Name + " in " + c.GetType().Name + "." + message + ": " + e.InnerException.Message);
            }
        }

        internal static void Wake(Component c)
        {
            if (building) { toWake.Add(c); return; }
            if (!c.gameObject.active) return;
            Send(c, "Awake");
            if (Runs(c)) Send(c, "OnEnable");
        }

        static void Load(string scene)
        {
            pendingScene = null;
            foreach (GameObject go in objects.Where(o => !o.kept).ToList()) go.Remove();
            invokes.RemoveAll(i => !i.target);
            sceneName = scene;
            building = true;
            sceneBuilder(scene);
            building = false;
            foreach (Component c in toWake.ToList()) Wake(c);
            toWake.Clear();
            FlushDestroy();
        }

        static void FlushDestroy()
        {
            foreach (Object o in toDestroy.ToList())
            {
                if (o is GameObject) ((GameObject)o).Remove();
                else { o.destroyed = true; ((Component)o).gameObject.components.Remove((Component)o); }
            }
            toDestroy.Clear();
            invokes.RemoveAll(i => !i.target);
        }

        /// <summary>Prints what the player would see, unless the scene is still being built.</summary>
        internal static void Show(string text)
        {
            if (!building) Console.WriteLine(text);
        }
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b) { return ReferenceEquals(a, b) || (!a && !b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return base.Equals(o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static void Destroy(Object obj) { if (obj) Engine.toDestroy.Add(obj); }

        public static void DontDestroyOnLoad(Object target) { ((target as GameObject) ?? ((Component)target).gameObject).kept = true; }

        /// <summary>
        /// The original must be a GameObject; Unity also clones a Component.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject from = (GameObject)original;
            GameObject copy = new GameObject(from.name + "(Clone)");
            copy.tag = from.tag;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (Component c in from.components.Where(c => !(c is Transform)))
            {
                // Fields are copied shallowly, so a list or array field is shared with the
                // original, while Unity copies its serialized data.
                Component clone = (Component)c.MemberwiseClone();
                clone.started = false;
                copy.Attach(clone);
            }
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform { get; private set; }
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool kept;

        public GameObject(string name)
        {
            this.name = name;
            if (!Resources.loading) Engine.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public bool activeSelf { get { return active; } }

        public void SetActive(bool value)
        {
            if (value == active) return;
            active = value;
            Engine.Show(name + (value ? " shown" : " hidden"));
        }

        public Component AddComponent(Type componentType)
        {
            return Attach((Component)Activator.CreateInstance(componentType, true));
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (Engine.objects.Contains(this)) Engine.Wake(c);
            return c;
        }

        public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }

        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

        /// <summary>Objects have no children here: a component on the object itself.</summary>
        public T GetComponentInChildren<T>() where T : Component { return GetComponent<T>(); }

        /// <summary>The first shown object of that name.</summary>
        public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(o => o.name == name && o.active && !o.destroyed); }

        internal void Remove()
        {
            destroyed = true;
            foreach (Component c in components) c.destroyed = true;
            Engine.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        /// <summary>
        /// Read-only here; Unity's tag can also be set through a component.
        /// </summary>
        public string tag { get { return gameObject.tag; } }
        internal bool started;

        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Invocation { target = this, method = methodName, next = Engine.time + time, rate = repeatRate });
        }

        public static void print(object message) { Debug.Log(message); }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } }

        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            float toDeg = 180f / (float)Math.PI;
            rotation = Quaternion.Euler(-(float)Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * toDeg, (float)Math.Atan2(d.x, d.z) * toDeg, 0);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            // Adds to the stored Euler angles, where Unity composes the turn in the object's own
            // space; the two agree only in simple cases.
            Vector3 e = rotation.euler;
            rotation = Quaternion.Euler(e.x + xAngle, e.y + yAngle, e.z + zAngle);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
        public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", x, y, z); }
    }

    /// <summary>A rotation kept as its Euler angles, applied z, then x, then y, as Unity applies them.</summary>
    public struct Quaternion
    {
        internal Vector3 euler;

        public static Quaternion Euler(float x, float y, float z) { return new Quaternion { euler = new Vector3(x, y, z) }; }

        public Vector3 eulerAngles { get { return new Vector3(Wrap(euler.x), Wrap(euler.y), Wrap(euler.z)); } }

        static float Wrap(float angle) { angle %= 360f; return angle < 0 ? angle + 360f : angle; }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            double r = Math.PI / 180;
            float cx = (float)Math.Cos(q.euler.x * r), sx = (float)Math.Sin(q.euler.x * r);
            float cy = (float)Math.Cos(q.euler.y * r), sy = (float)Math.Sin(q.euler.y * r);
            float cz = (float)Math.Cos(q.euler.z * r), sz = (float)Math.Sin(q.euler.z * r);
            Vector3 a = new Vector3(v.x * cz - v.y * sz, v.x * sz + v.y * cz, v.z);
            Vector3 b = new Vector3(a.x, a.y * cx - a.z * sx, a.y * sx + a.z * cx);
            return new Vector3(b.x * cy + b.z * sy, b.y, b.z * cy - b.x * sy);
        }
    }

    public static class Mathf
    {
        public static float Floor(float f) { return (float)Math.Floor(f); }
        public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
        public static int Clamp(int value, int min, int max) { return Math.Min(Math.Max(value, min), max); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Min(Math.Max(t, 0f), 1f); }

        public static float LerpAngle(float a, float b, float t)
        {
            float delta = ((b - a) % 360f + 360f) % 360f;
            return Lerp(a, a + (delta > 180f ? delta - 360f : delta), t);
        }
    }

    public static class Random
    {
        static readonly System.Random rng = new System.Random();

        public static int Range(int min, int max) { return rng.Next(min, max); }
        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 s, so frame counts convert to time exactly; Unity's varies from frame to
        /// frame.
        /// </summary>
        public static float deltaTime { get { return 0.02f; } }
    }

    public static class Input
    {
        public static bool GetKeyDown(string name) { return Engine.keys.Contains(name); }
    }

    public struct Rect
    {
        /// <summary>
        /// All four values are dropped, so a Rect holds nothing.
        /// </summary>
        public Rect(float x, float y, float width, float height) { }
    }

    public static class GUI
    {
        static string shown;

        public static void Label(Rect position, string text)
        {
            // Prints only when the text changes and ignores the position; Unity draws the label on
            // every OnGUI call.
            if (text != shown) Engine.Show(shown = text);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1f; }

        public static Color white { get { return new Color(1f, 1f, 1f); } }
        public static Color yellow { get { return new Color(1f, 0.92f, 0.016f); } }
        public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }
    }

    public class Camera : Behaviour { public float fieldOfView = 60f; }
    public class AudioSource : Behaviour { public float volume = 1f; }
    public class Collider : Component { }
    public class Material : Object { }
    public class Sprite : Object { }
    public class ParticleSystemRenderer : Component { public Material material; }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Only flips isPlaying; no particles are emitted.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Collision
    {
        public Transform transform;
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// Unity's mass is a settable property defaulting to 1; here it is fixed.
        /// </summary>
        const float mass = 1000f; // a truck's
        public Vector3 velocity;
        public Vector3 angularVelocity;

        /// <summary>
        /// The point of application is ignored, so no torque or spin results, unlike Unity.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position) { velocity = velocity + force * (Time.deltaTime / mass); }

        /// <summary>
        /// No gravity, drag or collisions: the body moves only by its velocity.
        /// </summary>
        void FixedUpdate() { transform.position = transform.position + velocity * Time.deltaTime; }
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static bool HasKey(string key) { return prefs.ContainsKey(key); }
        public static void DeleteKey(string key) { prefs.Remove(key); }
        public static string GetString(string key) { object v; return prefs.TryGetValue(key, out v) && v is string ? (string)v : ""; }
        public static void SetString(string key, string value) { prefs[key] = value; }
        public static float GetFloat(string key) { object v; return prefs.TryGetValue(key, out v) && v is float ? (float)v : 0f; }
        public static void SetFloat(string key, float value) { prefs[key] = value; }
    }

    public static class Application
    {
        static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "truckgame");

        /// <summary>A folder that outlasts a run; tests point it elsewhere.</summary>
        public static string persistentDataPath
        {
            // Unity's property is read-only; here it can be set, and each read creates the folder.
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            set { dataPath = value; }
        }

        public static void Quit() { Engine.quitRequested = true; }

        /// <summary>Writes a blank placeholder at the path, under persistentDataPath as on a phone.</summary>
        public static void CaptureScreenshot(string filename, int superSize)
        {
            string file = Path.Combine(persistentDataPath, filename);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            // superSize is ignored.
            File.WriteAllBytes(file, new byte[0]);
        }
    }

    /// <summary>Writes to Player.log in persistentDataPath, as a device's log.</summary>
    public static class Debug
    {
        public static void Log(object message) { File.AppendAllText(Path.Combine(Application.persistentDataPath, "Player.log"), message + Environment.NewLine); }
        /// <summary>
        /// Warnings and errors go to the log like plain messages, with no level marked.
        /// </summary>
        public static void LogWarning(object message) { Log(message); }
        public static void LogError(object message) { Log(message); }
    }

    /// <summary>The host makes the asset for a path; it stays out of the scene until instantiated.</summary>
    public static class Resources
    {
        internal static bool loading;

        public static Object Load(string path, Type systemTypeInstance)
        {
            loading = true;
            // Every path yields an object here, while Unity gives null for a path with no asset.
            try { return Engine.assetMaker(path, systemTypeInstance); }
            finally { loading = false; }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }

        public static Scene GetActiveScene() { return new Scene { name = Engine.sceneName }; }
    }
}

namespace UnityEngine.Rendering { }
namespace UnityEngine.Serialization { }

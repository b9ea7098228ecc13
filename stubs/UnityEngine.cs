// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement, UnityEngine.Audio,
// UnityEngine.UI), which these machines lack. It is not Unity: only the members that the game's
// scripts call, written from those calls, and Engine, the frame loop that a host runs in Unity's place.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Imitates the Unity members the game's scripts use on one shared static state: Engine's lists
    /// hold every scene object, timer and coroutine, GameObject and Transform keep the hierarchy,
    /// and Engine.Call delivers messages such as Awake or OnTriggerEnter2D by reflection. Where it
    /// does less than Unity, the comment there says so.
    /// </summary>
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>Deferred to the end of the frame, as in Unity.</summary>
        public static void Destroy(Object obj) => Engine.destroying.Add(obj);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            // Only a GameObject can be passed: a component fails this cast, whereas Unity clones
            // the component's whole object and returns the matching component.
            GameObject copy = ((GameObject)(Object)original).Copy(parent);
            copy.name += "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return (T)(Object)copy;
        }

        // A destroyed object equals null, as in Unity.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (a is null || a.destroyed) && (b is null || b.destroyed);
        public static bool operator !=(Object a, Object b) => !(a == b);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public Transform transform;
        internal readonly List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>With RectTransform among the components, the object is a UI object.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Listed types other than RectTransform are not added, whereas Unity's constructor
            // adds each listed component.
            transform = (Transform)Attach(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            Engine.objects.Add(this);
        }

        Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        internal IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.SelectMany(child => child.gameObject.Tree()));
        List<Behaviour> Live() => Tree().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Behaviour>()).ToList();

        /// <summary>Calls OnDisable, or Awake on first activation and then OnEnable, on the behaviours it turns.</summary>
        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            if (!value) foreach (Behaviour b in Live().Where(b => b.awake)) Engine.Call(b, "OnDisable");
            activeSelf = value;
            if (value) foreach (Behaviour b in Live()) b.Wake();
        }

        /// <summary>Calls the method on every component that has it; an argument is converted to its parameter's type.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (Component component in components.ToList())
                received |= Engine.Call(component, methodName, value);
            if (!received) Debug.Log("SendMessage " + methodName + " has no receiver!");
        }

        internal GameObject Copy(Transform parent)
        {
            var copy = new GameObject(name, transform.GetType()) { tag = tag, layer = layer, activeSelf = activeSelf };
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localEulerAngles = transform.localEulerAngles;
            copy.transform.localScale = transform.localScale;
            foreach (Component component in components.Where(c => !(c is Transform)))
                copy.Attach(component.Copy());
            foreach (Transform child in transform)
                child.gameObject.Copy(copy.transform);
            return copy;
        }

        internal void Remove()
        {
            foreach (GameObject o in Tree().ToList())
            {
                o.destroyed = true;
                o.components.ForEach(c => c.destroyed = true);
                Engine.objects.Remove(o);
            }
            transform.parent = null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component Copy()
        {
            // A shallow copy: references to objects inside the copied hierarchy still point at the
            // originals, whereas Unity remaps them to the clones.
            var copy = (Component)MemberwiseClone();
            if (copy is Behaviour b) b.awake = b.started = false;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        internal bool awake, started;

        internal void Wake()
        {
            if (!awake)
            {
                awake = true;
                Engine.Call(this, "Awake");
            }
            Engine.Call(this, "OnEnable");
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs to the first yield now; WaitForSeconds and null yields resume it on later frames.</summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.invokes.Add(new Engine.Timer { owner = this, method = methodName, at = Time.time + time, repeat = repeatRate });
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(t => t.owner == this && t.method == methodName);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>A child's world position follows its parent's position and z rotation.</summary>
    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        /// <summary>
        /// Only a direct child's exact name matches; Unity also accepts a slash-separated path.
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(child => child.gameObject.name == n);
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public Vector3 position
        {
            // Scale is not applied, and only the parent's z angle turns the offset; Unity applies
            // the parent's full rotation and scale.
            get => parent == null ? localPosition : parent.position + Turn(localPosition, parent.eulerAngles.z);
            set => localPosition = parent == null ? value : Turn(value - parent.position, -parent.eulerAngles.z);
        }

        public Vector3 eulerAngles
        {
            // Angles add without wrapping, so z can read negative or above 360, whereas Unity
            // reports eulerAngles between 0 and 360.
            get => parent == null ? localEulerAngles : parent.eulerAngles + localEulerAngles;
            set => localEulerAngles = parent == null ? value : value - parent.eulerAngles;
        }

        public Quaternion rotation
        {
            get => new Quaternion { eulerAngles = eulerAngles };
            set => eulerAngles = value.eulerAngles;
        }

        static Vector3 Turn(Vector3 v, float degrees)
        {
            double a = degrees * Math.PI / 180;
            return new Vector3((float)(v.x * Math.Cos(a) - v.y * Math.Sin(a)), (float)(v.x * Math.Sin(a) + v.y * Math.Cos(a)), v.z);
        }
    }

    public class RectTransform : Transform { }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    /// <summary>Held as Euler angles; the stand-in turns about z only.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);

        public static Color Lerp(Color from, Color to, float t)
        {
            t = Math.Clamp(t, 0, 1);
            return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
        }

        /// <summary>
        /// Prints up to two decimals without trailing zeros, so white prints as RGBA(1, 1, 1, 1);
        /// Unity prints three fixed decimals.
        /// </summary>
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", r, g, b, a);
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static int Clamp(int value, int min, int max) => Math.Clamp(value, min, max);
        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();
        /// <summary>The int overload: max is excluded.</summary>
        public static int Range(int min, int max) => generator.Next(min, max);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogException(Exception exception) => Console.WriteLine(exception.GetType().Name + ": " + exception.Message);
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public enum RuntimePlatform { WindowsEditor, Android, IPhonePlayer }

    /// <summary>The three paths and the platform are set by the host.</summary>
    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.WindowsEditor;
        public static string dataPath = "";
        public static string persistentDataPath = "";
        /// <summary>There is no browser here: the address goes to the log.</summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    /// <summary>
    /// A file:// request that, as on a device, is still loading at the first look at isDone and
    /// done at the next; bytes stays empty until isDone has said so.
    /// </summary>
    public class WWW
    {
        readonly string path;
        byte[] loaded;
        public WWW(string url) { path = url.Substring("file://".Length); }
        public bool isDone
        {
            get
            {
                if (loaded == null)
                {
                    loaded = File.ReadAllBytes(path);
                    return false;
                }
                bytes = loaded;
                return true;
            }
        }
        public byte[] bytes { get; private set; } = new byte[0];
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop, since nothing plays; in Unity it turns false when the
        /// clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    /// <summary>A body that is not kinematic moves by its velocity; there is no gravity.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
    }

    /// <summary>A circle about its object's position.</summary>
    public class Collider2D : Component
    {
        public float radius = 0.5f;
        public bool isTrigger;
    }

    /// <summary>
    /// The loop that Unity's player runs, for the host: a frame loads a pending scene, wakes the
    /// objects that became active, then runs Start, Update, due Invokes and coroutines, tweens, 2D
    /// triggers and the deferred destroys. Scenes are built by the host's code under their names.
    /// </summary>
    public static class Engine
    {
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroying = new List<Object>();
        internal static readonly List<Timer> invokes = new List<Timer>();
        static readonly List<Timer> routines = new List<Timer>();
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static string scene = "", loading;

        internal class Timer
        {
            public MonoBehaviour owner;
            public string method;
            public IEnumerator routine;
            public float at, repeat;
        }

        /// <summary>Takes an object out of the scene, as a prefab asset that no scene load destroys.</summary>
        public static void Asset(GameObject prefab) => objects.Remove(prefab);

        /// <summary>Back to no scene at time 0, as at the player's start.</summary>
        public static void Reset()
        {
            Clear();
            scene = "";
            loading = null;
            Time.time = Time.deltaTime = 0;
        }

        static void Clear()
        {
            objects.Clear(); destroying.Clear(); invokes.Clear(); routines.Clear(); touching.Clear();
            LeanTween.tweens.Clear();
        }

        static List<T> Live<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

        public static void Frame(float deltaTime)
        {
            if (loading != null) Load();
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (Behaviour b in Live<Behaviour>().Where(b => !b.awake)) if (b.gameObject.activeInHierarchy) b.Wake();
            foreach (Behaviour b in Live<Behaviour>().Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (Behaviour b in Live<Behaviour>()) if (b.gameObject.activeInHierarchy) Call(b, "Update");
            foreach (Timer t in invokes.Where(t => t.at <= Time.time).ToList())
            {
                if (!invokes.Contains(t)) continue;
                if (t.repeat < 0) invokes.Remove(t); else t.at += t.repeat;
                if (!t.owner.destroyed) Call(t.owner, t.method);
            }
            foreach (Timer r in routines.Where(r => r.at <= Time.time).ToList())
            {
                routines.Remove(r);
                if (r.owner.gameObject.activeInHierarchy) Resume(r.owner, r.routine);
            }
            LeanTween.Update();
            Physics(deltaTime);
            // Only GameObjects are removed; a component passed to Destroy stays attached, unlike
            // Unity, which removes it.
            foreach (Object o in destroying) (o as GameObject)?.Remove();
            destroying.Clear();
        }

        static void Load()
        {
            foreach (GameObject o in objects.Where(o => o.transform.parent == null).ToList()) o.Remove();
            Clear();
            scene = loading;
            loading = null;
            Scenes[scene]();
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            try
            {
                if (!routine.MoveNext()) return;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return;
            }
            float wait = routine.Current is WaitForSeconds w ? w.seconds : 0;
            routines.Add(new Timer { owner = owner, routine = routine, at = Time.time + wait });
        }

        static void Physics(float deltaTime)
        {
            foreach (Rigidbody2D body in Live<Rigidbody2D>().Where(body => !body.isKinematic))
                body.transform.position += new Vector3(body.velocity.x, body.velocity.y, 0) * deltaTime;
            List<Collider2D> colliders = Live<Collider2D>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Vector3 d = a.transform.position - b.transform.position;
                    // Any overlapping pair with a trigger fires, with or without a Rigidbody2D,
                    // whereas Unity requires one on the pair; there are no OnTriggerStay2D or
                    // OnTriggerExit2D calls, and solid colliders never push apart.
                    bool overlap = (a.isTrigger || b.isTrigger) && Math.Sqrt(d.x * d.x + d.y * d.y) <= a.radius + b.radius;
                    if (!overlap) touching.Remove((a, b));
                    else if (touching.Add((a, b)))
                    {
                        a.gameObject.components.ToList().ForEach(c => Call(c, "OnTriggerEnter2D", b));
                        b.gameObject.components.ToList().ForEach(c => Call(c, "OnTriggerEnter2D", a));
                    }
                }
        }

        /// <summary>
        /// Calls a method found by name, public or not, with no argument or with the one given; an
        /// exception is logged, as Unity logs it, and the frame goes on. False when there is no such method.
        /// </summary>
        internal static bool Call(Component target, string name, object argument = null)
        {
            int count = argument == null ? 0 : 1;
            if (!methods.TryGetValue((target.GetType(), name + count), out MethodInfo method))
                methods[(target.GetType(), name + count)] = method = target.GetType()
                    .GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == count);
            if (method == null) return false;
            try
            {
                object[] arguments = count == 0 ? null : new[] { Convert.ChangeType(argument, method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
                if (method.Invoke(target, arguments) is IEnumerator routine) ((MonoBehaviour)target).StartCoroutine(routine);
            }
            catch (Exception e)
            {
                Debug.LogException(e is TargetInvocationException ? e.InnerException : e);
            }
            return true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public GameObject[] GetRootGameObjects() => Engine.objects.Where(o => o.transform.parent == null).ToArray();
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.scene };

        /// <summary>Done at the start of the next frame: the old scene's objects go and the host builds the new one.</summary>
        public static void LoadScene(string sceneName)
        {
            if (Engine.Scenes.ContainsKey(sceneName)) Engine.loading = sceneName;
            else Debug.Log("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        /// <summary>The snapshot that the mixer last transitioned to.</summary>
        public AudioMixerSnapshot snapshot;
    }

    public class AudioMixerSnapshot : Object
    {
        public AudioMixer audioMixer;
        /// <summary>
        /// timeToReach is ignored and the switch is immediate, where Unity blends over that time.
        /// </summary>
        public void TransitionTo(float timeToReach) => audioMixer.snapshot = this;
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public float fillAmount = 1;
        public Color color = Color.white;
    }

    public class Slider : Behaviour
    {
        /// <summary>
        /// A plain field: nothing clamps it to the slider's range or raises onValueChanged, as
        /// Unity's Slider does.
        /// </summary>
        public float value;
    }

    public class Toggle : Behaviour
    {
        public bool isOn;
    }
}

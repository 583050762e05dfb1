// Stand-in for the Unity engine: no Unity player can be had here, so this holds only the members
// that src/ and the console player in host/ call, with a small scene, a frame loop, PlayerPrefs kept
// in a file, and an Android bridge that prints its calls (there is no Android runtime).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>Copies a GameObject with its components and children into the loaded scene.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = ((GameObject)original).Clone(null);
            copy.transform.localPosition = position;
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name => gameObject.name;
        public T GetComponentInChildren<T>() where T : Component => gameObject.GetComponentInChildren<T>();
        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    public sealed class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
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
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Player.Scene.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() where T : Component =>
            GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        /// <summary>Calls the named method, of any visibility, on each behaviour of this object that has it.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                MethodInfo method = Player.Method(behaviour.GetType(), methodName);
                method?.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { value });
            }
        }

        public static GameObject Find(string name) => Player.Scene.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Player.Scene.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();

        internal GameObject Clone(Transform parent)
        {
            GameObject copy = new GameObject(name) { tag = tag, active = active };
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            copy.transform.parent = parent;
            foreach (Component component in components.Skip(1))
            {
                Component copied = component.Copy();
                copied.gameObject = copy;
                copy.components.Add(copied);
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Clone(copy.transform);
            }
            return copy;
        }
    }

    /// <summary>The player's part: the loaded scene's objects and the frame loop.</summary>
    public static class Player
    {
        public static readonly List<GameObject> Scene = new List<GameObject>();

        /// <summary>Builds the named scene; registered by the start.</summary>
        public static Action<string> Loader;
        internal static string pendingLevel;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                methods[(type, name)] = method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            return method;
        }

        /// <summary>Runs one frame of the given step in seconds.</summary>
        public static void Frame(float step)
        {
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                Scene.Clear();
                Loader(level);
            }
            Time.deltaTime = step * Time.timeScale;
            List<MonoBehaviour> behaviours = Scene.Where(o => o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                Method(behaviour.GetType(), "Start")?.Invoke(behaviour, null);
            }
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.gameObject.activeInHierarchy))
            {
                Method(behaviour.GetType(), "Update")?.Invoke(behaviour, null);
            }
            Time.time += Time.deltaTime;
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color black => new Color(0, 0, 0, 1);
        public static Color white => new Color(1, 1, 1, 1);
        public static Color gray => new Color(0.5f, 0.5f, 0.5f, 1);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>An int from min to max, max excluded.</summary>
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Time
    {
        /// <summary>Scaled seconds since the program started.</summary>
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>The named scene replaces the loaded one at the next frame.</summary>
        public static void LoadLevel(string name) => Player.pendingLevel = name;

        /// <summary>There is no phone to open the address on, so it is printed.</summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    public static class Screen
    {
        public static int width => 720;
        public static int height => 1280;
    }

    /// <summary>Floats by key, kept in a file in the working folder and read back on first use there.</summary>
    public static class PlayerPrefs
    {
        const string FileName = "playerprefs.txt";
        static Dictionary<string, float> prefs;
        static string loadedFrom;

        static Dictionary<string, float> Prefs()
        {
            string path = Path.GetFullPath(FileName);
            if (path != loadedFrom)
            {
                loadedFrom = path;
                prefs = File.Exists(path)
                    ? File.ReadAllLines(path).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => float.Parse(p[1], CultureInfo.InvariantCulture))
                    : new Dictionary<string, float>();
            }
            return prefs;
        }

        public static float GetFloat(string key, float defaultValue) => Prefs().TryGetValue(key, out float value) ? value : defaultValue;
        public static void SetFloat(string key, float value) => Prefs()[key] = value;

        public static void Save() =>
            File.WriteAllLines(FileName, Prefs().Select(p => p.Key + "\t" + p.Value.ToString("R", CultureInfo.InvariantCulture)));
    }

    /// <summary>Android bridge: there is no Android runtime, so each call prints its class, method and arguments.</summary>
    public class AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args) => Show(methodName, args);
        public void CallStatic(string methodName, params object[] args) => Show(methodName, args);

        /// <summary>Prints the field; currentActivity gives an object that stands for the activity.</summary>
        public T GetStatic<T>(string fieldName)
        {
            Console.WriteLine(className + "." + fieldName);
            return (T)(object)new AndroidJavaObject(fieldName);
        }

        void Show(string methodName, object[] args) => Console.WriteLine($"{className}.{methodName}({string.Join(", ", args)})");
        public override string ToString() => className;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

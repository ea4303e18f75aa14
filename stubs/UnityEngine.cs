// Stand-in for the Unity engine (UnityEngine, UnityEngine.Events, UnityEngine.UI): not the engine,
// only the members that the game's scripts call, so that they run in a console host. The host
// builds the scene with GameObjects and runs its frames with Engine.RunFrame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();

        /// <summary>Copies the component onto a new GameObject under parent.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Component
        {
            GameObject copyObject = new GameObject(original.gameObject.name + "(Clone)");
            copyObject.transform.SetParent(parent);
            // Only this one component is copied, shallowly, onto an object holding just a new
            // Transform, and no Awake runs; Unity clones the whole GameObject with its other
            // components and children and wakes the copy's behaviours.
            T copy = (T)original.MemberwiseClone();
            copy.gameObject = copyObject;
            copyObject.components.Add(copy);
            return copy;
        }

        /// <summary>Destroys obj once t seconds of frames have run.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            pendingDestroys.Add(new KeyValuePair<Object, float>(obj, t));
        }

        // No scene is ever unloaded here, so every object already survives.
        public static void DontDestroyOnLoad(Object target)
        {
        }

        internal static void RunDestroys(float deltaTime)
        {
            for (int i = 0; i < pendingDestroys.Count; i++)
            {
                Object obj = pendingDestroys[i].Key;
                float t = pendingDestroys[i].Value - deltaTime;
                if (t > 0f)
                {
                    pendingDestroys[i] = new KeyValuePair<Object, float>(obj, t);
                    continue;
                }
                // A destroyed object only leaves the scene here: no OnDisable or OnDestroy is
                // called, and it does not compare equal to null as destroyed Unity objects do.
                pendingDestroys.RemoveAt(i--);
                if (obj is GameObject gameObject)
                {
                    gameObject.transform.SetParent(null);
                    GameObject.roots.Remove(gameObject);
                }
                else if (obj is Component component)
                {
                    component.gameObject.components.Remove(component);
                }
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        internal Transform parent;
        readonly List<Transform> children = new List<Transform>();

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent)
        {
            if (parent != null)
            {
                parent.children.Remove(this);
            }
            GameObject.roots.Remove(gameObject);
            parent = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
            else
            {
                GameObject.roots.Add(gameObject);
            }
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        // The engine calls the lifecycle methods by name, whatever their access.
        internal void Call(string method)
        {
            MethodInfo info = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info != null && info.GetParameters().Length == 0)
            {
                info.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            roots.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                // Awake runs here even on an inactive object, and OnEnable checks only activeSelf,
                // not the parents; Unity defers both until the object is active in the hierarchy.
                behaviour.Call("Awake");
                if (activeSelf)
                {
                    behaviour.Call("OnEnable");
                }
            }
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            if (value == activeSelf)
            {
                return;
            }
            activeSelf = value;
            // Only this object's own behaviours are told; Unity also enables or disables those on
            // its active children.
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                behaviour.Call(value ? "OnEnable" : "OnDisable");
            }
        }

        internal void Collect(List<MonoBehaviour> behaviours)
        {
            if (!activeSelf)
            {
                return;
            }
            behaviours.AddRange(components.OfType<MonoBehaviour>());
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.Collect(behaviours);
            }
        }
    }

    /// <summary>The host's entry: one frame of the scene.</summary>
    public static class Engine
    {
        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject root in GameObject.roots.ToList())
            {
                root.Collect(behaviours);
            }
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                behaviour.Call("Update");
            }
            Object.RunDestroys(deltaTime);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed, settable size here; Unity's reports the real screen and is read-only.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public static class Debug
    {
        // Set by the host, as the build settings set it in Unity.
        public static bool isDebugBuild { get; set; }

        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    public static class Resources
    {
        /// <summary>Reads a text asset from the Resources folder beside the program; the path has no extension.</summary>
        public static T Load<T>(string path) where T : Object
        {
            // Any type but TextAsset gives null here, while Unity loads other asset types too.
            string folder = Path.GetDirectoryName(Path.Combine(AppContext.BaseDirectory, "Resources", path));
            string found = Directory.Exists(folder)
                ? Directory.GetFiles(folder).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path))
                : null;
            if (found == null || typeof(T) != typeof(TextAsset))
            {
                return null;
            }
            return new TextAsset(File.ReadAllText(found)) { name = Path.GetFileName(path) } as T;
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>From min up to but not with max; min when max is not above it.</summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : random.Next(min, max);
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }

    public class HideInInspector : Attribute
    {
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // isPlaying never returns to false when the clip would end, unlike Unity, and no sound
            // plays.
            isPlaying = true;
            Debug.Log("AudioSource plays " + (clip == null ? "no clip" : clip.name));
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory for this run; Unity saves them to disk across runs.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out object value) && value is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out object value) && value is string s ? s : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            values.Clear();
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            listeners.Remove(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToList())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>A tap, as the event system hands it on: it reaches onClick only while the button is interactable.</summary>
        public void OnPointerClick()
        {
            // Only activeSelf is checked here, not whether the parents are active, which Unity
            // also requires.
            if (gameObject.activeSelf && interactable)
            {
                onClick.Invoke();
            }
        }
    }

    public class Text : MonoBehaviour
    {
        public string text;
    }
}

// Stand-in for the game engine's core (UnityEngine): objects, components, transforms, time, input,
// camera, screen, files and scenes. It is not the engine: it does the plain work that the game's
// scripts rely on; host.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original) => host.wake(host.clone(original));
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            GameObject copy = host.clone(original);
            copy.transform.attach(parent);
            return host.wake(copy);
        }
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = host.clone(original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return host.wake(copy);
        }
        // Takes effect at the end of the frame.
        public static void Destroy(GameObject obj) => host.destroyed.Add(obj);
        public static void DontDestroyOnLoad(GameObject target) => target.kept = true;
        public static T FindFirstObjectByType<T>() where T : Object => FindObjectsByType<T>(FindObjectsSortMode.None).FirstOrDefault();
        public static T FindAnyObjectByType<T>() where T : Object => FindFirstObjectByType<T>();
        public static T[] FindObjectsByType<T>(FindObjectsSortMode mode) where T : Object =>
            host.objects.SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public enum FindObjectsSortMode { None }

    public class GameObject : Object
    {
        /// <summary>
        /// Any string is accepted as a tag here, unlike Unity, which throws when the tag is not
        /// defined.
        /// </summary>
        public string tag = "Untagged";
        public int layer;
        internal bool active = true, kept, live;
        internal readonly List<Component> components = new();
        public Transform transform { get; private set; }

        // Made while the host builds a scene, it belongs to that scene; otherwise it is a prefab.
        public GameObject(string name = "")
        {
            this.name = name;
            AddComponent<Transform>();
            if (host.building) host.add(this);
        }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value)
        {
            active = value;
            // Deactivating calls nothing here, unlike Unity, which runs OnDisable on the object's
            // enabled scripts.
            if (value && live && !host.building) host.wake(this);
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        // A RectTransform takes the place of the Transform, as in the engine.
        public T AddComponent<T>() where T : Component, new() => (T)add_component(new T());
        internal Component add_component(Component component)
        {
            component.gameObject = this;
            if (component is Transform t)
            {
                if (transform != null) components.Remove(transform);
                components.Insert(0, transform = t);
            }
            else components.Add(component);
            return component;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag) => host.objects.Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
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
        [NonSerialized] internal bool awoken, started;
    }

    public class Transform : Component, IEnumerable
    {
        internal Vector3 local_position;
        internal Quaternion local_rotation = Quaternion.identity;
        [NonSerialized] Transform parent_;
        internal readonly List<Transform> children = new();

        public Transform parent
        {
            get => parent_;
            set { Vector3 p = position; Quaternion r = rotation; attach(value); position = p; rotation = r; }
        }
        // Moves under another parent, keeping the local position.
        internal void attach(Transform new_parent)
        {
            parent_?.children.Remove(this);
            parent_ = new_parent;
            parent_?.children.Add(this);
        }
        public Vector3 position
        {
            get => parent_ == null ? local_position : parent_.position + parent_.rotation * local_position;
            set => local_position = parent_ == null ? value : Quaternion.Inverse(parent_.rotation) * (value - parent_.position);
        }
        public Quaternion rotation
        {
            get => parent_ == null ? local_rotation : parent_.rotation * local_rotation;
            set => local_rotation = parent_ == null ? value : Quaternion.Inverse(parent_.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 right => rotation * Vector3.right;
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    // Positions on a canvas are screen pixels here, relative to the parent.
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get => local_position; set => local_position = value; }
        public Vector2 sizeDelta;
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
        public bool flipX, flipY;
        [NonSerialized] internal bool visible;
    }

    public class Animator : Component
    {
        readonly Dictionary<string, bool> bools = new();
        public void SetBool(string name, bool value) => bools[name] = value;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        float half_width => orthographicSize * Screen.width / Screen.height;
        public static Camera main => Object.FindObjectsByType<Camera>(FindObjectsSortMode.None).FirstOrDefault(c => c.tag == "MainCamera" && c.enabled);
        public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + new Vector3(
            (p.x / Screen.width * 2 - 1) * half_width, (p.y / Screen.height * 2 - 1) * orthographicSize, p.z);
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 d = p - transform.position;
            return new(d.x / half_width / 2 + 0.5f, d.y / orthographicSize / 2 + 0.5f, d.z);
        }
    }

    public struct RefreshRate { public uint numerator, denominator; }
    public struct Resolution { public int width, height; public RefreshRate refreshRateRatio; }

    // The display; the host says which resolutions it offers. As in the engine, a change made during
    // a frame takes effect at its end, the last one asked for winning; until then the old values read.
    public static class Screen
    {
        /// <summary>
        /// width and height are writable fields here, unlike Unity, where they are read-only.
        /// </summary>
        public static int width = 1920, height = 1080;
        static bool full = true;
        static (int, int, bool)? wanted;
        public static bool fullScreen { get => full; set => SetResolution(wanted?.Item1 ?? width, wanted?.Item2 ?? height, value); }
        public static Resolution[] resolutions = new Resolution[0];
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            wanted = (width, height, fullscreen);
            if (!host.in_frame) apply();
        }
        internal static void apply()
        {
            if (wanted is (int, int, bool) change) (width, height, full) = change;
            wanted = null;
        }
    }

    public static class Application
    {
        static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Program");
        // A folder of this machine; the host may point it elsewhere.
        public static string persistentDataPath { get { Directory.CreateDirectory(path); return path; } set => path = value; }
        public static int targetFrameRate;
        // Tells the host to stop.
        public static void Quit() => host.quit = true;
    }

    public static class QualitySettings { public static int vSyncCount; }
    public static class Cursor { public static bool visible = true; }
    public static class Debug { public static void Log(object message) => System.Diagnostics.Trace.WriteLine(message); }

    public static class Time
    {
        public static float deltaTime, unscaledDeltaTime, timeScale = 1;
    }

    public enum KeyCode { Escape }

    // Keeps what the host pressed: held buttons and keys, those pressed in this frame, the axes and the mouse.
    public static class Input
    {
        internal static readonly HashSet<string> held = new(), down = new(), tapped = new();
        internal static readonly Dictionary<string, float> axes = new();
        public static Vector3 mousePosition;
        public static float GetAxis(string name) => axes.TryGetValue(name, out float value) ? value : 0;
        public static bool GetButton(string name) => held.Contains(name);
        public static bool GetButtonDown(string name) => down.Contains(name);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key.ToString());
    }

    public static class Random
    {
        static System.Random random = new();
        public static void InitState(int seed) => random = new(seed);
        // The maximum is excluded.
        public static int Range(int min, int max) => random.Next(min, max);
        /// <summary>
        /// The maximum is never returned here, unlike Unity's float Range, which includes it.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new() { value = value };
    }

    // Public fields through System.Text.Json, enums as numbers; a type without a parameterless
    // constructor is made without one.
    public static class JsonUtility
    {
        /// <summary>
        /// Private fields marked SerializeField are left out here, unlike Unity's JsonUtility,
        /// which writes them. Public properties are written here, while Unity's JsonUtility leaves
        /// them out.
        /// </summary>
        static readonly JsonSerializerOptions options = new()
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver
            {
                Modifiers = { info => { if (info.Kind == JsonTypeInfoKind.Object && info.CreateObject == null) info.CreateObject = () => RuntimeHelpers.GetUninitializedObject(info.Type); } }
            }
        };
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json)
        {
            try { return JsonSerializer.Deserialize<T>(json, options); }
            catch (JsonException e) { throw new ArgumentException(e.Message, e); }
        }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => host.resources.TryGetValue(path, out Object obj) ? obj as T : null;
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    /// <summary>
    /// Nothing here reads this attribute, so adding a component does not add the components it
    /// requires, unlike Unity, which adds them.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // At the end of the frame, or at once outside a frame.
        public static void LoadScene(int sceneBuildIndex)
        {
            if (host.in_frame) host.next_scene = sceneBuildIndex;
            else host.load(sceneBuildIndex);
        }
    }
}

// Stand-in for the Unity engine's scene objects, math types, PlayerPrefs and UnityEvent: only the
// members the plug-in, the example and the tests call. Unity itself can't run here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum FindObjectsSortMode { None }

    public class Object
    {
        public virtual string name { get; set; }

        public static T[] FindObjectsByType<T>(FindObjectsSortMode sortMode) where T : Object =>
            GameObject.live.SelectMany(go => go.components).OfType<T>().ToArray();

        public static T FindAnyObjectByType<T>() where T : Object => FindObjectsByType<T>(FindObjectsSortMode.None).FirstOrDefault();

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            // Copied components get no Awake call here, unlike Unity, which runs Awake on the
            // components of an instantiated object.
            GameObject copy = original.Copy();
            copy.name += "(Clone)";
            copy.transform.SetParent(parent, false);
            return copy;
        }

        /// <summary>
        /// Immediate here, unlike Unity's end of frame; a GameObject goes with its children.
        /// </summary>
        public static void Destroy(Object obj)
        {
            var go = obj as GameObject;
            Component[] parts = go != null ? go.components.ToArray() : new[] { (Component)obj };
            if (go != null)
            {
                foreach (Transform child in go.transform.children.ToArray()) Destroy(child.gameObject);
                go.transform.SetParent(null, false);
                GameObject.live.Remove(go);
            }
            else parts[0].gameObject.components.Remove(parts[0]);
            foreach (Component part in parts) part.Call("OnDestroy");
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> live = new List<GameObject>();
        internal List<Component> components = new List<Component>();

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            live.Add(this);
            Add(types.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            foreach (Type type in types.Where(t => !typeof(Transform).IsAssignableFrom(t))) Add(type);
        }

        public Transform transform => (Transform)components[0];

        public T AddComponent<T>() where T : Component => (T)Add(typeof(T));

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        /// <summary>
        /// includeInactive is ignored, since nothing here has an active state; Unity skips inactive
        /// children when it is false.
        /// </summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive) => components.OfType<T>()
            .Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>(includeInactive))).ToArray();

        private Component Add(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            component.Call("Awake");
            return component;
        }

        internal GameObject Copy()
        {
            var go = (GameObject)MemberwiseClone();
            live.Add(go);
            go.components = components.Select(c => c.CopyTo(go)).ToList();
            foreach (Transform child in transform.children) child.gameObject.Copy().transform.SetParent(go.transform, false);
            return go;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);

        internal void Call(string message) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);

        /// <summary>
        /// Field by field, as Instantiate copies a component; events are shared with the original.
        /// </summary>
        internal virtual Component CopyTo(GameObject go)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = go;
            return copy;
        }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localScale = new Vector3(1, 1, 1);

        /// <summary>
        /// worldPositionStays is ignored and only the parent link changes, unlike Unity, which
        /// adjusts the local position, rotation and scale when it is true.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        /// <summary>
        /// Matches only a direct child's name, unlike Unity's Find, which also follows a
        /// slash-separated path.
        /// </summary>
        public Transform Find(string childName) => children.FirstOrDefault(c => c.name == childName);
        /// <summary>
        /// A root transform throws here, unlike Unity, which gives its index among the scene's root
        /// objects.
        /// </summary>
        public int GetSiblingIndex() => parent.children.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            parent.children.Remove(this);
            parent.children.Insert(index, this);
        }

        public bool IsChildOf(Transform other) => this == other || (parent != null && parent.IsChildOf(other));

        internal override Component CopyTo(GameObject go)
        {
            var copy = (Transform)base.CopyTo(go);
            copy.parent = null;
            copy.children = new List<Transform>();
            return copy;
        }
    }

    /// <summary>
    /// No layout engine: rect is just the size given in sizeDelta.
    /// </summary>
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition, anchorMin, anchorMax, pivot, sizeDelta;
        public Rect rect => new Rect { height = sizeDelta.y };
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour { }

    public record struct Vector2(float x, float y)
    {
        public static Vector2 zero => new Vector2(0, 0);
    }

    public record struct Vector3(float x, float y, float z);

    public struct Rect
    {
        public float height;
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color white => new Color(1, 1, 1, 1);
    }

    public static class Mathf
    {
        /// <summary>
        /// Math.Clamp throws when min exceeds max, unlike Unity's Mathf.Clamp, which returns a
        /// value instead.
        /// </summary>
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    }

    public static class Debug
    {
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
    }

    /// <summary>
    /// Nothing is drawn here, so there is nothing to update.
    /// </summary>
    public class Canvas
    {
        public static void ForceUpdateCanvases() { }
    }

    /// <summary>
    /// Values live in PlayerPrefs.txt in the working folder: read at first use, written by Save.
    /// </summary>
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.txt";
        private static Dictionary<string, float> _values;

        private static Dictionary<string, float> Values => _values ??= File.Exists(FileName)
            ? File.ReadAllLines(FileName).Select(l => l.Split('='))
                .ToDictionary(p => p[0], p => float.Parse(p[1], CultureInfo.InvariantCulture))
            : new Dictionary<string, float>();

        public static float GetFloat(string key, float defaultValue) => Values.TryGetValue(key, out float v) ? v : defaultValue;
        public static void SetFloat(string key, float value) => Values[key] = value;

        public static void Save() =>
            File.WriteAllLines(FileName, Values.Select(p => p.Key + "=" + p.Value.ToString(CultureInfo.InvariantCulture)));
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent<T>
    {
        private readonly List<Action<T>> _listeners = new List<Action<T>>();

        public void AddListener(Action<T> listener) => _listeners.Add(listener);

        public void Invoke(T value)
        {
            foreach (Action<T> listener in _listeners.ToArray()) listener(value);
        }
    }
}

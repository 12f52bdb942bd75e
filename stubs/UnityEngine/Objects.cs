// Stand-in for the Unity engine (UnityEngine): game objects, components and behaviours, kept as plain
// state. Engine.cs holds the frame loop that a host program drives. No rendering, no physics engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Instantiate clones a hierarchy with GameObject.Copy, which makes blank components and maps
    /// each original to its copy; CopyFields then fills them using that map.
    /// </summary>
    public class Object
    {
        public string name;

        /// <summary>
        /// The rotation argument is ignored here, unlike Unity, which applies it to the copy.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var source = original as GameObject ?? ((Component)(object)original).gameObject;
            var map = new Dictionary<object, object>();
            var copy = source.Copy(null, map);
            foreach (var pair in map)
                if (pair.Key is Component from)
                    CopyFields(from, (Component)pair.Value, map);
            copy.transform.position = position;
            Engine.Wake(copy);
            return (T)map[original];
        }

        // Unity copies serialized fields; references inside the copied hierarchy point at the copy.
        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (var type = from.GetType(); type != typeof(Component); type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Public fields marked NonSerialized are copied here, unlike Unity; non-Object
                    // references such as lists or plain class instances end up shared between
                    // original and copy, where Unity gives the copy its own.
                    if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null) continue;
                    var value = field.GetValue(from);
                    if (value is Array array)
                    {
                        var clone = (Array)array.Clone();
                        for (int i = 0; i < clone.Length; i++)
                            if (clone.GetValue(i) is Object o && map.TryGetValue(o, out var mapped)) clone.SetValue(mapped, i);
                        value = clone;
                    }
                    else if (value is Object o && map.TryGetValue(o, out var mapped)) value = mapped;
                    field.SetValue(to, value);
                }
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            // Destroying a component here removes its whole GameObject, unlike Unity, which
            // removes only that component.
            Engine.destroys.Add((obj as GameObject ?? ((Component)obj).gameObject, Time.time + t));
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; private set; }
        public GameObject gameObject => this;
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene = true;

        public GameObject(string name = "New Game Object", params Type[] types)
        {
            this.name = name;
            transform = Attach(Array.IndexOf(types, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform());
            Engine.objects.Add(this);
            foreach (var type in types)
                if (type != typeof(RectTransform)) AddComponent(type);
        }

        public bool activeInHierarchy => inScene && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public static GameObject Find(string name) => Engine.objects.Find(o => o.name == name && o.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!was && activeInHierarchy) Engine.Wake(this);
            else if (was && !activeInHierarchy) Engine.StopCoroutines();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = Attach((Component)Activator.CreateInstance(type, true));
            if (component is MonoBehaviour behaviour) Engine.behaviours.Add(behaviour);
            if (!Engine.loading && activeInHierarchy) Engine.Wake(this);
            return component;
        }

        T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T t) return t;
            return default;
        }

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            // Each object is tested on its own activeSelf, so an active object under an inactive
            // one is still searched, unlike Unity, which by default skips objects not active in
            // the hierarchy.
            foreach (var o in Tree())
                if (o.activeSelf)
                    foreach (var c in o.components)
                        if (c is T t) found.Add(t);
            return found.ToArray();
        }

        public void SendMessage(string methodName, params object[] args)
        {
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour b) Engine.Call(b, methodName, args);
        }

        // this object and all below it, parents first
        internal List<GameObject> Tree()
        {
            var list = new List<GameObject> { this };
            for (int i = 0; i < list.Count; i++)
                foreach (var child in list[i].transform.children) list.Add(child.gameObject);
            return list;
        }

        internal GameObject Copy(Transform parent, Dictionary<object, object> map)
        {
            var copy = new GameObject(parent == null ? name + "(Clone)" : name) { tag = tag, activeSelf = activeSelf };
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.SetParent(parent);
            foreach (var c in components)
                if (c != transform) map[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (var c in copy.components)
                if (c is MonoBehaviour behaviour) Engine.behaviours.Add(behaviour);
            foreach (var child in transform.children.ToArray()) child.gameObject.Copy(copy.transform, map);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Transform : Component
    {
        /// <summary>
        /// Position is kept per object, so moving a parent does not move its children, unlike
        /// Unity.
        /// </summary>
        public Vector3 position;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        public Vector3 eulerAngles;
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }

        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void Rotate(float x, float y, float z)
        {
            eulerAngles = new Vector3((eulerAngles.x + x) % 360f, (eulerAngles.y + y) % 360f, (eulerAngles.z + z) % 360f);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);

        public Coroutine StartCoroutine(string methodName) => Engine.Run(this, (IEnumerator)Engine.Call(this, methodName));

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;
        internal int resumeFrame;
        internal bool endOfFrame, dead;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}

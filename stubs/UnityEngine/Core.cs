// Stand-in for the Unity engine, not the engine: the objects, components and frame loop this game uses.
// EngineLoop.RunFrame runs one frame; objects made from a blank placeholder prefab make a missing child or
// component when the code asks for it, as the real prefab would hold it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        private static bool Alive(Object _obj) => !ReferenceEquals(_obj, null) && !_obj.destroyed;

        // As in Unity, a destroyed object equals null.
        public static bool operator ==(Object _a, Object _b) => Alive(_a) || Alive(_b) ? ReferenceEquals(_a, _b) : true;
        public static bool operator !=(Object _a, Object _b) => !(_a == _b);
        public static implicit operator bool(Object _obj) => Alive(_obj);
        public override bool Equals(object _obj) => base.Equals(_obj);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object _obj)
        {
            if (_obj is GameObject gameObject)
                gameObject.DestroyTree();
            else if (_obj is Component component && !(component is Transform))
            {
                component.gameObject.components.Remove(component);
                component.Kill();
            }
        }

        // One scene only: nothing is unloaded, so every object already lives on.
        public static void DontDestroyOnLoad(Object _obj) { }

        // Copies the object with its children; components come back as the code asks for them.
        public static GameObject Instantiate(GameObject _original, Transform _parent)
        {
            GameObject copy = new GameObject(_original.name) { placeholder = _original.placeholder, activeSelf = _original.activeSelf };
            copy.transform.SetParent(_parent);
            copy.transform.localPosition = _original.transform.localPosition;
            copy.transform.localScale = _original.transform.localScale;
            foreach (Transform child in _original.transform.children.ToList())
                Instantiate(child.gameObject, copy.transform);
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool placeholder;

        public GameObject() : this("New Game Object") { }

        public GameObject(string _name)
        {
            name = _name;
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
            roots.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool _value) => activeSelf = _value;

        public static GameObject Find(string _name) => roots.FirstOrDefault(_root => _root.name == _name && _root.activeSelf);

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour)
                EngineLoop.Add(behaviour);
            return component;
        }

        public T GetComponent<T>() where T : Component, new()
        {
            T component = components.OfType<T>().FirstOrDefault();
            return component == null && placeholder ? AddComponent<T>() : component;
        }

        public bool TryGetComponent<T>(out T _component) where T : Component
        {
            _component = components.OfType<T>().FirstOrDefault();
            return _component != null;
        }

        // Calls the named method of each script on this object, as UnitySendMessage does.
        public void SendMessage(string _methodName, object _value)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
                behaviour.GetType().GetMethod(_methodName, EngineLoop.Flags)?.Invoke(behaviour, new[] { _value });
        }

        internal void DestroyTree()
        {
            if (destroyed)
                return;
            destroyed = true;
            foreach (Transform child in transform.children.ToList())
                child.gameObject.DestroyTree();
            foreach (Component component in components)
                component.Kill();
            if (transform.parent == null)
                roots.Remove(this);
            else
                transform.parent.children.Remove(transform);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() where T : Component, new() => gameObject.GetComponent<T>();
        public bool TryGetComponent<T>(out T _component) where T : Component => gameObject.TryGetComponent(out _component);

        internal void Kill()
        {
            destroyed = true;
            if (this is MonoBehaviour behaviour)
                EngineLoop.Remove(behaviour);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    // Awake when added, Start before its first frame, Update every frame while enabled and active, OnDestroy when destroyed.
    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public int childCount => children.Count;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public void SetParent(Transform _parent)
        {
            if (parent == null)
                GameObject.roots.Remove(gameObject);
            else
                parent.children.Remove(this);
            parent = _parent;
            if (parent == null)
                GameObject.roots.Add(gameObject);
            else
                parent.children.Add(this);
        }

        public Transform Find(string _path)
        {
            Transform found = this;
            foreach (string part in _path.Split('/'))
            {
                Transform next = found.children.FirstOrDefault(_child => _child.name == part);
                if (next == null && gameObject.placeholder)
                    next = found.MakeChild(part);
                if (next == null)
                    return null;
                found = next;
            }
            return found;
        }

        public Transform GetChild(int _index)
        {
            while (_index >= childCount && gameObject.placeholder)
                MakeChild("Child" + childCount);
            return children[_index];
        }

        private Transform MakeChild(string _name)
        {
            GameObject child = new GameObject(_name) { placeholder = true };
            child.transform.SetParent(this);
            return child.transform;
        }
    }

    public class RectTransform : Transform { }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    // The host's side of the engine: it runs frames; Clear unloads every object, as loading an empty scene does.
    public static class EngineLoop
    {
        internal const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();

        internal static void Add(MonoBehaviour _behaviour)
        {
            behaviours.Add(_behaviour);
            Call(_behaviour, "Awake");
        }

        internal static void Remove(MonoBehaviour _behaviour)
        {
            behaviours.Remove(_behaviour);
            Call(_behaviour, "OnDestroy");
        }

        private static void Call(MonoBehaviour _behaviour, string _method) => _behaviour.GetType().GetMethod(_method, Flags, Type.EmptyTypes)?.Invoke(_behaviour, null);

        private static bool Running(MonoBehaviour _behaviour) => !_behaviour.destroyed && _behaviour.enabled && _behaviour.gameObject.activeInHierarchy;

        public static void RunFrame(float _deltaTime)
        {
            Time.deltaTime = _deltaTime;
            Time.time += _deltaTime;
            List<MonoBehaviour> frame = behaviours.Where(Running).ToList();
            foreach (MonoBehaviour behaviour in frame.Where(_behaviour => !_behaviour.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in frame.Where(Running))
                Call(behaviour, "Update");
        }

        public static void Clear()
        {
            foreach (GameObject root in GameObject.roots.ToList())
                Object.Destroy(root);
        }
    }
}

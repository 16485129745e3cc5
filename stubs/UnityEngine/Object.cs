// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, RectTransform): only the members the game's scripts call. The lifecycle,
// frame loop and copying live in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Objects here are plain C# objects. A destroyed object compares equal to null. A GameObject
    /// keeps its components in a list whose first entry is its transform. Activating, enabling,
    /// adding and destroying are handed to Engine, which sends the lifecycle messages.
    /// </summary>
    public class Object
    {
        private string _name = string.Empty;

        internal bool IsDestroyed;

        public virtual string name
        {
            get => _name;
            set => _name = value;
        }

        public static bool operator ==(Object a, Object b)
        {
            var aNull = ReferenceEquals(a, null) || a.IsDestroyed;
            var bNull = ReferenceEquals(b, null) || b.IsDestroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => o != null;

        /// <summary>
        /// Returns the bare name, whereas Unity's ToString also adds the type name in parentheses.
        /// </summary>
        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => (T) Engine.Clone(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object =>
            (T) Engine.Clone(original, parent);

        public static void Destroy(Object obj) => Engine.Destroy(obj);

        public static void DontDestroyOnLoad(Object target) => SceneManager.MoveToDontDestroyOnLoad(target);

        /// <summary>Active objects of the loaded scenes only.</summary>
        public static T FindObjectOfType<T>() where T : Object =>
            Engine.AllComponents(false).OfType<T>().FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        internal bool ActiveSelf = true;
        internal SceneData Scene;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            Components.Add(new RectTransform {gameObject = this});
            Engine.Created(this);
        }

        public Transform transform => (Transform) Components[0];

        public string tag { get; set; } = "Untagged";

        public bool activeSelf => ActiveSelf;

        public bool activeInHierarchy => ActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public Scene scene => new Scene(transform.root.gameObject.Scene);

        public bool CompareTag(string value) => tag == value;

        public void SetActive(bool value) => Engine.SetActive(this, value);

        public T AddComponent<T>() where T : Component => (T) AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(require.Type) == null) AddComponent(require.Type);
            }

            var component = (Component) Activator.CreateInstance(type, true);
            component.gameObject = this;
            Components.Add(component);
            Engine.Added(component);
            return component;
        }

        public Component GetComponent(Type type) => Components.FirstOrDefault(type.IsInstanceOfType);

        public T GetComponent<T>() => Components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        /// <summary>The object itself always; its children only while they are active in the hierarchy below it.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>(Components.OfType<T>());
            foreach (Transform child in transform)
            {
                if (includeInactive || child.gameObject.activeSelf)
                    found.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
            }

            return found.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var component = t.gameObject.GetComponent<T>();
                if (component != null) return component;
            }

            return default;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public string tag => gameObject.tag;

        public bool CompareTag(string value) => gameObject.CompareTag(value);

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public Component GetComponent(Type type) => gameObject.GetComponent(type);

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            gameObject.GetComponentsInChildren<T>(includeInactive);

        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

        /// <summary>Calls the named method on every behaviour of this object that has it.</summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var component in gameObject.Components.ToList())
            {
                // Only methods with exactly one parameter are found, and nothing is logged when no
                // component has the method. Unity's SendMessage also calls a matching method that
                // takes no parameters, and by default it logs an error when there is no receiver.
                var method = Engine.FindMethod(component.GetType(), methodName, 1);
                if (method != null) Engine.Call(component, method, value);
            }
        }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        internal bool Awoken;
        internal bool Started;
        internal bool Enabled;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                Engine.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled => _enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public void StopAllCoroutines() => Engine.StopCoroutines(this);

        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time);

        public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);
    }

    public class Transform : Component, IEnumerable
    {
        private Transform _parent;
        internal readonly List<Transform> Children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Transform parent
        {
            get => _parent;
            set => SetParent(value);
        }

        public Transform root => _parent == null ? this : _parent.root;

        public Vector3 position
        {
            // Only the parents' positions are added up here, ignoring their rotation and scale,
            // whereas Unity applies both.
            get => _parent == null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent == null ? value : value - _parent.position;
        }

        /// <summary>
        /// This is just the local rotation, whereas in Unity eulerAngles is the rotation in world
        /// space.
        /// </summary>
        public Vector3 eulerAngles
        {
            get => localEulerAngles;
            set => localEulerAngles = value;
        }

        public int childCount => Children.Count;

        public void SetParent(Transform newParent)
        {
            _parent?.Children.Remove(this);
            // The local position is kept as it is, whereas Unity's SetParent by default changes it
            // so the world position stays the same.
            _parent = newParent;
            newParent?.Children.Add(this);
            if (newParent != null) SceneManager.RemoveRoot(gameObject);
        }

        public Transform GetChild(int index) => Children[index];

        /// <summary>A child by name, or by a path of names separated by '/'.</summary>
        public Transform Find(string path)
        {
            var current = this;
            foreach (var part in path.Split('/'))
            {
                current = current.Children.FirstOrDefault(c => c.name == part);
                if (current == null) return null;
            }

            return current;
        }

        public void SetAsFirstSibling()
        {
            if (_parent == null) return;
            _parent.Children.Remove(this);
            _parent.Children.Insert(0, this);
        }

        public IEnumerator GetEnumerator() => Children.ToList().GetEnumerator();
    }

    /// <summary>Every transform is a RectTransform the size of the screen.</summary>
    public class RectTransform : Transform
    {
        public Rect rect => new Rect(0, 0, Screen.width, Screen.height);
    }
}

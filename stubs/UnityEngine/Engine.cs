// Stand-in for the Unity player loop: lifecycle messages by name (Awake, OnEnable, Start, Update, OnDisable,
// OnDestroy), coroutines, Invoke, deferred Destroy and Instantiate's deep copy. Not a Unity API: the host and
// the tests drive it with Boot, Step and Reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Step runs one frame in a fixed order: time, input and scene loads first, then Start for
    /// behaviours not yet started, Update, due Invoke calls and scheduled actions, coroutines, the
    /// Stepped hook, end-of-frame coroutines, and last the destroy queue. The destroy queue is
    /// drained in rounds, so a Destroy requested from OnDestroy still runs in the same frame. A
    /// behaviour joins Live when it first wakes, and its Enabled flag makes OnEnable and OnDisable
    /// fire once per change. Exceptions from game code are caught, logged and kept in Errors
    /// instead of ending the frame. Clone builds its copy with Building set, so nothing in it wakes
    /// until its fields are copied.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;

        /// <summary>While a scene or prefab is built its objects stay out of every scene and asleep.</summary>
        internal static bool Building;

        private static readonly List<Behaviour> Live = new List<Behaviour>();
        private static readonly List<Routine> Routines = new List<Routine>();
        private static readonly List<(float Time, MonoBehaviour Target, string Method)> Invokes =
            new List<(float, MonoBehaviour, string)>();
        private static readonly List<(float Time, Action Action)> Scheduled = new List<(float, Action)>();
        private static readonly List<Object> ToDestroy = new List<Object>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> Methods =
            new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>What the stand-ins did that a player would notice (an address opened, an ad shown…).</summary>
        public static readonly List<string> Reports = new List<string>();

        /// <summary>Exceptions thrown by game code during a frame; each is also logged.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        public static event Action<string> Reported;

        /// <summary>Runs once a frame after the coroutines (DOTween's update).</summary>
        internal static event Action Stepped;

        /// <summary>Stand-ins with static state clear it here.</summary>
        internal static event Action Resetting;

        /// <summary>Starts the player: a clean engine with build scene 0 loaded.</summary>
        public static void Boot()
        {
            Reset();
            SceneManager.LoadScene(0);
        }

        public static void Reset()
        {
            foreach (var component in AllComponents(true).ToList()) component.IsDestroyed = true;
            foreach (var root in SceneManager.All.SelectMany(s => s.Roots).ToList())
            {
                foreach (var go in Subtree(root)) go.IsDestroyed = true;
            }

            SceneManager.Reset();
            Live.Clear();
            Routines.Clear();
            Invokes.Clear();
            Scheduled.Clear();
            ToDestroy.Clear();
            Reports.Clear();
            Errors.Clear();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reload();
            Resources.Reset();
            Resetting?.Invoke();
        }

        public static void Report(string what)
        {
            Reports.Add(what);
            Reported?.Invoke(what);
        }

        /// <summary>One frame: scene loads, Start, Update, invokes, coroutines, tweens, end of frame.</summary>
        public static void Step(float deltaTime = FrameTime)
        {
            Time.Advance(deltaTime);
            Input.NextFrame();
            SceneManager.Update();

            foreach (var behaviour in Live.ToList())
            {
                if (behaviour.Started || behaviour.IsDestroyed || !behaviour.isActiveAndEnabled) continue;
                behaviour.Started = true;
                Message(behaviour, "Start");
            }

            foreach (var behaviour in Live.Where(b => b.isActiveAndEnabled).ToList())
            {
                if (behaviour.Started && !behaviour.IsDestroyed && behaviour.isActiveAndEnabled) Message(behaviour, "Update");
            }

            foreach (var due in Invokes.Where(i => i.Time <= Time.time).ToList())
            {
                Invokes.Remove(due);
                if (due.Target == null) continue;
                var method = FindMethod(due.Target.GetType(), due.Method, 0);
                if (method != null) Call(due.Target, method);
            }

            foreach (var due in Scheduled.Where(s => s.Time <= Time.time).ToList())
            {
                Scheduled.Remove(due);
                Guard(due.Action);
            }

            RunRoutines(false);
            Stepped?.Invoke();
            RunRoutines(true);

            while (ToDestroy.Count > 0)
            {
                var batch = ToDestroy.ToList();
                ToDestroy.Clear();
                foreach (var obj in batch) DestroyNow(obj);
            }
        }

        /// <summary>Runs frames until the given game time has passed.</summary>
        public static void Run(float seconds)
        {
            var frames = Mathf.Max(1, (int) Math.Round(seconds / FrameTime));
            for (var i = 0; i < frames; i++) Step();
        }

        internal static void Schedule(float delay, Action action) => Scheduled.Add((Time.time + delay, action));

        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Fail(e);
            }
        }

        internal static void Fail(Exception e)
        {
            Errors.Add(e);
            Debug.LogException(e);
        }

        // ----- lifecycle -----

        internal static bool IsLive(GameObject go) => go.transform.root.gameObject.Scene != null;

        internal static void Created(GameObject go)
        {
            if (!Building) SceneManager.AddRoot(go);
        }

        internal static void Added(Component component)
        {
            if (component is Behaviour behaviour && !Building && IsLive(component.gameObject) &&
                component.gameObject.activeInHierarchy) Wake(behaviour);
        }

        private static void Wake(Behaviour behaviour)
        {
            if (behaviour.IsDestroyed) return;
            if (!behaviour.Awoken)
            {
                behaviour.Awoken = true;
                Live.Add(behaviour);
                Message(behaviour, "Awake");
            }

            if (!behaviour.enabled || behaviour.Enabled || !behaviour.gameObject.activeInHierarchy) return;
            behaviour.Enabled = true;
            Message(behaviour, "OnEnable");
        }

        private static void Sleep(Behaviour behaviour)
        {
            if (behaviour is MonoBehaviour mono) StopCoroutines(mono);
            if (!behaviour.Enabled) return;
            behaviour.Enabled = false;
            Message(behaviour, "OnDisable");
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.ActiveSelf == value) return;
            var before = go.activeInHierarchy;
            go.ActiveSelf = value;
            if (!IsLive(go) || before == go.activeInHierarchy) return;
            if (value) Activate(go);
            else Deactivate(go);
        }

        internal static void Activate(GameObject go)
        {
            foreach (var node in Subtree(go))
            {
                if (!node.activeInHierarchy) continue;
                foreach (var behaviour in node.Components.OfType<Behaviour>().ToList()) Wake(behaviour);
            }
        }

        private static void Deactivate(GameObject go)
        {
            foreach (var node in Subtree(go, true))
            {
                foreach (var behaviour in node.Components.OfType<Behaviour>().ToList()) Sleep(behaviour);
            }
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            if (!IsLive(behaviour.gameObject) || !behaviour.gameObject.activeInHierarchy) return;
            if (behaviour.enabled) Wake(behaviour);
            else if (behaviour.Enabled)
            {
                behaviour.Enabled = false;
                Message(behaviour, "OnDisable");
            }
        }

        /// <summary>The object and its descendants; with activeOnly, only those whose own flags are on.</summary>
        internal static List<GameObject> Subtree(GameObject go, bool activeOnly = false)
        {
            var list = new List<GameObject> {go};
            foreach (var child in go.transform.Children.ToList())
            {
                if (!activeOnly || child.gameObject.ActiveSelf) list.AddRange(Subtree(child.gameObject, activeOnly));
            }

            return list;
        }

        /// <summary>Components of the loaded scenes, in scene and hierarchy order.</summary>
        public static IEnumerable<Component> AllComponents(bool includeInactive)
        {
            foreach (var scene in SceneManager.All.ToList())
            foreach (var root in scene.Roots.ToList())
            foreach (var go in Subtree(root))
            {
                if (go.IsDestroyed || !includeInactive && !go.activeInHierarchy) continue;
                foreach (var component in go.Components.ToList())
                {
                    if (!component.IsDestroyed) yield return component;
                }
            }
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            var key = (type, name, parameters);
            if (Methods.TryGetValue(key, out var found)) return found;
            for (var t = type; t != null && t != typeof(object) && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public |
                                     BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            }

            return Methods[key] = found;
        }

        internal static object Call(object target, MethodInfo method, params object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Fail(e.InnerException);
                return null;
            }
        }

        private static object Message(Behaviour behaviour, string name)
        {
            var method = FindMethod(behaviour.GetType(), name, 0);
            return method == null ? null : Call(behaviour, method);
        }

        // ----- destroy -----

        internal static void Destroy(Object obj)
        {
            if (obj != null && !ToDestroy.Contains(obj)) ToDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.IsDestroyed) return;
            switch (obj)
            {
                case GameObject go:
                    if (IsLive(go) && go.activeInHierarchy) Deactivate(go);
                    foreach (var node in Subtree(go))
                    {
                        foreach (var component in node.Components.ToList()) Remove(component);
                        node.IsDestroyed = true;
                    }

                    go.transform.parent?.Children.Remove(go.transform);
                    SceneManager.RemoveRoot(go);
                    break;
                // Destroying a Transform is silently ignored here, whereas Unity logs an error
                // instead.
                case Transform _:
                    break;
                case Component component:
                    if (component is Behaviour behaviour) Sleep(behaviour);
                    Remove(component);
                    component.gameObject.Components.Remove(component);
                    break;
                default:
                    obj.IsDestroyed = true;
                    break;
            }
        }

        private static void Remove(Component component)
        {
            if (component is Behaviour behaviour)
            {
                if (behaviour is MonoBehaviour mono) StopCoroutines(mono);
                if (behaviour.Awoken) Message(behaviour, "OnDestroy");
                Live.Remove(behaviour);
            }

            component.IsDestroyed = true;
        }

        // ----- Invoke -----

        internal static void Invoke(MonoBehaviour target, string method, float delay) =>
            Invokes.Add((Time.time + delay, target, method));

        internal static void CancelInvoke(MonoBehaviour target, string method) =>
            Invokes.RemoveAll(i => i.Target == target && i.Method == method);

        // ----- coroutines -----

        private sealed class Routine
        {
            public MonoBehaviour Owner;
            public readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
            public int ResumeFrame;
            public float ResumeTime;
            public bool EndOfFrame;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator enumerator)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because {owner.name} is inactive!");
                return null;
            }

            var routine = new Routine {Owner = owner};
            routine.Stack.Push(enumerator);
            Routines.Add(routine);
            Advance(routine);
            return new Coroutine();
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            Routines.RemoveAll(r => r.Owner == (object) owner);
        }

        private static void Advance(Routine routine)
        {
            routine.ResumeFrame = int.MaxValue;
            routine.ResumeTime = float.MaxValue;
            routine.EndOfFrame = false;
            while (true)
            {
                if (routine.Stack.Count == 0)
                {
                    Routines.Remove(routine);
                    return;
                }

                bool moved;
                try
                {
                    moved = routine.Stack.Peek().MoveNext();
                }
                catch (Exception e)
                {
                    Fail(e);
                    Routines.Remove(routine);
                    return;
                }

                if (!Routines.Contains(routine)) return;
                if (!moved)
                {
                    routine.Stack.Pop();
                    continue;
                }

                switch (routine.Stack.Peek().Current)
                {
                    case IEnumerator nested:
                        routine.Stack.Push(nested);
                        continue;
                    case WaitForSeconds wait:
                        routine.ResumeTime = Time.time + wait.Seconds;
                        routine.ResumeFrame = Time.frameCount + 1;
                        return;
                    case WaitForEndOfFrame _:
                        routine.EndOfFrame = true;
                        return;
                    default:
                        routine.ResumeFrame = Time.frameCount + 1;
                        routine.ResumeTime = 0;
                        return;
                }
            }
        }

        private static void RunRoutines(bool endOfFrame)
        {
            foreach (var routine in Routines.ToList())
            {
                if (!Routines.Contains(routine)) continue;
                if (routine.Owner.IsDestroyed)
                {
                    Routines.Remove(routine);
                    continue;
                }

                var ready = endOfFrame
                    ? routine.EndOfFrame
                    : Time.frameCount >= routine.ResumeFrame && Time.time >= routine.ResumeTime;
                if (ready) Advance(routine);
            }
        }

        // ----- Instantiate -----

        /// <summary>A deep copy of a GameObject (or of a component's GameObject) with its children and the
        /// serialized fields of its components; references inside the copied tree point into the copy.</summary>
        internal static Object Clone(Object original, Transform parent)
        {
            var source = original is Component c ? c.gameObject : (GameObject) original;
            var map = new Dictionary<Object, Object>();
            GameObject copy;
            Building = true;
            try
            {
                copy = CopyTree(source, map);
            }
            finally
            {
                Building = false;
            }

            foreach (var pair in map)
            {
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map);
            }

            copy.name = source.name + "(Clone)";
            if (parent != null) copy.transform.SetParent(parent);
            else SceneManager.AddRoot(copy);
            if (IsLive(copy) && copy.activeInHierarchy) Activate(copy);
            return original is Component ? map[original] : copy;
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) {ActiveSelf = source.ActiveSelf, tag = source.tag};
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.localEulerAngles = source.transform.localEulerAngles;
            foreach (var component in source.Components.Skip(1))
            {
                var clone = (Component) Activator.CreateInstance(component.GetType(), true);
                clone.gameObject = copy;
                if (component is Behaviour behaviour) ((Behaviour) clone).enabled = behaviour.enabled;
                copy.Components.Add(clone);
                map[component] = clone;
            }

            foreach (var child in source.transform.Children)
            {
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform);
            }

            return copy;
        }

        private static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (var type = from.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance |
                                                     BindingFlags.Public | BindingFlags.NonPublic))
                {
                    // A public field marked NonSerialized is still copied here, whereas Unity's
                    // Instantiate leaves it at the value a new instance starts with.
                    if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null ||
                        field.IsInitOnly || typeof(Delegate).IsAssignableFrom(field.FieldType)) continue;
                    field.SetValue(to, Remap(field.GetValue(from), map));
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object obj:
                    return map.TryGetValue(obj, out var mapped) ? mapped : obj;
                case Events.UnityEventBase unityEvent:
                    return unityEvent.Remapped(o => (Object) Remap(o, map));
                case Array array when typeof(Object).IsAssignableFrom(array.GetType().GetElementType()):
                    var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (var i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                    return copy;
                case IList list when value.GetType().IsGenericType &&
                                     typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]):
                    var listCopy = (IList) Activator.CreateInstance(value.GetType());
                    foreach (var item in list) listCopy.Add(Remap(item, map));
                    return listCopy;
                // Other values, such as lists of numbers or instances of serializable classes, end
                // up shared by reference between the original and the copy, whereas Unity's
                // Instantiate gives the copy its own copies of them.
                default:
                    return value;
            }
        }
    }
}

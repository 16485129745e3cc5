// Stand-in for UnityEngine.UI and UnityEngine.Events: the widgets the scripts use, and events whose wiring
// (a target object and a method name, as a scene stores it) is copied with the object.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase
    {
        /// <summary>Calls wired in a scene or prefab: target, public method, fixed arguments (none: the event's own).</summary>
        protected List<(Object Target, string Method, object[] Args)> Persistent =
            new List<(Object, string, object[])>();

        public void AddPersistent(Object target, string method, params object[] args) =>
            Persistent.Add((target, method, args.Length == 0 ? null : args));

        internal UnityEventBase Remapped(Func<Object, Object> map)
        {
            // A fresh event: listeners added in code are not part of the wiring, so a copy starts without them.
            var copy = (UnityEventBase) Activator.CreateInstance(GetType());
            copy.Persistent = Persistent.Select(p => (map(p.Target), p.Method, p.Args)).ToList();
            return copy;
        }

        protected void InvokePersistent(object[] eventArgs)
        {
            foreach (var (target, method, args) in Persistent.ToList())
            {
                var callArgs = args ?? eventArgs;
                var info = Engine.FindMethod(target.GetType(), method, callArgs.Length);
                Engine.Call(target, info, callArgs);
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> _listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => _listeners.Add(call);

        public void Invoke()
        {
            InvokePersistent(new object[0]);
            foreach (var listener in _listeners.ToList()) Engine.Guard(() => listener());
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void Invoke(T0 arg) => InvokePersistent(new object[] {arg});
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Selectable
    {
        [SerializeField] private bool _isOn = true;

        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        /// <summary>A change sends onValueChanged, as a tap does.</summary>
        public bool isOn
        {
            get => _isOn;
            set
            {
                if (_isOn == value) return;
                _isOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Switch : Toggle
    {
    }

    public class InputField : Selectable
    {
        public string text = string.Empty;
    }

    public class ScrollRect : MonoBehaviour
    {
        public bool horizontal = true;
    }
}

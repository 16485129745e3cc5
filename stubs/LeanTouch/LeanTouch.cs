// Stand-in for LeanTouch (Lean.Touch): the finger events the scripts subscribe to, raised by the host.
using System;
using UnityEngine;

namespace Lean.Touch
{
    public class LeanFinger
    {
        public Vector2 SwipeScreenDelta;
    }

    public static class LeanTouch
    {
        public static event Action<LeanFinger> OnFingerSwipe;

        public static event Action<LeanFinger> OnFingerUp;

        static LeanTouch()
        {
            Engine.Resetting += () =>
            {
                OnFingerSwipe = null;
                OnFingerUp = null;
            };
        }

        /// <summary>A finger swiped by the given screen distance and was lifted.</summary>
        public static void Swipe(Vector2 delta)
        {
            var finger = new LeanFinger {SwipeScreenDelta = delta};
            OnFingerSwipe?.Invoke(finger);
            OnFingerUp?.Invoke(finger);
        }

        /// <summary>A finger tapped the screen and was lifted.</summary>
        public static void Up() => OnFingerUp?.Invoke(new LeanFinger());
    }
}

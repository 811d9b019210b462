// Stand-in for the Input System (InputAction with started/performed/canceled, a 2D-vector
// composite and a Hold interaction, InputActionMap) and EnhancedTouch (Touch.onFingerDown/Move/Up,
// Finger). The host presses and releases controls by name through StandIn.Keyboard.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.EnhancedTouch;

namespace StandIn
{
    /// <summary>The controls the host holds down, and the queue of its presses, releases and touches,
    /// taken at the start of the next frame.</summary>
    public static class Keyboard
    {
        static readonly HashSet<string> down = new HashSet<string>();
        static readonly HashSet<string> pressedThisFrame = new HashSet<string>();
        static readonly List<Action> queue = new List<Action>();
        internal static readonly List<InputAction> enabledActions = new List<InputAction>();

        public static void Press(string control) => queue.Add(() => Set(control, true));
        public static void Release(string control) => queue.Add(() => Set(control, false));
        public static void Touch(string phase, int finger, float x, float y) =>
            queue.Add(() => UnityEngine.InputSystem.EnhancedTouch.Touch.Raise(phase, finger, new Vector2(x, y)));

        internal static bool IsDown(string control) => down.Contains(control);
        internal static bool PressedThisFrame(string control) => pressedThisFrame.Contains(control);

        static void Set(string control, bool isDown)
        {
            if (isDown ? !down.Add(control) : !down.Remove(control)) return;
            if (isDown) pressedThisFrame.Add(control);
            foreach (var a in enabledActions.ToList()) if (a.Binds(control)) World.Guard(() => a.ControlChanged());
        }

        internal static void ProcessQueued()
        {
            pressedThisFrame.Clear();
            var items = queue.ToList();
            queue.Clear();
            foreach (var q in items) q();
            foreach (var a in enabledActions.ToList()) World.Guard(a.CheckHold);
        }

        internal static void Reset() { down.Clear(); pressedThisFrame.Clear(); queue.Clear(); enabledActions.Clear(); }
    }
}

namespace UnityEngine.InputSystem
{
    public enum InputActionPhase { Disabled, Waiting, Started, Performed, Canceled }

    public class InputAction
    {
        public readonly string name;
        readonly string[] bindings;
        readonly bool composite, hold;
        float pressedAt;
        public InputActionPhase phase { get; private set; } = InputActionPhase.Disabled;
        public bool enabled => phase != InputActionPhase.Disabled;

        public event Action<CallbackContext> started, performed, canceled;

        /// <summary>A button bound to controls; with hold, performed comes after 0.4 s held.</summary>
        public InputAction(string name, string binding, bool hold = false) { this.name = name; bindings = new[] { binding }; this.hold = hold; }
        /// <summary>A 2D-vector composite from up, down, left and right controls.</summary>
        public InputAction(string name, string up, string down, string left, string right)
        { this.name = name; bindings = new[] { up, down, left, right }; composite = true; }

        internal bool Binds(string control) => bindings.Contains(control);

        public void Enable()
        {
            if (enabled) return;
            phase = InputActionPhase.Waiting;
            StandIn.Keyboard.enabledActions.Add(this);
        }

        public void Disable()
        {
            if (!enabled) return;
            if (phase is InputActionPhase.Started or InputActionPhase.Performed) Raise(canceled, InputActionPhase.Canceled);
            phase = InputActionPhase.Disabled;
            StandIn.Keyboard.enabledActions.Remove(this);
        }

        bool Down(int i) => StandIn.Keyboard.IsDown(bindings[i]);
        Vector2 Vector => new Vector2((Down(3) ? 1 : 0) - (Down(2) ? 1 : 0), (Down(0) ? 1 : 0) - (Down(1) ? 1 : 0));
        bool Actuated => composite ? Vector != Vector2.zero : bindings.Any(StandIn.Keyboard.IsDown);

        public T ReadValue<T>() where T : struct
        {
            if (!enabled) return default;
            object v = typeof(T) == typeof(Vector2) ? Vector : (object)(Actuated ? 1f : 0f);
            return (T)v;
        }

        void Raise(Action<CallbackContext> handler, InputActionPhase p)
        {
            phase = p;
            handler?.Invoke(new CallbackContext(this, p));
        }

        internal void ControlChanged()
        {
            if (Actuated)
            {
                if (phase == InputActionPhase.Waiting)
                {
                    pressedAt = Time.unscaledTime;
                    Raise(started, InputActionPhase.Started);
                    if (!hold) Raise(performed, InputActionPhase.Performed);
                }
                else if (composite) Raise(performed, InputActionPhase.Performed);
            }
            else if (phase is InputActionPhase.Started or InputActionPhase.Performed)
            {
                Raise(canceled, InputActionPhase.Canceled);
                phase = InputActionPhase.Waiting;
            }
        }

        internal void CheckHold()
        {
            if (hold && phase == InputActionPhase.Started && Time.unscaledTime - pressedAt >= 0.4f)
                Raise(performed, InputActionPhase.Performed);
        }

        public readonly struct CallbackContext
        {
            public readonly InputAction action;
            readonly InputActionPhase ph;
            internal CallbackContext(InputAction a, InputActionPhase p) { action = a; ph = p; }
            public bool performed => ph == InputActionPhase.Performed;
            public T ReadValue<T>() where T : struct => action.ReadValue<T>();
        }
    }

    public class InputActionMap
    {
        public readonly string name;
        public readonly List<InputAction> actions = new List<InputAction>();
        public InputActionMap(string name) { this.name = name; }
        public InputAction AddAction(InputAction a) { actions.Add(a); return a; }
        public void Enable() { foreach (var a in actions) a.Enable(); }
        public void Disable() { foreach (var a in actions) a.Disable(); }
    }
}

namespace UnityEngine.InputSystem.EnhancedTouch
{
    public static class EnhancedTouchSupport
    {
        /// <summary>
        /// Empty in this stub: touches the host raises reach Touch's events whether or not this was
        /// called, whereas the Input System delivers them only after EnhancedTouchSupport.Enable.
        /// </summary>
        public static void Enable() { }
        public static void Disable() { }
    }

    public class Finger
    {
        public int index { get; }
        public Vector2 screenPosition { get; internal set; }
        internal Finger(int index) { this.index = index; }
    }

    public class Touch
    {
        public static event Action<Finger> onFingerDown, onFingerMove, onFingerUp;
        static readonly Dictionary<int, Finger> fingers = new Dictionary<int, Finger>();

        internal static void Raise(string phase, int index, Vector2 position)
        {
            if (!fingers.TryGetValue(index, out var f)) fingers[index] = f = new Finger(index);
            f.screenPosition = position;
            var handler = phase switch { "down" => onFingerDown, "move" => onFingerMove, "up" => onFingerUp, _ => null };
            StandIn.World.Guard(() => handler?.Invoke(f));
        }

        internal static void Reset() { onFingerDown = onFingerMove = onFingerUp = null; fingers.Clear(); }
    }
}

// Stand-in for Unity's Animator. Its controller comes from the host: states with a name, a clip
// length, looping or not, StateMachineBehaviours, and timed actions (what a clip's events and
// curves do). A set trigger enters the state of the same name; a non-looping state that ends goes
// back to the default one; Play/CrossFade of a name with no state enters a blank one-second state.
// A state left by a trigger or transition gets one last OnStateUpdate before its OnStateExit.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string stateName;
        public float normalizedTime;
        public float length;
        public bool IsName(string name) => stateName == name || name.EndsWith("." + stateName);
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    /// <summary>One state of a host-made controller.</summary>
    public class AnimatorState
    {
        public string name;
        public float length = 1;
        public bool loop;
        internal readonly List<Type> behaviours = new List<Type>();
        internal readonly List<(float at, Action<Animator> act)> events = new List<(float, Action<Animator>)>();
        internal readonly HashSet<string> shownChildren = new HashSet<string>();

        public AnimatorState With<T>() where T : StateMachineBehaviour { behaviours.Add(typeof(T)); return this; }
        /// <summary>An action at a normalized time of the clip.</summary>
        public AnimatorState At(float time, Action<Animator> act) { events.Add((time, act)); return this; }
        /// <summary>An animation event: SendMessage on the animator's object.</summary>
        public AnimatorState Message(float time, string method, object arg = null) =>
            At(time, a => a.gameObject.SendMessage(method, arg));
        /// <summary>A child (by path under the animator) set active from one time to another; it goes
        /// back to inactive when the state is left, as written defaults do.</summary>
        public AnimatorState Show(string childPath, float from, float to)
        {
            shownChildren.Add(childPath);
            return At(from, a => a.Child(childPath)?.SetActive(true)).At(to, a => a.Child(childPath)?.SetActive(false));
        }
    }

    /// <summary>The host-made controller asset.</summary>
    public class RuntimeAnimatorController : Object
    {
        public string defaultState = "idle";
        internal readonly Dictionary<string, AnimatorState> states = new Dictionary<string, AnimatorState>();
        internal readonly List<(string from, string to, Func<Animator, bool> when)> transitions = new List<(string, string, Func<Animator, bool>)>();

        public AnimatorState State(string name, float length = 1, bool loop = false)
        {
            var s = new AnimatorState { name = name, length = length, loop = loop };
            states[name] = s;
            return s;
        }
        /// <summary>A condition transition; from null means from the default state, "*" from any.</summary>
        public void Transition(string from, string to, Func<Animator, bool> when) => transitions.Add((from ?? defaultState, to, when));
    }

    public class Animator : Behaviour
    {
        [NonSerialized] RuntimeAnimatorController controller;
        [NonSerialized] readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        [NonSerialized] readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [NonSerialized] readonly List<string> triggers = new List<string>();
        [NonSerialized] readonly Dictionary<string, List<StateMachineBehaviour>> instances = new Dictionary<string, List<StateMachineBehaviour>>();
        [NonSerialized] AnimatorState current;
        [NonSerialized] (string name, float time)? pendingPlay;
        [NonSerialized] bool enteredThisTick;
        public float speed = 1;
        public float normalizedTime;
        public string currentState => current?.name;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => controller;
            set { controller = value; instances.Clear(); current = null; EnterState(value.defaultState, 0); }
        }

        public void SetBool(string name, bool v) => bools[name] = v;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) ? v : triggers.Contains(name);
        public void SetFloat(string name, float v) => floats[name] = v;
        public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0;
        public void SetTrigger(string name) { if (!triggers.Contains(name)) triggers.Add(name); }
        public void ResetTrigger(string name) => triggers.Remove(name);

        public void Play(string name, int layer = -1, float normalizedTime = 0) => pendingPlay = (name, normalizedTime);
        public void CrossFade(string name, float transitionDuration, int layer = -1, float normalizedTimeOffset = 0) => pendingPlay = (name, normalizedTimeOffset);

        /// <summary>Parameters cleared and back to the default state at its start.</summary>
        public void Rebind()
        {
            bools.Clear(); floats.Clear(); triggers.Clear(); pendingPlay = null;
            if (controller != null) EnterState(controller.defaultState, 0);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) =>
            new AnimatorStateInfo { stateName = current?.name, normalizedTime = normalizedTime, length = current?.length ?? 0 };

        internal GameObject Child(string path)
        {
            var t = transform;
            foreach (var part in path.Split('/')) { t = t?.Find(part); }
            return t?.gameObject;
        }

        List<StateMachineBehaviour> Behaviours(AnimatorState s)
        {
            if (!instances.TryGetValue(s.name, out var list))
                instances[s.name] = list = s.behaviours.Select(t => (StateMachineBehaviour)Activator.CreateInstance(t)).ToList();
            return list;
        }

        void EnterState(string name, float time)
        {
            if (current != null)
            {
                var old = current;
                foreach (var b in Behaviours(old)) World.Guard(() => b.OnStateExit(this, GetCurrentAnimatorStateInfo(0), 0));
                foreach (var path in old.shownChildren) Child(path)?.SetActive(false);
            }
            if (controller == null) return;
            if (!controller.states.TryGetValue(name, out var next))
                next = new AnimatorState { name = name, length = 1 };
            current = next;
            normalizedTime = time;
            lastTime = time - 1e-4f;
            enteredThisTick = true;
            foreach (var b in Behaviours(next)) World.Guard(() => b.OnStateEnter(this, GetCurrentAnimatorStateInfo(0), 0));
        }

        [NonSerialized] float lastTime;

        /// <summary>OnStateUpdate of the state's behaviours; a state left by a trigger or transition gets
        /// one last call before its OnStateExit, as during Unity's transition (its trigger is taken after).</summary>
        void UpdateState(AnimatorState state)
        {
            foreach (var b in Behaviours(state).ToList()) World.Guard(() => b.OnStateUpdate(this, GetCurrentAnimatorStateInfo(0), 0));
        }

        internal void Tick(float dt)
        {
            if (controller == null || current == null) return;
            enteredThisTick = false;
            if (pendingPlay is { } p) { pendingPlay = null; EnterState(p.name, p.time); }
            else
            {
                var trig = triggers.FirstOrDefault(t => controller.states.ContainsKey(t));
                if (trig != null) { UpdateState(current); triggers.Remove(trig); EnterState(trig, 0); }
                else
                {
                    var tr = controller.transitions.FirstOrDefault(t => (t.from == current.name || t.from == "*") && t.to != current.name && t.when(this));
                    if (tr.to != null) { UpdateState(current); EnterState(tr.to, 0); }
                }
            }
            var state = current;
            normalizedTime += dt * speed / Math.Max(state.length, 1e-4f);
            foreach (var (at, act) in state.events.ToList())
            {
                if (current != state) break;
                bool crossed = state.loop
                    ? Math.Floor(normalizedTime - at) > Math.Floor(lastTime - at)
                    : lastTime < at && normalizedTime >= at;
                if (crossed) World.Guard(() => act(this));
            }
            lastTime = normalizedTime;
            if (current != state) return;
            if (!enteredThisTick) UpdateState(state);
            if (current == state && !state.loop && normalizedTime >= 1 && pendingPlay == null) EnterState(controller.defaultState, 0);
        }
    }
}

// Stand-in for the Unity engine's Animator: a host-built controller of states and transitions on
// parameters, exit times, animation events sent as messages, StateMachineBehaviours told of state
// enter and exit, and AnimatorOverrideController.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum AnimatorConditionMode { If, IfNot, Equals }

	public class AnimatorCondition
	{
		public string parameter;
		public AnimatorConditionMode mode;
		public float threshold;
		public AnimatorCondition (string parameter, AnimatorConditionMode mode = AnimatorConditionMode.If, float threshold = 0)
		{
			this.parameter = parameter; this.mode = mode; this.threshold = threshold;
		}
	}

	public class AnimatorTransition
	{
		public string to;
		/// <summary>Normalized time the state must reach first; negative for none.</summary>
		public float exitTime = -1;
		public AnimatorCondition[] conditions = new AnimatorCondition[0];
	}

	public class AnimationEvent
	{
		public float time;
		public string functionName;
		public object parameter;
	}

	public class AnimatorState
	{
		public string name;
		public AnimationClip motion;
		public float length = 1f;
		public bool loop;
		public List<AnimatorTransition> transitions = new List<AnimatorTransition> ();
		public List<AnimationEvent> events = new List<AnimationEvent> ();
		public float Length { get { return motion != null ? motion.length : length; } }
		public AnimatorState To (string to, float exitTime = -1, params AnimatorCondition[] conditions)
		{
			transitions.Add (new AnimatorTransition { to = to, exitTime = exitTime, conditions = conditions });
			return this;
		}
		public AnimatorState Event (float time, string function, object parameter = null)
		{
			events.Add (new AnimationEvent { time = time, functionName = function, parameter = parameter });
			return this;
		}
	}

	public class RuntimeAnimatorController : Object
	{
		public List<AnimatorState> states = new List<AnimatorState> ();
		public List<AnimatorTransition> anyState = new List<AnimatorTransition> ();
		public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour> ();
		public string defaultState;
		public AnimatorState AddState (string name, float length = 1f, bool loop = false)
		{
			var s = new AnimatorState { name = name, length = length, loop = loop };
			states.Add (s);
			if (defaultState == null) defaultState = name;
			return s;
		}
		internal virtual List<AnimatorState> States { get { return states; } }
		internal virtual RuntimeAnimatorController Root { get { return this; } }
		public AnimationClip[] animationClips { get { return States.Where (s => s.motion != null).Select (s => s.motion).ToArray (); } }
	}

	public class AnimationClipPair
	{
		public AnimationClip originalClip, overrideClip;
	}

	public class AnimatorOverrideController : RuntimeAnimatorController
	{
		RuntimeAnimatorController source;
		AnimationClipPair[] pairs = new AnimationClipPair[0];
		public RuntimeAnimatorController runtimeAnimatorController {
			get { return source; }
			set {
				source = value;
				pairs = value == null ? new AnimationClipPair[0] : value.animationClips.Distinct ().Select (c => new AnimationClipPair { originalClip = c }).ToArray ();
			}
		}
		public AnimationClipPair[] clips {
			get { return pairs.Select (p => new AnimationClipPair { originalClip = p.originalClip, overrideClip = p.overrideClip }).ToArray (); }
			set { pairs = value; }
		}
		internal override RuntimeAnimatorController Root { get { return source == null ? this : source.Root; } }
		internal override List<AnimatorState> States {
			get {
				if (source == null) return states;
				return source.States.Select (s => {
					var pair = pairs.FirstOrDefault (p => p.originalClip == s.motion && p.overrideClip != null);
					return pair == null ? s : new AnimatorState { name = s.name, motion = pair.overrideClip, loop = s.loop, transitions = s.transitions, events = s.events };
				}).ToList ();
			}
		}
	}

	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	public struct AnimatorStateInfo
	{
		internal string name;
		public int shortNameHash { get { return Animator.StringToHash (name ?? ""); } }
		public bool IsName (string n) { return n == name || n == "Base Layer." + name; }
	}

	public class Animator : Behaviour
	{
		RuntimeAnimatorController controller;
		[NonSerialized] List<StateMachineBehaviour> instances;
		[NonSerialized] Dictionary<string, float> values = new Dictionary<string, float> ();
		[NonSerialized] HashSet<string> triggers = new HashSet<string> ();
		[NonSerialized] AnimatorState current;
		[NonSerialized] float stateTime;
		/// <summary>Switched off (or its object deactivated), it goes back to the default state and parameters.</summary>
		internal override void OnActivation (bool on) { if (!on) { current = null; stateTime = 0; values.Clear (); triggers.Clear (); } }

		public RuntimeAnimatorController runtimeAnimatorController {
			get { return controller; }
			set {
				controller = value;
				instances = null;
				if (current != null && value != null) current = value.States.FirstOrDefault (s => s.name == current.name);
			}
		}
		public static int StringToHash (string name)
		{
			unchecked {
				int h = (int)2166136261;
				foreach (char c in name) h = (h ^ c) * 16777619;
				return h;
			}
		}
		/// <summary>This animator's own copies of the controller's behaviours, made anew for each controller.</summary>
		List<StateMachineBehaviour> Instances {
			get {
				if (instances == null)
					instances = controller == null ? new List<StateMachineBehaviour> () : controller.Root.behaviours.Select (b => (StateMachineBehaviour)ScriptableObject.CreateInstance (b.GetType ())).ToList ();
				return instances;
			}
		}
		public T GetBehaviour<T> () where T : StateMachineBehaviour { return Instances.OfType<T> ().FirstOrDefault (); }
		public void SetBool (string name, bool value) { values [name] = value ? 1 : 0; }
		public void SetInteger (string name, int value) { values [name] = value; }
		public void SetTrigger (string name) { triggers.Add (name); }
		public void Play (string state)
		{
			if (controller == null) return;
			var s = controller.States.FirstOrDefault (x => x.name == state);
			if (s == null) { Debug.LogWarning ("Animator.Play: state '" + state + "' not found"); return; }
			Enter (s);
		}
		/// <summary>
		/// layer is ignored because the stub has a single layer; Unity returns the state of the
		/// layer asked for.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layer) { return Info (current); }
		AnimatorStateInfo Info (AnimatorState s)
		{
			return new AnimatorStateInfo { name = s == null ? null : s.name };
		}

		/// <summary>
		/// Every behaviour of the controller is told of every state's exit and entry; Unity calls
		/// only the behaviours placed on that state or on a state machine that holds it.
		/// </summary>
		void Enter (AnimatorState s)
		{
			if (current != null) {
				var info = Info (current);
				foreach (var b in Instances.ToArray ()) b.OnStateExit (this, info, 0);
			}
			current = s;
			stateTime = 0;
			var now = Info (current);
			foreach (var b in Instances.ToArray ()) b.OnStateEnter (this, now, 0);
		}

		bool Holds (AnimatorTransition t)
		{
			if (t.exitTime >= 0 && (current == null || stateTime < t.exitTime * current.Length)) return false;
			foreach (var c in t.conditions) {
				float v;
				bool set = values.TryGetValue (c.parameter, out v);
				switch (c.mode) {
				case AnimatorConditionMode.If: if (!(triggers.Contains (c.parameter) || set && v != 0)) return false; break;
				case AnimatorConditionMode.IfNot: if (set && v != 0) return false; break;
				case AnimatorConditionMode.Equals: if (v != c.threshold) return false; break;
				}
			}
			return true;
		}

		internal void Advance (float dt)
		{
			if (controller == null) return;
			var states = controller.States;
			if (current == null) {
				var first = states.FirstOrDefault (s => s.name == controller.Root.defaultState) ?? states.FirstOrDefault ();
				if (first == null) return;
				Enter (first);
			}
			float before = stateTime, len = current.Length;
			stateTime += dt;
			foreach (var e in current.events) {
				float a = before, b = stateTime;
				if (current.loop && len > 0) { a %= len; b = a + (b - before); }
				if ((e.time > a && e.time <= b) || (current.loop && len > 0 && e.time + len > a && e.time + len <= b) || (before == 0 && e.time == 0))
					gameObject.SendMessage (e.functionName, e.parameter, SendMessageOptions.DontRequireReceiver);
			}
			if (current == null) return;
			var all = controller.Root.anyState.Where (t => t.to != current.name).Concat (current.transitions);
			foreach (var t in all.ToArray ()) {
				if (!Holds (t)) continue;
				foreach (var c in t.conditions) triggers.Remove (c.parameter);
				var next = states.FirstOrDefault (s => s.name == t.to);
				// The switch is immediate, with no transition duration or blending; in Unity both
				// states play while a transition runs.
				if (next != null) Enter (next);
				break;
			}
		}

		internal static void AdvanceAll (float dt)
		{
			foreach (var go in Engine.objects.ToArray ())
				if (go.activeInHierarchy)
					foreach (var a in go.components.OfType<Animator> ().ToArray ())
						if (a.isEnabled && a.awoken && !a.destroyed) a.Advance (dt);
		}
	}
}

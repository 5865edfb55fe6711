// Stand-in for the Unity engine's player loop: the static driver that builds scenes and prefabs,
// runs frames (life cycle messages, coroutines, Invoke, physics, OnGUI), destroys objects and
// resets all engine state between tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Every frame advances time by this fixed 1/60 s, whereas Unity's frame time follows the
		/// real time each frame takes.
		/// </summary>
		public const float FrameTime = 1f / 60f;
		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<Coroutine> coroutines = new List<Coroutine> ();
		internal static List<Invocation> invokes = new List<Invocation> ();
		internal static List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>> ();
		internal static int assetMode, buildDepth, inflight;
		internal static bool inFrame;
		static readonly List<KeyValuePair<string, bool>> pendingLoads = new List<KeyValuePair<string, bool>> ();
		static readonly List<Component> pendingAwake = new List<Component> ();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		static readonly Dictionary<string, Func<Object>> assetBuilders = new Dictionary<string, Func<Object>> ();
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object> ();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo> ();
		static readonly System.Diagnostics.Stopwatch clock = new System.Diagnostics.Stopwatch ();
		public static int frameCount { get; private set; }
		public static float time { get; private set; }
		/// <summary>Runs on Reset, for plug-in state kept outside the engine.</summary>
		public static event Action Resetting;

		internal class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float at;
		}

		/// <summary>Forgets every object, scene load, coroutine and timer: a fresh player.</summary>
		public static void Reset ()
		{
			foreach (var go in objects.ToArray ()) go.destroyed = true;
			foreach (var c in objects.SelectMany (o => o.components)) c.destroyed = true;
			objects.Clear (); coroutines.Clear (); invokes.Clear (); doomed.Clear ();
			pendingLoads.Clear (); pendingAwake.Clear (); assets.Clear ();
			assetMode = buildDepth = 0; inFrame = false;
			frameCount = 0; time = 0;
			Application.ResetState ();
			Input.ResetState ();
			Physics.ResetState ();
			GUI.ResetState ();
			Social.Active = null;
			if (Resetting != null) Resetting ();
		}

		public static void RegisterScene (string name, Action builder) { scenes [name] = builder; }
		public static void RegisterAsset (string path, Func<Object> builder) { assetBuilders [path] = builder; assets.Remove (path); }
		/// <summary>Builds a prefab asset outside Resources (what an inspector field references): not in the scene.</summary>
		public static T Asset<T> (Func<T> builder) where T : Object
		{
			assetMode++;
			try { return builder (); } finally { assetMode--; }
		}

		internal static Object LoadAsset (string path)
		{
			Object o;
			if (assets.TryGetValue (path, out o)) return o;
			Func<Object> builder;
			if (!assetBuilders.TryGetValue (path, out builder)) return null;
			assetMode++;
			try { o = builder (); } finally { assetMode--; }
			assets [path] = o;
			return o;
		}

		/// <summary>Builds a scene now; additive keeps what is loaded. Loads asked for while building follow at once.</summary>
		public static void LoadScene (string name, bool additive)
		{
			// Outside a frame the scene is built at once, before this call returns, whereas
			// Unity's LoadScene finishes on the next frame; only a request made during a frame is
			// held back, and it runs right after that frame.
			if (inFrame) {
				// one pending scene change at a time: a later request in the frame replaces it
				if (!additive) pendingLoads.RemoveAll (l => !l.Value);
				pendingLoads.Add (new KeyValuePair<string, bool> (name, additive));
				return;
			}
			Action builder;
			if (!scenes.TryGetValue (name, out builder)) {
				Debug.LogError ("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			if (!additive) {
				foreach (var go in objects.ToArray ())
					if (go.transform.parent == null && !go.dontDestroy && !go.destroyed) DestroyNow (go);
				coroutines.RemoveAll (c => !c.owner);
				Application.loadedLevelName = name;
			}
			inFrame = true;
			Build (builder);
			FlushDoomed ();
			inFrame = false;
			RunPendingLoads ();
		}

		static void RunPendingLoads ()
		{
			while (pendingLoads.Count > 0) {
				var load = pendingLoads [0];
				pendingLoads.RemoveAt (0);
				LoadScene (load.Key, load.Value);
			}
		}

		/// <summary>Creates objects with Awake and OnEnable held back until the builder is done.</summary>
		public static void Build (Action builder)
		{
			buildDepth++;
			try { builder (); } finally { buildDepth--; }
			if (buildDepth == 0) FlushAwake ();
		}

		static void FlushAwake ()
		{
			while (pendingAwake.Count > 0) {
				var list = pendingAwake.ToArray ();
				pendingAwake.Clear ();
				foreach (var c in list) if (c && c.gameObject.activeInHierarchy) Wake (c);
			}
		}

		internal static void Added (Component c)
		{
			if (c.gameObject.asset) return;
			if (buildDepth > 0) pendingAwake.Add (c);
			else if (c.gameObject.activeInHierarchy) Wake (c);
		}

		static void Wake (Component c)
		{
			var b = c as Behaviour;
			if (b == null) { c.OnActivation (true); return; } // a particle system plays on awake
			if (b.awoken) return;
			b.awoken = true;
			Call (b, "Awake");
			if (b.isEnabled && b && b.gameObject.activeInHierarchy) {
				b.OnActivation (true);
				Call (b, "OnEnable");
			}
		}

		internal static List<KeyValuePair<GameObject, bool>> ActiveStates (GameObject root)
		{
			var list = new List<KeyValuePair<GameObject, bool>> ();
			Walk (root, go => list.Add (new KeyValuePair<GameObject, bool> (go, go.activeInHierarchy)));
			return list;
		}

		static void Walk (GameObject go, Action<GameObject> f)
		{
			f (go);
			foreach (var c in go.transform.children.ToArray ()) Walk (c.gameObject, f);
		}

		internal static void ApplyActivation (List<KeyValuePair<GameObject, bool>> before)
		{
			Physics.Changed ();
			foreach (var pair in before) {
				var go = pair.Key;
				bool now = go.activeInHierarchy;
				if (now == pair.Value || go.destroyed) continue;
				foreach (var c in go.components.ToArray ()) {
					var b = c as Behaviour;
					if (b == null || c.destroyed) { if (c && !(c is Behaviour)) c.OnActivation (now); continue; }
					if (now && !b.awoken) {
						if (buildDepth > 0) pendingAwake.Add (b); else Wake (b);
					} else if (b.isEnabled && b.awoken) {
						b.OnActivation (now);
						Call (b, now ? "OnEnable" : "OnDisable");
					}
				}
				if (!now) coroutines.RemoveAll (c => c.owner && c.owner.gameObject == go);
			}
		}

		internal static MethodInfo FindMethod (Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if (methods.TryGetValue (key, out m)) return m;
			for (var t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where (x => x.Name == name && x.GetParameters ().Length <= 1 && !x.IsGenericMethod)
					.OrderByDescending (x => x.GetParameters ().Length).FirstOrDefault ();
			methods [key] = m;
			return m;
		}

		/// <summary>Calls a message by name (any access) with zero or one argument; a coroutine message is started.</summary>
		internal static bool Call (object target, string method, object arg = null)
		{
			var m = FindMethod (target.GetType (), method);
			if (m == null) return false;
			var ps = m.GetParameters ();
			object[] args = ps.Length == 0 ? new object[0] : new[] { Convert (arg, ps [0].ParameterType) };
			object result;
			try {
				result = m.Invoke (target, args);
			} catch (TargetInvocationException e) {
				Debug.LogException (e.InnerException);
				return true;
			}
			if (result is IEnumerator && target is MonoBehaviour) StartCoroutine ((MonoBehaviour)target, (IEnumerator)result);
			return true;
		}

		static object Convert (object arg, Type type)
		{
			if (arg == null) return type.IsValueType ? Activator.CreateInstance (type) : null;
			if (type.IsInstanceOfType (arg)) return arg;
			try { return System.Convert.ChangeType (arg, type); } catch (Exception) { return arg; }
		}

		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { owner = owner };
			if (routine == null) { c.done = true; return c; }
			if (!owner.gameObject.activeInHierarchy) {
				Debug.LogError ("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				c.done = true;
				return c;
			}
			c.stack.Push (routine);
			Advance (c);
			if (!c.done) coroutines.Add (c);
			return c;
		}

		static void Advance (Coroutine c)
		{
			c.waitFor = null;
			while (true) {
				var top = c.stack.Peek ();
				bool more;
				try {
					more = top.MoveNext ();
				} catch (Exception e) {
					Debug.LogException (e);
					c.done = true;
					return;
				}
				if (!more) {
					c.stack.Pop ();
					if (c.stack.Count == 0) { c.done = true; return; }
					continue;
				}
				object y = top.Current;
				c.readyFrame = frameCount + 1;
				c.resumeAt = float.NegativeInfinity;
				if (y is IEnumerator) { c.stack.Push ((IEnumerator)y); continue; }
				if (y is WaitForSeconds) c.resumeAt = time + ((WaitForSeconds)y).seconds - 1e-4f;
				else if (y is Coroutine) { var inner = (Coroutine)y; c.waitFor = () => inner.done || !coroutines.Contains (inner); }
				else if (y is WWW) { var w = (WWW)y; c.waitFor = () => w.isDone; }
				return;
			}
		}

		/// <summary>Runs one frame of 1/60 s, after the given action (input) if any.</summary>
		public static void Step (Action input = null)
		{
			if (inflight > 0) {
				// a web request is in flight: frames keep to real time
				long wait = (long)(FrameTime * 1000) - clock.ElapsedMilliseconds;
				if (wait > 0) System.Threading.Thread.Sleep ((int)wait);
			}
			clock.Restart ();
			inFrame = true;
			frameCount++;
			time += FrameTime;
			try {
				// Physics runs exactly once per frame with the frame time, and no FixedUpdate
				// message is sent, unlike Unity, which calls FixedUpdate on its own fixed
				// timestep, possibly several times or not at all in one frame.
				Physics.Simulate (FrameTime);
				ForEachBehaviour (b => { if (!b.started) { b.started = true; Call (b, "Start"); } });
				if (input != null) input ();
				ForEachBehaviour (b => { if (b.started) Call (b, "Update"); });
				RunCoroutines ();
				RunInvokes ();
				Animator.AdvanceAll (FrameTime);
				ForEachBehaviour (b => { if (b.started) Call (b, "LateUpdate"); });
				GUI.BeginPass ();
				// OnGUI is called once per frame here, while Unity can call it several times a
				// frame, once per GUI event.
				ForEachBehaviour (b => Call (b, "OnGUI"));
				GUI.EndPass ();
				Input.EndFrame ();
				FlushDoomed ();
			} finally {
				inFrame = false;
			}
			RunPendingLoads ();
		}

		static void FlushDoomed ()
		{
			for (int i = 0; i < doomed.Count; i++)
				if (doomed [i].Value <= time + 1e-4f) { var o = doomed [i].Key; doomed.RemoveAt (i--); DestroyNow (o); }
		}

		/// <summary>The scene's root objects, in creation order.</summary>
		public static GameObject[] Roots { get { return objects.Where (o => o.transform.parent == null && !o.destroyed).ToArray (); } }

		/// <summary>Runs frames for that much game time.</summary>
		public static void Run (float seconds)
		{
			int frames = (int)Math.Round (seconds / FrameTime);
			for (int i = 0; i < frames; i++) Step ();
		}

		internal static void ForEachBehaviour (Action<MonoBehaviour> f)
		{
			foreach (var go in objects.ToArray ()) {
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (var c in go.components.ToArray ()) {
					var b = c as MonoBehaviour;
					if (b != null && !b.destroyed && b.awoken && b.isEnabled && go.activeInHierarchy) f (b);
				}
			}
		}

		static void RunCoroutines ()
		{
			foreach (var c in coroutines.ToArray ()) {
				if (!coroutines.Contains (c)) continue;
				if (!c.owner || !c.owner.gameObject.activeInHierarchy) { coroutines.Remove (c); continue; }
				if (c.readyFrame > frameCount || c.resumeAt > time || (c.waitFor != null && !c.waitFor ())) continue;
				Advance (c);
				if (c.done) coroutines.Remove (c);
			}
		}

		static void RunInvokes ()
		{
			foreach (var i in invokes.ToArray ()) {
				if (!i.owner) { invokes.Remove (i); continue; }
				if (i.at > time + 1e-4f || !invokes.Contains (i)) continue;
				invokes.Remove (i);
				if (!Call (i.owner, i.method))
					Debug.LogError ("Trying to Invoke method: " + i.owner.GetType ().Name + "." + i.method + " couldn't be called.");
			}
		}

		internal static void Destroy (Object obj, float t)
		{
			if (Object.IsNull (obj)) return;
			doomed.Add (new KeyValuePair<Object, float> (obj, time + t));
		}

		internal static void DestroyNow (Object obj)
		{
			if (Object.IsNull (obj)) return;
			Physics.Changed ();
			var go = obj as GameObject;
			var comp = obj as Component;
			if (go != null) {
				foreach (var child in go.transform.children.ToArray ()) DestroyNow (child.gameObject);
				foreach (var c in go.components.ToArray ()) Dispose (c);
				go.destroyed = true;
				if (go.transform.parent != null) go.transform.parent.children.Remove (go.transform);
				objects.Remove (go);
			} else if (comp != null) {
				Dispose (comp);
				comp.gameObject.components.Remove (comp);
			} else obj.destroyed = true;
		}

		static void Dispose (Component c)
		{
			if (c.destroyed) return;
			var b = c as Behaviour;
			if (b != null && b.awoken) {
				if (b.isEnabled && c.gameObject.activeInHierarchy) { b.OnActivation (false); Call (b, "OnDisable"); }
				Call (b, "OnDestroy");
			} else if (c.gameObject.activeInHierarchy) c.OnActivation (false);
			c.destroyed = true;
			coroutines.RemoveAll (x => x.owner == c);
			invokes.RemoveAll (x => x.owner == c);
		}

		/// <summary>Instantiate: a deep copy of a GameObject hierarchy, references inside it pointing at the copies.</summary>
		internal static Object Clone (Object original, Vector3? position, Quaternion? rotation)
		{
			if (Object.IsNull (original)) throw new ArgumentException ("The Object you want to instantiate is null.");
			var comp = original as Component;
			var go = comp != null ? comp.gameObject : original as GameObject;
			if (go == null) {
				var copy = (Object)typeof(object).GetMethod ("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke (original, null);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object> ();
			GameObject result = null;
			Build (() => {
				bool wasActive = go.active;
				result = CopyTree (go, null, map);
				result.name = go.name + "(Clone)";
				if (position.HasValue) result.transform.localPosition = position.Value;
				if (rotation.HasValue) result.transform.localRotation = rotation.Value;
				foreach (var pair in map.ToArray ())
					if (pair.Key is Component) CopyFields ((Component)pair.Key, (Component)pair.Value, map);
				result.active = wasActive;
			});
			return comp != null ? (Object)map [comp] : result;
		}

		static GameObject CopyTree (GameObject src, Transform parent, Dictionary<object, object> map)
		{
			var dst = new GameObject (src.name) { tag = src.tag, layer = src.layer };
			dst.active = parent == null ? false : src.active;
			map [src] = dst;
			map [src.transform] = dst.transform;
			var t = dst.transform;
			if (parent != null) { parent.children.Add (t); t.parentTransform = parent; }
			t.localPosition = src.transform.localPosition;
			t.localRotation = src.transform.localRotation;
			t.localScale = src.transform.localScale;
			foreach (var c in src.components) {
				if (c is Transform || c.destroyed) continue;
				var copy = (Component)Activator.CreateInstance (c.GetType (), true);
				copy.gameObject = dst;
				dst.components.Add (copy);
				if (c is Behaviour) ((Behaviour)copy).isEnabled = ((Behaviour)c).isEnabled;
				map [c] = copy;
			}
			foreach (var child in src.transform.children) CopyTree (child.gameObject, t, map);
			foreach (var c in dst.components) if (!(c is Transform)) Added (c);
			return dst;
		}

		static bool IsEngineType (Type t) { return t.Assembly == typeof(Engine).Assembly || t.Assembly.GetName ().Name == "Plugins"; }

		static void CopyFields (Component src, Component dst, Dictionary<object, object> map)
		{
			if (src is Transform) return;
			for (var t = src.GetType (); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) {
				bool all = IsEngineType (t);
				foreach (var f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (all ? f.IsNotSerialized : !(f.IsPublic && !f.IsNotSerialized) && !f.IsDefined (typeof(SerializeField), false)) continue;
					if (f.IsInitOnly && !all) continue;
					f.SetValue (dst, CopyValue (f.GetValue (src), map, all));
				}
			}
		}

		static object CopyValue (object v, Dictionary<object, object> map, bool all)
		{
			if (v == null) return null;
			object mapped;
			if (v is Object) return map.TryGetValue (v, out mapped) ? mapped : v;
			var type = v.GetType ();
			if (type.IsPrimitive || type.IsEnum || v is string || type.IsValueType || v is Delegate) return v;
			if (v is Array) {
				var a = (Array)v;
				var copy = Array.CreateInstance (type.GetElementType (), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue (CopyValue (a.GetValue (i), map, all), i);
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition () == typeof(List<>)) {
				var list = (IList)Activator.CreateInstance (type);
				foreach (var e in (IList)v) list.Add (CopyValue (e, map, all));
				return list;
			}
			if (type.IsSerializable && !all && type.GetConstructor (Type.EmptyTypes) != null) {
				var copy = Activator.CreateInstance (type);
				foreach (var f in type.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					f.SetValue (copy, CopyValue (f.GetValue (v), map, all));
				return copy;
			}
			return v;
		}
	}
}

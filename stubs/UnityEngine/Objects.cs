// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour, ScriptableObject, the yield instructions and the attributes scripts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		readonly int id = ++nextId;
		internal bool destroyed;
		string objName;
		public virtual string name { get { return objName; } set { objName = value; } }
		internal static bool IsNull (Object o) { return ReferenceEquals (o, null) || o.destroyed; }
		public static implicit operator bool (Object o) { return !IsNull (o); }
		public static bool operator == (Object a, Object b)
		{
			bool an = IsNull (a), bn = IsNull (b);
			return an || bn ? an && bn : ReferenceEquals (a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object o) { return o is Object ? this == (Object)o : o == null && IsNull (this); }
		public override int GetHashCode () { return id; }
		public override string ToString () { return name + " (" + GetType ().FullName + ")"; }

		public static Object Instantiate (Object original) { return Engine.Clone (original, null, null); }
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) { return Engine.Clone (original, position, rotation); }
		public static void Destroy (Object obj) { Destroy (obj, 0); }
		public static void Destroy (Object obj, float t) { Engine.Destroy (obj, t); }
		public static void DontDestroyOnLoad (Object obj)
		{
			var go = obj is Component ? ((Component)obj).gameObject : obj as GameObject;
			if (go != null) go.transform.root.gameObject.dontDestroy = true;
		}
		public static Object FindObjectOfType (Type type) { return FindObjectsOfType (type).FirstOrDefault (); }
		public static T FindObjectOfType<T> () where T : Object { return (T)FindObjectOfType (typeof(T)); }
		public static T[] FindObjectsOfType<T> () where T : Object { return FindObjectsOfType (typeof(T)).Cast<T> ().ToArray (); }
		public static Object[] FindObjectsOfType (Type type)
		{
			var list = new List<Object> ();
			foreach (var go in Engine.objects.ToArray ()) {
				if (!go || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType (go)) list.Add (go);
				foreach (var c in go.components)
					if (type.IsInstanceOfType (c) && c) list.Add (c);
			}
			return list.ToArray ();
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum Space { World, Self }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal bool active = true, dontDestroy, asset;
		public string tag { get; set; }
		public int layer { get; set; }
		public Transform transform { get; private set; }

		public GameObject () : this ("New Game Object") { }
		public GameObject (string name)
		{
			this.name = name;
			tag = "Untagged";
			asset = Engine.assetMode > 0;
			transform = new Transform ();
			transform.gameObject = this;
			components.Add (transform);
			if (!asset) Engine.objects.Add (this);
		}
		public GameObject (string name, params Type[] types) : this (name)
		{
			foreach (var t in types) AddComponent (t);
		}
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get { return active && !destroyed && !asset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public void SetActive (bool value)
		{
			if (active == value) return;
			var before = Engine.ActiveStates (this);
			active = value;
			Engine.ApplyActivation (before);
		}
		public bool CompareTag (string t) { return tag == t; }

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof(T)); }
		public Component AddComponent (Type type)
		{
			var c = (Component)Activator.CreateInstance (type, true);
			c.gameObject = this;
			components.Add (c);
			Engine.Added (c);
			return c;
		}
		public Component GetComponent (Type type) { return components.FirstOrDefault (c => type.IsInstanceOfType (c) && !c.destroyed); }
		public T GetComponent<T> () { return (T)(object)GetComponent (typeof(T)); }
		public T[] GetComponents<T> () { return components.Where (c => c is T && !c.destroyed).Cast<T> ().ToArray (); }
		public T GetComponentInChildren<T> () { return GetComponentInChildren<T> (false); }
		public T GetComponentInChildren<T> (bool includeInactive) { return GetComponentsInChildren<T> (includeInactive).FirstOrDefault (); }
		public T[] GetComponentsInChildren<T> () { return GetComponentsInChildren<T> (false); }
		public T[] GetComponentsInChildren<T> (bool includeInactive)
		{
			var list = new List<T> ();
			Collect (this, includeInactive, list);
			return list.ToArray ();
		}
		static void Collect<T> (GameObject go, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			list.AddRange (go.GetComponents<T> ());
			foreach (var child in go.transform.children.ToArray ()) Collect (child.gameObject, includeInactive, list);
		}
		public T GetComponentInParent<T> ()
		{
			for (var t = transform; t != null; t = t.parent) {
				var c = t.gameObject.GetComponent<T> ();
				if (c != null) return c;
			}
			return default(T);
		}

		public void SendMessage (string method) { SendMessage (method, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage (string method, object value) { SendMessage (method, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage (string method, SendMessageOptions options) { SendMessage (method, null, options); }
		public void SendMessage (string method, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy) return;
			bool received = false;
			foreach (var c in components.ToArray ())
				if (c is MonoBehaviour && !c.destroyed) received |= Engine.Call (c, method, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError ("SendMessage " + method + " has no receiver!");
		}

		/// <summary>An active object by name, or by a path of names ("/Root/Child" from a root).</summary>
		public static GameObject Find (string name)
		{
			if (name == null) return null;
			if (name.Contains ("/")) {
				bool fromRoot = name.StartsWith ("/");
				var parts = name.Trim ('/').Split ('/');
				foreach (var go in Engine.objects.ToArray ()) {
					if (!go.activeInHierarchy || go.name != parts [0] || (fromRoot && go.transform.parent != null)) continue;
					var t = go.transform.Find (string.Join ("/", parts.Skip (1).ToArray ()));
					if (parts.Length == 1) t = go.transform;
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			return Engine.objects.FirstOrDefault (go => go.name == name && go.activeInHierarchy);
		}
		public static GameObject FindGameObjectWithTag (string tag) { return FindGameObjectsWithTag (tag).FirstOrDefault (); }
		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			return Engine.objects.Where (go => go.tag == tag && go.activeInHierarchy).ToArray ();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public bool CompareTag (string t) { return gameObject.tag == t; }
		public Component GetComponent (Type type) { return gameObject.GetComponent (type); }
		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
		public T[] GetComponents<T> () { return gameObject.GetComponents<T> (); }
		public T GetComponentInChildren<T> () { return gameObject.GetComponentInChildren<T> (); }
		public T GetComponentInChildren<T> (bool includeInactive) { return gameObject.GetComponentInChildren<T> (includeInactive); }
		public T[] GetComponentsInChildren<T> () { return gameObject.GetComponentsInChildren<T> (); }
		public T[] GetComponentsInChildren<T> (bool includeInactive) { return gameObject.GetComponentsInChildren<T> (includeInactive); }
		public T GetComponentInParent<T> () { return gameObject.GetComponentInParent<T> (); }
		public void SendMessage (string method) { gameObject.SendMessage (method); }
		public void SendMessage (string method, object value) { gameObject.SendMessage (method, value); }
		public void SendMessage (string method, object value, SendMessageOptions options) { gameObject.SendMessage (method, value, options); }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }
		public Collider collider { get { return GetComponent<Collider> (); } }
		public Renderer renderer { get { return GetComponent<Renderer> (); } }
		public Camera camera { get { return GetComponent<Camera> (); } }
		public AudioSource audio { get { return GetComponent<AudioSource> (); } }
		internal virtual void OnActivation (bool on) { }
	}

	public class Behaviour : Component
	{
		internal bool awoken, started, isEnabled = true;
		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value) return;
				isEnabled = value;
				if (awoken && gameObject.activeInHierarchy) {
					OnActivation (value);
					Engine.Call (this, value ? "OnEnable" : "OnDisable");
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine (IEnumerator routine) { return Engine.StartCoroutine (this, routine); }
		public Coroutine StartCoroutine (string methodName) { return StartCoroutine (methodName, null); }
		public Coroutine StartCoroutine (string methodName, object value)
		{
			var m = Engine.FindMethod (GetType (), methodName);
			if (m == null) { Debug.LogError ("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			var routine = (IEnumerator)m.Invoke (this, m.GetParameters ().Length == 1 ? new[] { value } : new object[0]);
			return Engine.StartCoroutine (this, routine);
		}
		public void StopCoroutine (Coroutine routine) { Engine.coroutines.Remove (routine); }
		public void Invoke (string methodName, float time) { Engine.invokes.Add (new Engine.Invocation { owner = this, method = methodName, at = Time.time + time }); }
		public void CancelInvoke (string methodName) { Engine.invokes.RemoveAll (i => i.owner == this && i.method == methodName); }
		public bool IsInvoking (string methodName) { return Engine.invokes.Any (i => i.owner == this && i.method == methodName); }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T> () where T : ScriptableObject { return (T)CreateInstance (typeof(T)); }
		public static ScriptableObject CreateInstance (Type type)
		{
			var so = (ScriptableObject)Activator.CreateInstance (type, true);
			so.name = "";
			Engine.Call (so, "Awake");
			Engine.Call (so, "OnEnable");
			return so;
		}
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator> ();
		internal bool done;
		internal int readyFrame;
		internal float resumeAt = float.NegativeInfinity;
		internal Func<bool> waitFor;
	}
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage (AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class SerializeField : Attribute { }
	[AttributeUsage (AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
}

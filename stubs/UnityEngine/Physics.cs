// Stand-in for the Unity engine's physics, plain but real: colliders as axis-aligned boxes in
// world space, raycasts, trigger messages, CharacterController.Move with grounding, Rigidbody
// velocity with gravity and drag.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

	public abstract class Collider : Component
	{
		protected Collider () { Physics.registry.Add (this); Physics.Changed (); }
		bool on = true;
		public bool enabled { get { return on; } set { on = value; Physics.Changed (); } }
		public bool isTrigger;
		public Vector3 center;
		/// <summary>The world-space box (rotation ignored); empty, as the engine's, while switched off or inactive.</summary>
		public Bounds bounds { get { return on && gameObject.activeInHierarchy ? new Bounds (transform.TransformPoint (center), Vector3.Scale (LocalSize, Abs (transform.lossyScale))) : new Bounds (); } }
		internal abstract Vector3 LocalSize { get; }
		static Vector3 Abs (Vector3 v) { return new Vector3 (Math.Abs (v.x), Math.Abs (v.y), Math.Abs (v.z)); }
		internal bool Live { get { return on && !destroyed && gameObject.activeInHierarchy; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Vector3 LocalSize { get { return size; } }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override Vector3 LocalSize { get { return Vector3.one * radius * 2; } }
	}

	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f, height = 2f;
		public int direction = 1;
		internal override Vector3 LocalSize {
			get { var s = Vector3.one * radius * 2; s [direction] = Math.Max (height, radius * 2); return s; }
		}
	}

	public class CharacterController : Collider
	{
		public float radius = 0.5f, height = 2f, stepOffset = 0.3f;
		public bool isGrounded { get; private set; }
		public Vector3 velocity { get; private set; }
		internal override Vector3 LocalSize { get { return new Vector3 (radius * 2, Math.Max (height, radius * 2), radius * 2); } }
		/// <summary>Moves by motion; a fall stops on the top of a solid collider below.</summary>
		public void Move (Vector3 motion)
		{
			if (!enabled) return; // the engine moves no switched-off controller
			Vector3 start = transform.position;
			transform.position = start + motion;
			isGrounded = false;
			if (motion.y <= 0) {
				Bounds b = bounds;
				float oldBottom = b.min.y - motion.y;
				foreach (var c in Physics.Solids (this)) {
					Bounds o = c.bounds;
					if (b.max.x <= o.min.x || b.min.x >= o.max.x) continue;
					float top = o.max.y;
					if (top <= oldBottom + stepOffset && top >= b.min.y - 0.01f) {
						transform.position += Vector3.up * (top - b.min.y);
						isGrounded = true;
						b = bounds;
					}
				}
			}
			velocity = (transform.position - start) / Time.deltaTime;
		}
	}

	public class Rigidbody : Component
	{
		Vector3 v;
		/// <summary>Setting it wakes the body, as the engine does.</summary>
		public Vector3 velocity { get { return v; } set { v = value; sleeping = false; } }
		public Vector3 angularVelocity;
		public float mass = 1, drag;
		public bool useGravity = true, isKinematic;
		public RigidbodyConstraints constraints;
		bool sleeping;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public void Sleep () { sleeping = true; }
		public void WakeUp () { sleeping = false; }
		public bool IsSleeping () { return sleeping; }

		internal void Simulate (float dt)
		{
			if (sleeping || isKinematic || !gameObject.activeInHierarchy) return;
			if (constraints == RigidbodyConstraints.FreezeAll) { velocity = Vector3.zero; return; }
			var cc = GetComponent<CharacterController> ();
			if (cc != null && cc.enabled) return;
			if (useGravity) velocity += Physics.gravity * dt;
			velocity *= Math.Max (0, 1 - drag * dt);
			Vector3 move = velocity * dt;
			transform.position += move;
			var own = GetComponents<Collider> ().FirstOrDefault (c => c.Live && !c.isTrigger);
			if (own == null || move.y >= 0) return;
			Bounds b = own.bounds;
			float oldBottom = b.min.y - move.y;
			foreach (var c in Physics.Solids (own)) {
				Bounds o = c.bounds;
				if (b.max.x <= o.min.x || b.min.x >= o.max.x || b.max.z < o.min.z || b.min.z > o.max.z) continue;
				if (o.max.y <= oldBottom + 1e-3f && o.max.y > b.min.y) {
					transform.position += Vector3.up * (o.max.y - b.min.y);
					velocity = new Vector3 (velocity.x * 0.5f, 0, velocity.z * 0.5f);
					b = own.bounds;
				}
			}
		}
	}

	public class ControllerColliderHit
	{
		public Collider collider { get; internal set; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public struct LayerMask
	{
		public int value;
		static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		/// <summary>Names the host's layers (numbered from 8, as user layers are).</summary>
		public static void Define (params string[] layers)
		{
			while (names.Count < 8) names.Add ("");
			foreach (var l in layers) if (!names.Contains (l)) names.Add (l);
		}
		public static int NameToLayer (string name) { return names.IndexOf (name); }
		public static implicit operator int (LayerMask m) { return m.value; }
		public static implicit operator LayerMask (int v) { return new LayerMask { value = v }; }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3 (0, -9.81f, 0);
		public const int DefaultRaycastLayers = ~4;
		static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>> ();
		/// <summary>Every collider made, in creation order (destroyed ones dropped each step).</summary>
		internal static readonly List<Collider> registry = new List<Collider> ();
		internal static void ResetState () { touching.Clear (); registry.Clear (); Changed (); gravity = new Vector3 (0, -9.81f, 0); }
		static int version, syncFrame = -1, syncVersion;
		static Collider[] live = new Collider[0];
		static Bounds[] boxes = new Bounds[0];
		/// <summary>A collider or an object was switched, added or destroyed: the next query syncs.</summary>
		internal static void Changed () { version++; }
		/// <summary>The live colliders and their boxes, synced at each step and after each change; a
		/// transform moved in between shows at the next sync, as with the engine's transform sync.</summary>
		static void Sync ()
		{
			if (syncFrame == Engine.frameCount && syncVersion == version) return;
			syncFrame = Engine.frameCount;
			syncVersion = version;
			live = registry.Where (c => c.Live).ToArray ();
			boxes = live.Select (c => c.bounds).ToArray ();
		}

		internal static IEnumerable<Collider> All () { Sync (); return live; }
		internal static IEnumerable<Collider> Solids (Collider self)
		{
			return All ().Where (c => !c.isTrigger && c.gameObject != self.gameObject && !(c is CharacterController) && c.GetComponent<Rigidbody> () == null);
		}

		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) { return Raycast (new Ray (origin, direction), out hit, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast (Ray ray, out RaycastHit hit, float maxDistance) { return Raycast (ray, out hit, maxDistance, DefaultRaycastLayers); }
		/// <summary>The nearest collider hit within maxDistance; colliders that contain the origin are skipped.</summary>
		public static bool Raycast (Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = new RaycastHit ();
			float best = maxDistance;
			bool found = false;
			Sync ();
			Collider[] cs = live;
			Bounds[] bs = boxes;
			for (int i = 0; i < cs.Length; i++) {
				Collider c = cs [i];
				if ((layerMask & 1 << c.gameObject.layer) == 0) continue;
				Bounds b = bs [i];
				float d;
				if (b.Contains (ray.origin) || !b.IntersectRay (ray, out d) || d > best) continue;
				best = d;
				found = true;
				hit = new RaycastHit { collider = c, point = ray.GetPoint (d) };
			}
			return found;
		}

		/// <summary>One physics step: bodies move, then trigger pairs get Enter/Stay/Exit.</summary>
		internal static void Simulate (float dt)
		{
			registry.RemoveAll (c => c.destroyed);
			foreach (var go in Engine.objects.ToArray ())
				foreach (var rb in go.components.OfType<Rigidbody> ().ToArray ()) rb.Simulate (dt);
			Changed ();
			Sync ();
			Collider[] cs = live;
			Bounds[] bs = boxes;
			var now = new HashSet<KeyValuePair<Collider, Collider>> ();
			for (int i = 0; i < cs.Length; i++)
				for (int j = i + 1; j < cs.Length; j++) {
					Collider a = cs [i], b = cs [j];
					if (!a.isTrigger && !b.isTrigger || a.gameObject == b.gameObject) continue;
					if (bs [i].Intersects (bs [j])) now.Add (new KeyValuePair<Collider, Collider> (a, b));
				}
			foreach (var p in now) Send (p, touching.Contains (p) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach (var p in touching.Where (p => !now.Contains (p)).ToArray ())
				if (p.Key && p.Value) Send (p, "OnTriggerExit");
			touching = now;
		}

		static void Send (KeyValuePair<Collider, Collider> p, string message)
		{
			Deliver (p.Key, p.Value, message);
			Deliver (p.Value, p.Key, message);
		}
		static void Deliver (Collider self, Collider other, string message)
		{
			if (!self || !other || !self.gameObject.activeInHierarchy) return;
			foreach (var c in self.gameObject.components.ToArray ()) {
				var b = c as MonoBehaviour;
				if (b != null && b.isEnabled && b.awoken && !b.destroyed) Engine.Call (b, message, other);
			}
		}
	}
}

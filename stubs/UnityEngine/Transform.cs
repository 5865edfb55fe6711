// Stand-in for the Unity engine's Transform: hierarchy, local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// An index out of range throws the list's ArgumentOutOfRangeException in this stub, where
	/// Unity throws its own exception for a child out of bounds.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform> ();
		internal Transform parentTransform;
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return parentTransform; } set { SetParent (value, true); } }
		public void SetParent (Transform p) { SetParent (p, true); }
		public void SetParent (Transform p, bool worldPositionStays)
		{
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			var before = Engine.ActiveStates (gameObject);
			if (parentTransform != null) parentTransform.children.Remove (this);
			parentTransform = p;
			if (p != null) {
				p.children.Add (this);
				gameObject.dontDestroy = false;
			}
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3 (Div (scale.x, ps.x), Div (scale.y, ps.y), Div (scale.z, ps.z));
			}
			Engine.ApplyActivation (before);
		}
		static float Div (float a, float b) { return b == 0 ? 0 : a / b; }
		public Transform root { get { var t = this; while (t.parentTransform != null) t = t.parentTransform; return t; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild (int i) { return children [i]; }
		public IEnumerator GetEnumerator () { return children.ToList ().GetEnumerator (); }
		/// <summary>A descendant by a path of child names, inactive ones included; a leading '/' starts from the scene's root objects.</summary>
		public Transform Find (string path)
		{
			Transform t = this;
			bool fromRoot = path.StartsWith ("/");
			foreach (var part in path.Split ('/')) {
				if (part.Length == 0) continue;
				var among = fromRoot ? Engine.Roots.Select (g => g.transform) : t.children;
				fromRoot = false;
				t = among.FirstOrDefault (c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		/// <summary>
		/// Multiplies the local scales up the parent chain component by component and ignores
		/// rotation; Unity derives lossyScale from the world matrix, so under a rotated parent with
		/// non-uniform scale the two can differ.
		/// </summary>
		public Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale (parentTransform.lossyScale, localScale); } }
		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint (localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint (value); }
		}
		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse (parentTransform.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler (value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation (value); } }
		public Vector3 TransformPoint (Vector3 p) { return position + rotation * Vector3.Scale (lossyScale, p); }
		public Vector3 InverseTransformPoint (Vector3 p)
		{
			Vector3 s = lossyScale, v = Quaternion.Inverse (rotation) * (p - position);
			return new Vector3 (Div (v.x, s.x), Div (v.y, s.y), Div (v.z, s.z));
		}
		public void Translate (Vector3 v, Space space) { position += space == Space.Self ? rotation * v : v; }
		public void LookAt (Transform target) { LookAt (target.position); }
		public void LookAt (Vector3 point)
		{
			Vector3 d = point - position;
			if (d.sqrMagnitude > 0) rotation = Quaternion.LookRotation (d);
		}
	}
}

// Stand-in for the iTween plug-in: MoveTo, ScaleTo, ScaleFrom, ShakePosition, ValueTo and FadeTo
// as a component on the tweened object, running over game time and sending onupdate and
// oncomplete (with oncompleteparams) by name.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeInQuad, easeInSine, easeOutSine, easeInOutSine, easeOutExpo }
	enum Kind { Move, Scale, Shake, Value, Fade }

	Kind kind;
	Hashtable args;
	float time = 1f, delay, elapsed;
	EaseType ease = EaseType.easeOutExpo;
	bool local, started;
	Vector3 from, to;
	float fromValue, toValue;

	public static Hashtable Hash (params object[] pairs)
	{
		var h = new Hashtable ();
		for (int i = 0; i + 1 < pairs.Length; i += 2) h [((string)pairs [i]).ToLowerInvariant ()] = pairs [i + 1];
		return h;
	}

	static void Launch (GameObject target, Hashtable args, Kind kind)
	{
		var t = target.AddComponent<iTween> ();
		t.kind = kind;
		t.args = args;
		if (args.Contains ("time")) t.time = ToFloat (args ["time"]);
		if (args.Contains ("delay")) t.delay = ToFloat (args ["delay"]);
		if (args.Contains ("easetype")) t.ease = (EaseType)args ["easetype"];
		t.local = args.Contains ("islocal") && (bool)args ["islocal"];
		if (kind == Kind.Scale && args.Contains ("from")) t.Begin ();
	}

	public static void MoveTo (GameObject target, Hashtable args) { Launch (target, args, Kind.Move); }
	public static void ScaleTo (GameObject target, Hashtable args) { Launch (target, args, Kind.Scale); }
	/// <summary>Sets the given scale at once and tweens back to the scale the object had.</summary>
	public static void ScaleFrom (GameObject target, Hashtable args) { args ["from"] = true; Launch (target, args, Kind.Scale); }
	public static void ShakePosition (GameObject target, Hashtable args) { Launch (target, args, Kind.Shake); }
	public static void ValueTo (GameObject target, Hashtable args) { Launch (target, args, Kind.Value); }
	public static void FadeTo (GameObject target, Hashtable args) { Launch (target, args, Kind.Fade); }

	static float ToFloat (object o) { return Convert.ToSingle (o); }

	Vector3 Target (Vector3 current)
	{
		Vector3 v = args.Contains ("position") ? (Vector3)args ["position"] : current;
		if (args.Contains ("x")) v.x = ToFloat (args ["x"]);
		if (args.Contains ("y")) v.y = ToFloat (args ["y"]);
		if (args.Contains ("z")) v.z = ToFloat (args ["z"]);
		return v;
	}

	Vector3 Position { get { return local ? transform.localPosition : transform.position; } set { if (local) transform.localPosition = value; else transform.position = value; } }

	void Begin ()
	{
		started = true;
		switch (kind) {
		case Kind.Move: from = Position; to = Target (from); break;
		case Kind.Scale:
			if (args.Contains ("from")) { to = transform.localScale; from = Target (to); transform.localScale = from; }
			else { from = transform.localScale; to = Target (from); }
			break;
		case Kind.Shake: from = Position; to = Target (Vector3.zero); break;
		case Kind.Value: fromValue = ToFloat (args ["from"]); toValue = ToFloat (args ["to"]); break;
		case Kind.Fade:
			// The fade sets the alpha of a UIWidget on the object, whereas iTween's FadeTo changes
			// the colour of the object's renderer materials.
			var w = GetComponent<UIWidget> ();
			fromValue = w != null ? w.alpha : 1f;
			toValue = args.Contains ("alpha") ? ToFloat (args ["alpha"]) : 0f;
			break;
		}
	}

	float Ease (float t)
	{
		switch (ease) {
		case EaseType.easeInQuad: return t * t;
		case EaseType.easeInSine: return 1 - Mathf.Cos (t * Mathf.PI / 2);
		case EaseType.easeOutSine: return Mathf.Sin (t * Mathf.PI / 2);
		case EaseType.easeInOutSine: return -0.5f * (Mathf.Cos (Mathf.PI * t) - 1);
		default: return t == 1 ? 1 : 1 - Mathf.Pow (2, -10 * t);
		}
	}

	void Update ()
	{
		if (delay > 0) { delay -= Time.deltaTime; return; }
		if (!started) Begin ();
		elapsed += Time.deltaTime;
		float p = time <= 0 ? 1 : Mathf.Clamp01 (elapsed / time), e = Ease (p);
		switch (kind) {
		case Kind.Move: Position = from + (to - from) * e; break;
		case Kind.Scale: transform.localScale = from + (to - from) * e; break;
		case Kind.Shake:
			float k = 1 - p;
			Position = p >= 1 ? from : from + new Vector3 (UnityEngine.Random.Range (-to.x, to.x) * k, UnityEngine.Random.Range (-to.y, to.y) * k, UnityEngine.Random.Range (-to.z, to.z) * k);
			break;
		case Kind.Value: Send ("onupdate", fromValue + (toValue - fromValue) * e); break;
		case Kind.Fade:
			var w = GetComponent<UIWidget> ();
			if (w != null) w.alpha = fromValue + (toValue - fromValue) * e;
			break;
		}
		if (p < 1) return;
		Destroy (this);
		Send ("oncomplete", args.Contains ("oncompleteparams") ? args ["oncompleteparams"] : null);
	}

	void Send (string key, object value)
	{
		if (!args.Contains (key)) return;
		// Messages always go to this object, and an oncompletetarget or onupdatetarget in args is
		// ignored; iTween sends to that target when one is given.
		gameObject.SendMessage ((string)args [key], value, SendMessageOptions.DontRequireReceiver);
	}
}

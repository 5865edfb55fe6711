// Stand-in for the NGUI plug-in: widgets and sprites keep their state (sprite name, depth, colour,
// size) and draw nothing; buttons run their onClick delegates when clicked and enabled; UICamera
// routes a click or drag to the touched object or to fallThrough; grids lay out, scroll views
// move by a drag and centre their nearest page, and tweens run over game time.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback ();
	readonly Callback callback;
	readonly MonoBehaviour target;
	readonly string methodName;
	public EventDelegate (Callback call) { callback = call; }
	/// <summary>A method of a component by name, as NGUI's inspector wires a button.</summary>
	public EventDelegate (MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }
	public bool Execute ()
	{
		if (callback != null) { callback (); return true; }
		if (!target) return false;
		// a method whose parameters are all optional gets their defaults
		var m = target.GetType ().GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault (x => x.Name == methodName && x.GetParameters ().All (p => p.IsOptional));
		if (m == null) { Debug.LogError ("EventDelegate: " + target.GetType ().Name + "." + methodName + " not found"); return false; }
		m.Invoke (target, m.GetParameters ().Select (p => p.DefaultValue).ToArray ());
		return true;
	}
	public static EventDelegate Add (List<EventDelegate> list, Callback callback)
	{
		var d = new EventDelegate (callback);
		list.Add (d);
		return d;
	}
	public static void Execute (List<EventDelegate> list) { foreach (var d in list.ToArray ()) d.Execute (); }
}

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth, width = 100, height = 100;
	public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate> ();
	public Color defaultColor = Color.white;
	string normal;
	/// <summary>The sprite shown in the normal state; setting it shows it.</summary>
	public string normalSprite {
		get { return normal; }
		set { normal = value; var s = GetComponent<UISprite> (); if (s != null) s.spriteName = value; }
	}

	void OnClick ()
	{
		if (!enabled) return;
		EventDelegate.Execute (onClick);
	}
}

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public GameObject current;
		public Vector2 pos, delta;
	}
	public static GameObject fallThrough;
	public static MouseOrTouch currentTouch = new MouseOrTouch ();
	public static int currentTouchID = -1;

	/// <summary>A touch at pos on go (or, when none, on fallThrough): OnPress(true), OnPress(false), OnClick.</summary>
	public static void Click (GameObject go, Vector2 pos)
	{
		Input.mousePosition = pos;
		Touch (go, new MouseOrTouch { current = go, pos = pos }, null, "OnClick");
	}

	/// <summary>A drag by delta over go (or fallThrough): OnPress(true), OnDrag(delta), OnPress(false).</summary>
	public static void Drag (GameObject go, Vector2 delta)
	{
		Touch (go, new MouseOrTouch { current = go, delta = delta }, "OnDrag", null);
	}

	static void Touch (GameObject go, MouseOrTouch touch, string whilePressed, string afterRelease)
	{
		currentTouchID = 0;
		currentTouch = touch;
		var target = go ?? fallThrough;
		Send (target, "OnPress", true);
		Send (target, whilePressed, touch.delta);
		Send (target, "OnPress", false);
		Send (target, afterRelease, null);
		currentTouchID = -1;
	}

	static void Send (GameObject target, string message, object argument)
	{
		if (target && message != null) target.SendMessage (message, argument, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public void AddChild (Transform t)
	{
		t.parent = transform;
		Reposition ();
	}
	/// <summary>Lays the children out in a row, one cell apart.</summary>
	public void Reposition ()
	{
		int i = 0;
		foreach (Transform child in transform)
			if (child.gameObject.activeSelf) child.localPosition = new Vector3 (cellWidth * i++, 0, 0);
	}
}

public class UICenterOnChild : MonoBehaviour
{
	public GameObject centeredObject { get; private set; }
	void Start () { if (centeredObject == null && transform.childCount > 0) centeredObject = transform.GetChild (0).gameObject; }
	/// <summary>Centres the scroll view on the active child nearest its centre.</summary>
	public void Recenter ()
	{
		Vector3 centre = GetComponentInParent<UIScrollView> ().Centre;
		var nearest = transform.Cast<Transform> ().Where (c => c.gameObject.activeInHierarchy).OrderBy (c => (c.position - centre).sqrMagnitude).FirstOrDefault ();
		if (nearest != null) CenterOn (nearest);
	}
	/// <summary>Moves the scroll view so that target stands at its centre; when it stops there the scroll view says so.</summary>
	public void CenterOn (Transform target)
	{
		centeredObject = target == null ? null : target.gameObject;
		var view = GetComponentInParent<UIScrollView> ();
		if (view == null) return;
		if (target != null) view.transform.position += view.Centre - target.position;
		if (view.onStoppedMoving != null) view.onStoppedMoving ();
	}
}

/// <summary>Moves its content (itself, as NGUI's panel does) by each drag; on release its UICenterOnChild centres the nearest child.</summary>
public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragNotification ();
	public OnDragNotification onStoppedMoving;
	Vector3 start;
	public UICenterOnChild centerOnChild { get { return GetComponentInChildren<UICenterOnChild> (true); } }
	/// <summary>The view's centre: where the scroll view stood at first.</summary>
	internal Vector3 Centre { get { return transform.parent == null ? start : transform.parent.TransformPoint (start); } }
	void Awake () { start = transform.localPosition; }
	void OnDrag (Vector2 delta) { transform.localPosition += new Vector3 (delta.x, delta.y, 0); }
	void OnPress (bool pressed) { if (!pressed && centerOnChild != null) centerOnChild.Recenter (); }
}

/// <summary>Base of NGUI's tweens: from → to over duration while enabled.</summary>
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	float factor;
	bool forward = true;
	public void Play () { Play (true); }
	public void Play (bool playForward) { forward = playForward; enabled = true; }
	public void ResetToBeginning () { factor = forward ? 0 : 1; Apply (factor); }
	void Update ()
	{
		factor = Mathf.Clamp01 (factor + (forward ? 1 : -1) * Time.deltaTime / Math.Max (duration, 1e-4f));
		Apply (factor);
		if (factor == (forward ? 1 : 0)) enabled = false;
	}
	protected abstract void Apply (float f);
}

public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;
	protected override void Apply (float f) { var w = GetComponent<UIWidget> (); if (w != null) w.alpha = Mathf.Lerp (from, to, f); }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void Apply (float f) { transform.localScale = Vector3.Lerp (from, to, f); }
}

/// <summary>Sets its target active (or inactive) when its object is clicked.</summary>
public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;
	void OnClick () { if (target != null) target.SetActive (state); }
}

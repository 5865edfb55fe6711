// Stand-in for the WebViewObject plug-in (a native web view over the game): it keeps its URL,
// margins and visibility and logs them; nothing is shown.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	public string url { get; private set; }
	public int[] margins { get; private set; }
	public bool visibility { get; private set; }

	/// <summary>Nothing is shown, so the page never calls cb back.</summary>
	public void Init (Action<string> cb = null) { }
	public void LoadURL (string newUrl) { url = newUrl; Debug.Log ("WebViewObject.LoadURL: " + newUrl); }
	public void SetMargins (int left, int top, int right, int bottom)
	{
		margins = new[] { left, top, right, bottom };
		Debug.Log ("WebViewObject.SetMargins: " + left + "," + top + "," + right + "," + bottom);
	}
	public void SetVisibility (bool v) { visibility = v; }
}

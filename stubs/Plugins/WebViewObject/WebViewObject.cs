// Stand-in for the WebViewObject plug-in (a native web view over the game): it keeps its URL,
// margins and visibility and logs them; nothing is shown.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	Action<string> callback;
	public string url { get; private set; }
	public int[] margins { get; private set; }
	public bool visibility { get; private set; }

	public void Init (Action<string> cb = null) { callback = cb; }
	public void LoadURL (string newUrl) { url = newUrl; Debug.Log ("WebViewObject.LoadURL: " + newUrl); }
	public void SetMargins (int left, int top, int right, int bottom)
	{
		margins = new[] { left, top, right, bottom };
		Debug.Log ("WebViewObject.SetMargins: " + left + "," + top + "," + right + "," + bottom);
	}
	public void SetVisibility (bool v) { visibility = v; }
	public void EvaluateJS (string js) { if (callback != null) callback (js); }
}

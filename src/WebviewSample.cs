/*
 * Opens a URL in a WebViewObject overlay with fixed margins, creating the host object on first
 * use; Init is called again on each open, and Close destroys the host object.
 */
using UnityEngine;

public class WebviewSample : MonoBehaviour
{
	WebViewObject webViewObject;

	// Use this for initialization
	void Start ()
	{
	
	}

	public void OpenURL (string url = "https://yahoo.com/")
	{
		if (GameObject.Find ("WebViewObject") == null) {
			webViewObject = (new GameObject ("WebViewObject")).AddComponent<WebViewObject> (); 			
		}
		webViewObject.Init (msg => {
			Debug.Log (msg);
		});
		webViewObject.LoadURL (url);
		webViewObject.SetMargins (30, 10, 30, 100);
		webViewObject.SetVisibility (true);
	}

	// Delete webVIew
	public void Close ()
	{			
		if (webViewObject != null) {
			Destroy (webViewObject.gameObject);
		}
	}

}

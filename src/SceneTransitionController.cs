/*
 * Covers the screen with a one-pixel black texture whose alpha iTween animates. Start fades it
 * from opaque to clear, and FadeIn(scene) fades to opaque, loads that scene by name, then fades
 * out again. tweenNow is true while updates arrive and false after a fade completes.
 */
using UnityEngine;

public class SceneTransitionController : MonoBehaviour
{

		Texture2D texture;   
		Color textureColor = Color.black;
		float alpha = 1.0f;
		public bool tweenNow = false;

		void Awake ()
		{
				textureColor.a = 1.0f;
				texture =  new Texture2D (1, 1, TextureFormat.ARGB32, false);
				texture.SetPixel (0, 0, textureColor);
				texture.Apply ();
		}

		void OnGUI ()
		{
				// GUI.color tints the stretched texture, so textureColor.a alone decides how much
				// of the screen is hidden.
				GUI.color = textureColor;
				GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), texture);
		}

		// Use this for initialization
		void Start ()
		{
				FadeOut ();
		}


		public void FadeOut ()
		{
				iTween.ValueTo (gameObject, iTween.Hash ("from", 1, "to", 0, "time", 0.8f, "onupdate", "fadeUpdateHandler", "oncomplete", "fadeOutComplete"));
		}

		public void FadeIn (string funcSt)
		{
				// The scene name travels through oncompleteparams and arrives as fadeComplete's
				// message.
				iTween.ValueTo (gameObject, iTween.Hash ("from", 0, "to", 1, "time", 0.8f, "onupdate", "fadeUpdateHandler", "oncomplete", "fadeComplete", "oncompleteparams", funcSt));
		}
	
		void fadeUpdateHandler (float value)
		{
				alpha = value;
				textureColor.a = alpha;
				tweenNow = true;
		}

		void fadeComplete (string message)
		{
				Debug.Log (message);
				Application.LoadLevel (message);
				FadeOut ();
				tweenNow = false;		
		}
	
		void fadeOutComplete ()
		{
				tweenNow = false;
		}

}

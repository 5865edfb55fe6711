using UnityEngine;

/// <summary>
/// Quit dialog buttons; input with more than one touch is ignored so multi-finger taps do nothing.
/// </summary>
public class GameQuitController : MonoBehaviour
{
		// Use this for initialization
		void Start ()
		{
		}
		
		// Update is called once per frame
		void Update ()
		{
		
		}
		
		public void GameQuitYesOnClick ()
		{
				if (Input.touchCount > 1) {
						return;
				}

				Application.Quit ();
		}
		
		public void GameQuitNoOnClick ()
		{
				if (Input.touchCount > 1) {
						return;
				}
				// Hides the dialog by moving it to x = -1300, the off-screen spot
				// BackButtonController also uses.
				transform.localPosition = new Vector3 (-1300, 0, 0);
		}
}

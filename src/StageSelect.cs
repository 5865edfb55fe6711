using UnityEngine;
using System.Collections;

/// <summary>
/// StandBy's UI Root: the how-to popup is hidden while it is not open, so the back key can tell
/// whether to close it or to go back to Title.
/// </summary>
public class StageSelect : MonoBehaviour
{
	public GameObject HowtoPlayPopup;

	IEnumerator Start ()
	{
		// The popup's controller sets itself up in its own Start first.
		yield return null;
		HowtoPlayPopup.SetActive (false);
	}

	public void Close ()
	{
		HowtoPlayPopup.GetComponent<HowtoPlayController> ().Close ();
		// Hidden once its 0.5 s close has run.
		Invoke ("hidePopup", 0.5f);
	}

	void hidePopup ()
	{
		HowtoPlayPopup.SetActive (false);
	}
}

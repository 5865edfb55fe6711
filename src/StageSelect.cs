using UnityEngine;

/// <summary>
/// StandBy's UI Root: closes the how-to popup for the back key.
/// </summary>
public class StageSelect : MonoBehaviour
{
	public GameObject HowtoPlayPopup;

	public void Close ()
	{
		HowtoPlayPopup.GetComponent<HowtoPlayController> ().Close ();
	}
}

using UnityEngine;
using System.Collections;

/// <summary>
/// Sends a GET and waits for it; a CommonData beside it gets the answer as its cross-promotion list.
/// </summary>
public class Wrapper : MonoBehaviour
{
	public bool IsDone { get; private set; }

	public WWW GET (string url)
	{
		IsDone = false;
		WWW www = new WWW (url);
		StartCoroutine (WaitForRequest (www));
		return www;
	}

	IEnumerator WaitForRequest (WWW www)
	{
		yield return www;
		if (www.error == null) {
			Debug.Log ("WWW Ok!: " + www.text);
			CommonData data = GetComponent<CommonData> ();
			if (data != null) {
				data.SetCrossPromoList (www.text);
			}
		} else {
			Debug.Log ("WWW Error: " + www.error);
		}
		IsDone = true;
	}
}

/*
 * Shows the how-to-play panel, which opens by scaling up along y and closes by scaling back down,
 * and pages between two lists with next and previous buttons. Start flattens the panel and finds
 * the two buttons and two lists among its descendants, so Open, Close and both click handlers rely
 * on Start having run. Every open resets to the first page, and each action plays the button sound
 * first.
 */
using UnityEngine;
using System.Collections;

public class HowtoPlayController : MonoBehaviour {

	private static HowtoPlayController _instance;

	GameObject NextButton;
	GameObject PreviewButton;
	GameObject HotoPlayList1;
	GameObject HotoPlayList2;
	
	public static HowtoPlayController Instance
	{
		get { return _instance; }
	}
	
	void Awake()
	{
		// Only the first instance becomes Instance; later ones are kept but never exposed through
		// it.
		if (!_instance) {
			_instance = this;			
		}
	}
	
	// Use this for initialization
	void Start () {
		// Keeps the panel almost flat, so it stays out of sight until Open scales it up.
		gameObject.transform.localScale = new Vector3(1,0.0001f,1);
		NextButton = gameObject.FindDeep("NextButton", true);
		PreviewButton = gameObject.FindDeep("PreviewButton", true);
		HotoPlayList1 = gameObject.FindDeep("HotoPlayList1", true);
		HotoPlayList2 = gameObject.FindDeep("HotoPlayList2", true);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	//Open ways of play menu
	//Change the object size to (1,1,1)
	public void Open() {
		StartCoroutine(iOpening (0.5f));
	}
	
	/// <summary>
	/// 開いていく
	/// </summary>
	/// <returns>The opening.</returns>
	/// <param name="seconds">Seconds.</param>
	private IEnumerator iOpening(float seconds) {

		AudioManager.Instance.ButtonSE();
		gameObject.SetActive(true);
		
		NextButton.SetActive(true);
		PreviewButton.SetActive(false);
		HotoPlayList1.SetActive(true);
		HotoPlayList2.SetActive(false);
		
		gameObject.transform.localScale = Vector3.one;
		// The scale is set to full first so that ScaleFrom can animate from y 0.1 back up to it
		// over the given seconds.
		iTween.ScaleFrom(gameObject, iTween.Hash("y",0.1f, "time", seconds, "easetype", iTween.EaseType.easeOutExpo));
	
		yield return new WaitForSeconds(seconds * 0.5f);
	}
	
	//Close the ways of playing menu
	public void Close() {
		StartCoroutine(iClosing (0.5f));
	}

	/// <summary>
	/// 閉じていく
	/// </summary>
	/// <returns>The closing.</returns>
	/// <param name="seconds">Seconds.</param>
	private IEnumerator iClosing(float seconds) {
		
		AudioManager.Instance.ButtonSE();
		
		// Closing only shrinks y to 0.0001; the object stays active.
		iTween.ScaleTo(gameObject, iTween.Hash("y",0.0001f, "time", seconds, "easetype", iTween.EaseType.easeOutExpo));

		yield return new WaitForSeconds(seconds * 0.5f);
	}
	
	
	public void OnClickedNextButton() {
		
		AudioManager.Instance.ButtonSE();
		
		NextButton.SetActive(false);
		PreviewButton.SetActive(true);
		HotoPlayList1.SetActive(false);
		HotoPlayList2.SetActive(true);
	}

	public void OnClickedPreviewButton() {
		AudioManager.Instance.ButtonSE();
		
		NextButton.SetActive(true);
		PreviewButton.SetActive(false);
		HotoPlayList1.SetActive(true);
		HotoPlayList2.SetActive(false);
	}

}

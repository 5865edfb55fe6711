using UnityEngine;
using System.Collections;

/// <summary>
/// The battle tutorial's view: shown over the battle until the player taps it, once; and the skill
/// mask shown on the first skill ever.
/// </summary>
public class TutorialUIPanel : MonoBehaviour
{
	private static TutorialUIPanel _instance;
	public GameObject view;
	public GameObject skillMask;
	private bool tapped;

	public static TutorialUIPanel Instance {
		get { return _instance; }
	}

	void Awake ()
	{
		if (!_instance) {
			_instance = this;
		}
	}

	public void SetActiveView (bool active)
	{
		view.SetActive (active);
		skillMask.SetActive (false);
	}

	public void TutorialBattleCoroutine ()
	{
		if (ResultData.Instance.IsTutorialCleaed ()) {
			return;
		}
		StartCoroutine (tutorialBattle ());
	}

	IEnumerator tutorialBattle ()
	{
		SetActiveView (true);
		TutorialTextPanel.Instance.SetActiveView (true);
		yield return StartCoroutine (waitTap ());
		SetActiveView (false);
		TutorialTextPanel.Instance.SetActiveView (false);
		ResultData.Instance.SetTutorialCleaed (true);
	}

	public void TutorialSkillMaskAppear ()
	{
		if (ResultData.Instance.CheckFirstSkillGet ()) {
			StartCoroutine (skillMaskAppear ());
		}
	}

	IEnumerator skillMaskAppear ()
	{
		skillMask.SetActive (true);
		yield return StartCoroutine (waitTap ());
		skillMask.SetActive (false);
	}

	IEnumerator waitTap ()
	{
		tapped = false;
		while (!tapped) {
			yield return null;
		}
	}

	/// <summary>
	/// NGUI sends the tap on the panel here.
	/// </summary>
	void OnClick ()
	{
		tapped = true;
	}
}

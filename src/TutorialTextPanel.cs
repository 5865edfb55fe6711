using UnityEngine;

/// <summary>
/// The tutorial's text, shown and hidden with the tutorial view.
/// </summary>
public class TutorialTextPanel : MonoBehaviour
{
	private static TutorialTextPanel _instance;
	public GameObject view;

	public static TutorialTextPanel Instance {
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
	}
}

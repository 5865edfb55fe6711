/*
 * Hooks the UIButton's click to a handler that moves the game to standby through CommonData,
 * unless more than one finger is touching.
 */
using UnityEngine;

using SolreLix;

public class StartButtonClickListener : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		UIButton button = this.gameObject.GetComponent<UIButton>();
		EventDelegate.Add(button.onClick, new EventDelegate.Callback(OnClick));
	}

	private void OnClick()
	{
		if (Input.touchCount > 1) {
			return;
		}
		LoadNextScene();
	}

	private void LoadNextScene()
	{
		CommonData.Instance.GoStandBy();
	}
}

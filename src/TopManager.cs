/*
 * Starts the title music and logs a Title event. Each frame it hides the cross-promo button once
 * CommonData is done with no list, and shows it when the list is non-empty.
 */
using UnityEngine;

using UniRx;

public class TopManager : MonoBehaviour
{
	private GameObject CrossPromoButton;

	void Start()
	{
		AudioManager.Instance.PlayBGM("bgm_top_00");

        FlurryManager.logEvent ("Title");

		CrossPromoButton = GameObject.Find("CrossPromoButton");

	}

	void Update()
	{
		if(CommonData.Instance.IsDone () && CommonData.Instance.CrossPromoList == null){
			CrossPromoButton.SetActive(false);
		}else if(CommonData.Instance.CrossPromoList != null && CommonData.Instance.CrossPromoList.Count > 0){
			CrossPromoButton.SetActive(true);
		}
}

}

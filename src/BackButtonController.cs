/*
 * Maps the Escape key (the Android back button) to a back action that depends on the loaded scene.
 * On the title scene it closes the cross-promotion list or the privacy-policy popup, and when
 * neither is open it toggles the quit dialog. On the stand-by scene it closes the how-to-play
 * popup or returns to the title. In the slot battle scene it hands the press to PopupUIRoot.
 */
using UnityEngine;

public class BackButtonController : MonoBehaviour
{
		bool buttonDown;
		GameObject uiroot;

		// Use this for initialization
		void Start ()
		{
				GameObject root = GameObject.Find ("/UI Root");
		}

		// Update is called once per frame
		void Update ()
		{
				if (Input.GetKeyDown (KeyCode.Escape)) {
						switch (Application.loadedLevelName) {
						case "Title":
								// The root is looked up again on each press and not cached, so
								// every scene must have a top-level object with exactly this name.
								uiroot = GameObject.Find ("/UI Root");
								Transform CrossPromoAppList = uiroot.transform.Find ("CrossPromoAppList");
								Transform PrivacyPolicyPopup = uiroot.transform.Find ("PrivacyPolicyPopup");
								GameObject GameQuit = uiroot.transform.Find ("GameQuit").gameObject;

								// The checks run in priority order: the promo list first, then the
								// privacy popup, and the quit dialog only when neither is active.
								if (CrossPromoAppList.gameObject.activeSelf) {
										uiroot.GetComponent<TitleUIRoot> ().CloseCrossPromo ();
								} else if (PrivacyPolicyPopup.gameObject.activeSelf) {
										uiroot.GetComponent<TitleUIRoot> ().ClosePrivacyPolicy ();
								} else {
										// The quit dialog is shown by moving it to the origin and
										// hidden by parking it at x = -1300, the same spot
										// GameQuitController's No button uses, so presses
										// alternate between show and hide.
										if (GameQuit.transform.localPosition == Vector3.zero) {
												GameQuit.transform.localPosition = new Vector3 (-1300, 0, 0);
										} else {
												GameQuit.transform.localPosition = Vector3.zero;
										}
								}
								break;
						
						case "StandBy":
								uiroot = GameObject.Find ("/UI Root");
								if (uiroot.GetComponent<StageSelect> ().HowtoPlayPopup.activeSelf) {
										uiroot.GetComponent<StageSelect> ().Close ();
								} else {
										CommonData.Instance.GoTitle ();
								}
								break;
						
						case "SlotBattle":

								PopupUIRoot.Instance.BackButtonAction ();
								break;
						}
				}
		}
}

/*
 * Debug screen for Google Play Games. Start activates the platform. While CommonData's debug flag
 * is on, OnGUI draws buttons to sign in or out, open the achievements list and unlock four test
 * achievements. Nothing is drawn during a sign-in attempt. Button sizes and positions are
 * fractions of the screen, so the layout scales with resolution.
 */
using UnityEngine;
using GooglePlayGames;

public class GooglePlayGamesServicesTest : MonoBehaviour
{
    public GooglePlayGamesServicesTest()
    {
    }

	private static readonly float FontSizeMult = 0.03f;

    private void Start()
    {
        GPGSManager.Instance.Init();
    }

    private void OnGUI()
    {
		if(CommonData.Instance.isDebug){
			// Fonts are 3% of screen height: 1920 pixels gives (int)57.6 = 57.
			GUI.skin.button.fontSize = (int)(FontSizeMult * Screen.height);
			GUI.skin.label.fontSize = (int)(FontSizeMult * Screen.height);
			
			bool authenticating = GPGSManager.Instance.Authenticating;
	
			if (authenticating)
			{
				return;
			}
	
			SignInOut();
			ShowAchievements();
			UnlockAchievements();
		}
    }

    private void SignInOut()
    {
        bool authenticated = GPGSManager.Instance.Authenticated;
        // The label and the action both come from the state read once per frame, so one click
        // either signs in or signs out.
        string buttonLabel = !authenticated ? "Authenticate" : "Sign Out";

		var rect = new Rect (10.0f, 0.2f * Screen.height,
		                    0.45f * Screen.width, 0.125f * Screen.height);
		if (GUI.Button (rect, buttonLabel)) {
			if (!authenticated) {
				GPGSManager.Instance.SignIn ();
			} else {
				GPGSManager.Instance.SignOut ();
			}
		}
    }

	/// <summary>
	/// 実績一覧表示テスト用
	/// </summary>
    private void ShowAchievements()
    {
		Rect rect = new Rect (10.0f, 0.4f * Screen.height,
		                     0.7f * Screen.width, 0.125f * Screen.height);
		    if (GUI.Button (rect, "Show Achievements")) {
			    OnClickedShowAchievement ();
		}
	}

	public void OnClickedShowAchievement () {
		GPGSManager.Instance.ShowAchievementsUI ();
	}

	/// <summary>
	/// 実績解除テスト用
	/// </summary>
    private void UnlockAchievements()
    {
		Rect rect1 = new Rect (10.0f, 0.6f * Screen.height,
		                      0.15f * Screen.width, 0.125f * Screen.height);
		    // Buttons are 15% of the width and step by 17%, leaving 2% gaps: on a 1000-pixel
		    // screen the four used ones start at x 10, 180, 350 and 520.
		    Rect rect2 = new Rect (10.0f + 0.17f * Screen.width, 0.6f * Screen.height,
		                      0.15f * Screen.width, 0.125f * Screen.height);
		    Rect rect3 = new Rect (10.0f + 0.34f * Screen.width, 0.6f * Screen.height,
		                      0.15f * Screen.width, 0.125f * Screen.height);
		    Rect rect4 = new Rect (10.0f + 0.51f * Screen.width, 0.6f * Screen.height,
		                      0.15f * Screen.width, 0.125f * Screen.height);
		    Rect rect5 = new Rect (10.0f + 0.68f * Screen.width, 0.6f * Screen.height,
		                      0.15f * Screen.width, 0.125f * Screen.height);
		    if (GUI.Button (rect1, "1")) {
			    GPGSManager.Instance.UnlockAchievement ("YOUR_ACHIEVEMENT_ID_1");
		}
		    if (GUI.Button (rect2, "2")) {
			    GPGSManager.Instance.UnlockAchievement ("YOUR_ACHIEVEMENT_ID_2");
		}
		    if (GUI.Button (rect3, "3")) {
			    GPGSManager.Instance.UnlockAchievement ("YOUR_ACHIEVEMENT_ID_3");
		}
		    if (GUI.Button (rect4, "4")) {
			    GPGSManager.Instance.UnlockAchievement ("YOUR_ACHIEVEMENT_ID_4");
		}
	}
}

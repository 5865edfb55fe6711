/*
 * A single, eagerly created wrapper around Unity's Social API backed by Google Play Games. It
 * activates the platform, signs the user in or out and reports achievements. Authenticated reads
 * the live sign-in state from Social.Active, and achievement calls do nothing when signed out.
 * SignOut and IncrementAchievement cast Social.Active to PlayGamesPlatform, so Activate must have
 * run first, through Init or Authenticate.
 */
using UnityEngine;
using GooglePlayGames;

public class GPGSManager
{
	private GPGSManager() { }
	private static readonly bool PlayGamesDebugLogEnabled = true;
	private static GPGSManager sInstance = new GPGSManager();
	private bool mAuthenticating = false;
	private bool m_isInit = false;

	public delegate void onAuthenticateDone();
	public static GPGSManager Instance
	{
		get { return sInstance; }
	}

	public void Authenticate(onAuthenticateDone callback)
	{
		// Set before anything else, so even a failed attempt marks the manager as initialised.
		m_isInit = true;

		try {
			Debug.Log("Authenticate");
			PlayGamesPlatform.Instance.GetHashCode();
			Debug.Log("GetHashCode");
			PlayGamesPlatform.Activate();
			Debug.Log("Activate");

			// The callback runs whether sign-in succeeds or fails, and the catch runs it too, so
			// callers can refresh their state either way.
			Social.localUser.Authenticate((bool success) => {
				Debug.Log("PlayGamesPlatform login: " + success);
				if (success) {
					mAuthenticating = false;
					callback();
				} else {
					callback();
				}
			});
		} catch {
			callback();
		}
	}

	public bool IsInit{
		get { return m_isInit; }
		set { m_isInit = value; }
	}

	public void Init(){
		//デバック用 本番ではfalse
		PlayGamesPlatform.DebugLogEnabled = PlayGamesDebugLogEnabled;
		PlayGamesPlatform.Activate();
	}

	/// <summary>
	/// ログイン
	/// </summary>
	public void SignIn()
	{
		if (Authenticated || mAuthenticating)
		{
			Debug.LogWarning("Ignoring repeated call to Authenticate().");
			return;
		}

		// Set before the request so repeated calls are ignored until the result arrives.
		mAuthenticating = true;

		Social.localUser.Authenticate((bool success) => {
			mAuthenticating = false;

			if (success)
			{
			}
			else
			{
				Debug.LogWarning("Failed to sign in with Google Play Games.");
			}
		});
	}

	/// <summary>
	/// ログアウト
	/// </summary>
	public void SignOut()
	{
		if (!Authenticated){
			return;
		}

		//サインアウトを実行
		((PlayGamesPlatform)Social.Active).SignOut();
	}


	/// <summary>
	/// 実績の解除
	/// </summary>
	/// <param name="achId">実績ID</param>
	public void UnlockAchievement(string achId)
	{
		if (Authenticated) {
			// Progress of 100.0 reports the achievement as fully unlocked.
			Social.ReportProgress (achId, 100.0, (bool success) => {
			});
		}
	}

	/// <summary>
	/// 実績の段階解除
	/// </summary>
	/// <param name="achId">実績ID</param>
	/// <param name="steps">進行度</param>
	public void IncrementAchievement(string achId, int steps)
	{
		if (Authenticated) {
			((PlayGamesPlatform)Social.Active).IncrementAchievement (achId, steps, (bool success) => {
			});
		}
	}

	/// <summary>
	/// ポップアップで実績一覧を表示
	/// </summary>
	public void ShowAchievementsUI()
	{
		if (Authenticated) {
			Social.ShowAchievementsUI ();
		}
	}

	/// <summary>
	/// 認証中かどうかを返却
	/// </summary>
	public bool Authenticating {
		get { return mAuthenticating; }
	}

	/// <summary>
	/// Googleログイン済か
	/// </summary>
	public bool Authenticated {
		get { return Social.Active.localUser.authenticated; }
	}
}

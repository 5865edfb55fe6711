// Stand-in for the Google Play Games plug-in: sign-in succeeds for a local user, sign-out clears it,
// achievements are logged.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		static PlayGamesPlatform instance;
		static PlayGamesPlatform () { Engine.Resetting += () => instance = null; }
		public static bool DebugLogEnabled { get; set; }
		public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform ()); } }
		public static PlayGamesPlatform Activate () { Social.Active = Instance; return Instance; }

		public ILocalUser localUser { get { return this; } }
		public bool authenticated { get; private set; }
		public string userName { get { return authenticated ? "Local Player" : ""; } }
		public string id { get { return authenticated ? "local" : ""; } }
		/// <summary>
		/// Unlike the plug-in, which goes through Google Play sign-in and can call back with false,
		/// this sets authenticated and calls back with true at once.
		/// </summary>
		public void Authenticate (Action<bool> callback)
		{
			authenticated = true;
			Debug.Log ("PlayGamesPlatform: signed in");
			callback (true);
		}
		public void SignOut () { authenticated = false; Debug.Log ("PlayGamesPlatform: signed out"); }
		public void ReportProgress (string achievementID, double progress, Action<bool> callback)
		{
			Debug.Log ("PlayGamesPlatform.ReportProgress: " + achievementID + " " + progress);
			callback (authenticated);
		}
		public void IncrementAchievement (string achievementID, int steps, Action<bool> callback)
		{
			Debug.Log ("PlayGamesPlatform.IncrementAchievement: " + achievementID + " " + steps);
			callback (authenticated);
		}
		public void ShowAchievementsUI () { Debug.Log ("PlayGamesPlatform.ShowAchievementsUI"); }
	}
}

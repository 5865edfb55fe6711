// Stand-in for the SocialConnector plug-in (the device's share sheet): a share is logged.
using UnityEngine;

public static class SocialConnector
{
	public static void Share (string text) { Share (text, null, null); }
	public static void Share (string text, string url) { Share (text, url, null); }
	public static void Share (string text, string url, string textureUrl)
	{
		Debug.Log ("SocialConnector.Share: " + text + " | " + url + (textureUrl == null ? "" : " | " + textureUrl));
	}
}

/*
 * Example scene that sets the default file-manager and localize configs, calls T.ClearCatalog,
 * then appends the results of several T.Get lookups, singular and plural, to the LoggerText UI
 * text.
 */
using UnityEngine;
using Lorroren.Localize;
using Lorroren.FileManager;
using UnityEngine.UI;
using System.IO;

public class GetTextExampleScene : MonoBehaviour {

	private Text logText;
	public string LocalesDir;

	// Use this for initialization
	void Start () {
		
		FileManagerConfigManager.SetConfig (new FileManagerDefaultConfig());

		LocalizeConfigManager.SetConfig (new LocalizeConfigDefault ());
		T.ClearCatalog ();

		logText = GameObject.Find ("LoggerText").GetComponent<Text> ();
		logText.text = string.Empty;

		// Only this first call passes a directory (streaming assets plus locales) along with the
		// messages name; the later calls pass just the name or nothing at all.
		logText.text += T.Get (Path.Combine(Application.streamingAssetsPath, "locales"), "messages").GetString("テスト") + "\n";
		logText.text += T.Get ("messages").GetPluralString("{0}時間", "{0}時間", 5, 5) + "\n";
		logText.text += T.Get ().GetString ("おはよう") + "\n";
		logText.text += T.Get ().GetString ("ありがとう") + "\n";
		logText.text += T.Get ().GetPluralString("{0}分", "{0}分", 1, 1) + "\n";
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void BackButton_OnClicked()
	{
		Application.LoadLevel("LocalizeSuiteExampleTopScene");
	}
}

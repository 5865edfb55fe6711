/*
 * Checks how ResultData keeps scores, distance and tutorial flags in PlayerPrefs, each test
 * starting from Play.Start on the Title scene with a fresh engine and data path.
 */
using UnityEngine;
using Xunit;

public class ResultDataTests
{
	static ResultData Fresh ()
	{
		Play.Start ("Title");
		return ResultData.Instance;
	}

	/// <summary>
	/// MISSION holds the top three scores highest first, joined by commas; 15 enters between 20 and
	/// 12, while 15 again and 10 do not beat the third and change nothing. DISTANCE keeps the last
	/// value passed, 42, though 300 came first.
	/// </summary>
	[Fact]
	public void RecordsKeepTheTopThree ()
	{
		var data = Fresh ();
		Assert.Equal (new[] { 0, 0, 0 }, data.GetResultData ());
		data.SetResultData (12, 300);
		Assert.Equal ("12,0,0", PlayerPrefs.GetString ("MISSION"));
		data.SetResultData (20, 10);
		data.SetResultData (15, 10);
		Assert.Equal ("20,15,12", PlayerPrefs.GetString ("MISSION"));
		data.SetResultData (17, 10);
		Assert.Equal ("20,17,15", PlayerPrefs.GetString ("MISSION"));
		data.SetResultData (15, 42);
		data.SetResultData (10, 42);
		Assert.Equal ("20,17,15", PlayerPrefs.GetString ("MISSION"));
		Assert.Equal (42, PlayerPrefs.GetInt ("DISTANCE"));
		// A stored list with one entry reads back padded with zeros.
		PlayerPrefs.SetString ("MISSION", "9");
		Assert.Equal (new[] { 9, 0, 0 }, data.GetResultData ());
	}

	/// <summary>
	/// CheckFirstSkillGet is true only on its first call. SetTutorialCleaed(false) stores "0", and
	/// an unknown stored value such as "2" does not count as cleared.
	/// </summary>
	[Fact]
	public void FirstSkillAndTutorialFlags ()
	{
		var data = Fresh ();
		Assert.True (data.CheckFirstSkillGet ());
		Assert.False (data.CheckFirstSkillGet ());
		Assert.True (data.IsTutorialFirst ());
		Assert.False (data.IsTutorialCleaed ());
		data.SetTutorialCleaed (false);
		Assert.Equal ("0", PlayerPrefs.GetString (data.TUTORIAL_VISIBLE));
		Assert.False (data.IsTutorialCleaed () || data.IsTutorialFirst ());
		data.SetTutorialCleaed (true);
		Assert.True (data.IsTutorialCleaed ());
		PlayerPrefs.SetString (data.TUTORIAL_VISIBLE, "2");
		Assert.False (data.IsTutorialCleaed ());
	}
}

using UnityEngine;
using Xunit;

public class TitleTests
{
	[Fact]
	public void TitlePlaysItsBgm ()
	{
		Play.Start ("Title");
		Play.Wait (0.1f);
		Assert.Equal ("bgm_top_00", AudioManager.Instance.bgmSource.clip.name);
		Assert.True (AudioManager.Instance.bgmSource.isPlaying);
	}
}

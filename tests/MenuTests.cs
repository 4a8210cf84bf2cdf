/*
 * Checks the Title menu and the guide screens: Game and Free pass through the next level before
 * loading, Banner opens a page without loading, ads hide every 30 seconds, and overlay sizes
 * follow the screen.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void TitleMenuLeadsThroughGuideIntoChosenLevel()
	{
		// GM counters are static and outlive a Player, so each test resets the one it depends on.
		GM.countGame = 0;
		Player p = Play.Start("Title");
		p.Run("frames 240", "send Menu Game");
		string log = p.Run("frames 300", "press 0", "frames 1", "let 0", "frames 120");
		Assert.Equal("game", Application.loadedLevelName);
		Assert.True(log.IndexOf("LoadLevel next") < log.IndexOf("LoadLevel game"));
	}

	[Fact]
	public void PressDuringFadeWaitsAndFreeAlternatesWithFree2()
	{
		GM.countFree = 0;
		Player p = Play.Start("Title");
		p.Run("frames 10", "send Menu Free", "frames 150");
		Assert.Equal("Title", Application.loadedLevelName);
		// 150 frames after Free, Title is still loaded but NextLevel already names free; within
		// 300 more frames the guide level next is shown.
		Assert.Equal("free", GM.NextLevel);
		p.Run("frames 300");
		Assert.Equal("next", Application.loadedLevelName);
		Assert.True(Play.Get<UITexture>("Guide1").enabled);
		p = Play.Start("Title");
		// A second Free, from a fresh start, picks free2 and brings countFree back to 0, so the
		// two levels take turns.
		p.Run("frames 210", "send Menu Free", "frames 1");
		Assert.Equal("free2", GM.NextLevel);
		Assert.Equal(0, GM.countFree);
	}

	[Fact]
	public void BannerOpensPageWithoutLoadingAndEscapeQuits()
	{
		Player p = Play.Start("Title");
		string log = p.Run("frames 210", "send Menu Banner", "frames 300");
		Assert.Contains("OpenURL http://www.studio.example/app/game/php/banner.php", log);
		Assert.DoesNotContain("LoadLevel", log);
		p.Run("key escape", "frames 5");
		Assert.True(p.Ended);
	}

	[Fact]
	public void AdsAreHiddenEvery30SecondsAndShownTheNextFrame()
	{
		Player p = Play.Start("Title");
		// 1795 frames is just under 30 s at 60 frames a second; the loop then steps one frame at a
		// time, at most 10, until something is logged.
		Assert.DoesNotContain("ads", p.Run("frames 1795"));
		string log = "";
		for (int i = 0; i < 10 && log == ""; i++) log = p.Run("frames 1").Trim();
		Assert.Equal("ads hidden", log);
		Assert.Equal("ads shown", p.Run("frames 1").Trim());
	}

	[Fact]
	public void GuideWithEmptyNextLevelShowsThirdGuideAndLoadsTitle()
	{
		GM.NextLevel = "";
		Player p = Play.Start("next");
		p.Run("press 0", "frames 1", "let 0", "frames 60");
		Assert.Equal("next", Application.loadedLevelName);
		Assert.True(Play.Get<UITexture>("Guide2").enabled);
		p.Run("press 0", "frames 1", "let 0", "frames 60");
		Assert.Equal("Title", Application.loadedLevelName);
	}

	[Fact]
	public void OverlayAndBackgroundFollowNewScreenSize()
	{
		Player p = Play.Start("Title");
		p.Run("frames 1", "size 800 600", "frames 1");
		Assert.Equal(800f, GameObject.Find("White").transform.localScale.x);
		Assert.Equal(600f, GameObject.Find("TitleBG").transform.localScale.y);
	}
}

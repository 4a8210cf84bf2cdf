/*
 * Plays full rounds of the game level: the StartStage button starts a countdown, play lasts until
 * time runs out or four fingers end it, and the tally then offers the next stage or, after the
 * last stage, the title. Digit displays are read back as strings, one sprite per digit.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class RoundTests
{
	static string Digits(string name, int count)
	{
		// Joins the spriteName of name0 through name(count−1), so a score of 2 in Score0..Score2
		// reads 002.
		return string.Concat(Enumerable.Range(0, count).Select(i => Play.Get<UISprite>(name + i).spriteName));
	}

	static void Eat(Player p)
	{
		p.Run("send mouth1 OnCollisionEnter", "frames 10", "send mouth2 OnCollisionEnter", "frames 100");
	}

	// Runs frames until the button is offered again after the tally.
	static void UntilButton(Player p)
	{
		// Gives up after 600 frames, so a button that never comes back fails the next assertion
		// instead of hanging.
		for (int i = 0; i < 600 && !Play.Get<UISprite>("StartStage").enabled; i++) p.Run("frames 1");
	}

	static Player Playing(int stage)
	{
		Player p = Play.Start("game");
		// The 220 frames cover the whole countdown, after which playMode must be 1.
		p.Run("frames 1", "set ChikuwaCamera.stageMainNo " + stage, "send Round StartStage", "frames 220");
		Assert.Equal(1, EatCountGUI.playMode);
		return p;
	}

	[Fact]
	public void RoundRunsFromButtonThroughCountdownPlayAndTallyToNextStage()
	{
		Player p = Play.Start("game");
		p.Run("frames 5");
		Assert.Equal("3000", Digits("Time", 4));
		Assert.Equal("000", Digits("Score", 3));
		string log = p.Run("send Round StartStage", "frames 1");
		Assert.Contains("sound start started", log);
		Assert.False(Play.Get<UISprite>("StartStage").enabled);
		Assert.False(Play.Get<AudioSource>("MainBGM").isPlaying);
		log += p.Run("frames 209");
		// Within the 210 frames after the start, the countdown ticks three times and ends on 1,
		// and playMode stays 10 until the game sound starts.
		Assert.Equal(3, Regex.Matches(log, "sound tick started").Count);
		Assert.Equal("1", Play.Get<UISprite>("StartCount").spriteName);
		Assert.Equal(10, EatCountGUI.playMode);
		Assert.Contains("sound game started", p.Run("frames 10"));
		Assert.Equal(1, EatCountGUI.playMode);
		Assert.Equal(1, ChikuwaCamera.mainCase);
		Eat(p);
		Eat(p);
		Assert.Equal("002", Digits("Score", 3));
		// The time display began at 3000 and must have dropped into the 2000s after the two bites.
		Assert.StartsWith("2", Digits("Time", 4));
		p.Run("frames 1600");
		Assert.Equal(2, EatCountGUI.playMode);
		UntilButton(p);
		Assert.Equal(2, EndChikuwa.ChikuwaEatCount_total);
		Assert.Equal("002", Digits("Result", 3));
		Assert.Equal("Next Stage", Play.Get<UISprite>("StartStage").spriteName);
		p.Run("send Round StartStage", "frames 1");
		Assert.Equal("Stage 2", Play.Get<UISprite>("StartStage").spriteName);
		Assert.Equal(3, ChikuwaCamera.mainCase);
		Assert.Equal(0, EndChikuwa.ChikuwaEatCount);
	}

	[Fact]
	public void GestureChallengeChangesAndMatches()
	{
		Player p = Playing(0);
		int first = EatCountGUI.spGameModeNo;
		Assert.InRange(first, 0, 3);
		// Maps spGameModeNo to the Order panel expected at the origin: mode 0 to Order1, 1 to
		// Order0, 2 to Order3 and 3 to Order2.
		int[] panel = { 1, 0, 3, 2 };
		Assert.Equal(Vector3.zero, GameObject.Find("Order" + panel[first]).transform.localPosition);
		string[] gestures = { "up", "right" };
		// Modes 0 and 1 are answered with the debug gestures up and right, the others with none,
		// so sp_flag must be true only for the first two.
		p.Run("set EatCountGUI.debug_str " + (first < 2 ? gestures[first] : "none"), "frames 1");
		Assert.Equal(first < 2, EatCountGUI.sp_flag);
		// Once spGameModeFlag is cleared, the next frame must pick a different challenge.
		EatCountGUI.spGameModeFlag = false;
		p.Run("frames 1");
		Assert.NotEqual(first, EatCountGUI.spGameModeNo);
	}

	[Fact]
	public void FourFingersEndRoundAtOnce()
	{
		Player p = Playing(0);
		p.Run("touch 10 10 20 20 30 30 40 40", "frames 1");
		Assert.Equal(2, EatCountGUI.playMode);
		Assert.Equal("0000", Digits("Time", 4));
		p.Run("release", "frames 120");
		Assert.False(Play.Get<UISprite>("StartStage").enabled);
		p.Run("frames 7");
		Assert.Equal("Next Stage", Play.Get<UISprite>("StartStage").spriteName);
	}

	[Fact]
	public void LastStageSavesHighScoreAndOffersTitle()
	{
		// Stores 3 under hisocre so that the five eaten below beat it.
		PlayerPrefs.SetInt("hisocre", 3);
		Player p = Playing(2);
		Assert.StartsWith("44", Digits("Time", 4));
		p.Run("set EndChikuwa.ChikuwaEatCount 5", "touch 10 10 20 20 30 30 40 40", "frames 1", "release");
		UntilButton(p);
		Assert.Equal(5, PlayerPrefs.GetInt("hisocre"));
		Assert.Equal("005", Digits("HiScoreDigit", 3));
		Assert.Equal("GoTitle", Play.Get<UISprite>("StartStage").spriteName);
		p.Run("send Round StartStage", "frames 1");
		Assert.Equal("Title", Application.loadedLevelName);
		// A fresh start of the game level must read the saved 5 back into HiScoreDigit.
		Play.Start("game").Run("frames 1");
		Assert.Equal("005", Digits("HiScoreDigit", 3));
	}

	[Fact]
	public void NextStageReturnsMeshMorpherToFirstForm()
	{
		Player p = Playing(0);
		p.Run("set EndChikuwa.ChikuwaEatCount 30");
		Eat(p);
		Assert.Equal(2, moveObject.chikuwaMode);
		Assert.True(EndChikuwa.ChikuwaTexChangeFlag);
		p.Run("touch 10 10 20 20 30 30 40 40", "frames 1", "release");
		UntilButton(p);
		string log = p.Run("send Round StartStage", "frames 20");
		Assert.Contains("animation p1 started", log);
		Assert.Equal(0, moveObject.chikuwaMode);
		Assert.False(EndChikuwa.ChikuwaTexChangeFlag);
		Assert.False(MeshMorpher.initFlag);
		Assert.Equal(10f, Play.Get<MeshFilter>("chara").sharedMesh.vertices[3].y, 3);
	}
}

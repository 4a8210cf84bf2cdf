/*
 * Plays the game2 level, where a snack or a hammer is thrown during a round, and checks the flight
 * of the throw, how the eat target and the arm follow the pointer, and the crosshair that replaces
 * the cursor.
 */
using UnityEngine;
using Xunit;

public class ThrowTests
{
	static Player Playing()
	{
		Player p = Play.Start("game2");
		p.Run("frames 1", "send Round StartStage", "frames 220");
		Assert.Equal(1, EatCountGUI.playMode);
		return p;
	}

	static GameObject Thrown()
	{
		// A thrown copy takes its source's name plus (Clone), so either kind is found by name.
		return GameObject.Find("snack(Clone)") ?? GameObject.Find("hammer(Clone)");
	}

	[Fact]
	public void ThrowInPlayFliesAndIsDestroyedOutOfItsBox()
	{
		Player p = Play.Start("game2");
		// No copy may be made before the round has started.
		Assert.DoesNotContain("Instantiate", p.Run("frames 60"));
		p.Run("send Round StartStage", "frames 220");
		string log = p.Run("frames 30");
		Assert.Contains("(Clone)", log);
		GameObject copy = Thrown();
		Assert.InRange(copy.transform.position.x, -4f, 3f);
		Assert.Equal(-9.3f, copy.transform.position.z, 3);
		p.Run("frames 10");
		Assert.True(copy.transform.position.y > 10f);
		// The copy must rise above y 10 and be destroyed within 30 more frames, after which it
		// compares as false.
		Assert.Contains("destroyed " + copy.name, p.Run("frames 30"));
		Assert.False(copy);
	}

	[Fact]
	public void MoreThan19EatenThrowsLowerAndLighter()
	{
		Player p = Playing();
		p.Run("set EndChikuwa.ChikuwaEatCount 20");
		for (int i = 0; i < 40 && Thrown() == null; i++) p.Run("frames 1");
		GameObject copy = Thrown();
		Assert.Equal(1.0f, copy.rigidbody.mass);
		// 2.8 − 1.4 is the lowered start; the last term is one 1/60 s step at speed 60 less one
		// step of gravity, (60 − 0.1635) / 60 ≈ 0.9973, giving about 2.3973.
		Assert.Equal(2.8f - 1.4f + (60f - 9.81f / 60f) / 60f, copy.transform.position.y, 3);
	}

	[Fact]
	public void MouthTargetFollowsPointerOnlyInPlayWithinFive()
	{
		Player p = Play.Start("game2");
		Transform target = GameObject.Find("EatTarget").transform;
		p.Run("frames 1", "mouse 10 0", "frames 1");
		Assert.Equal(0f, target.position.x);
		p = Playing();
		target = GameObject.Find("EatTarget").transform;
		for (int x = 1; x <= 10; x++) p.Run("mouse " + x + " 0", "frames 1");
		// Ten pointer steps out to x 10 must leave the target at -5, so it moves opposite to the
		// pointer and stops at five.
		Assert.Equal(-5f, target.position.x, 3);
	}

	[Fact]
	public void ArmAimsWithRightButtonAndReturnsToStartPose()
	{
		Player p = Play.Start("game2");
		Transform arm = GameObject.Find("Arm").transform;
		p.Run("frames 1", "mouse 700 500", "press 1", "frames 1", "let 1");
		Assert.NotEqual(Quaternion.identity.w, arm.rotation.w, 3);
		p.Run("set ChikuwaMove.defFlag 1", "frames 25");
		Assert.Equal(1f, arm.rotation.w, 4);
		Assert.Equal(0, ChikuwaMove.defFlag);
	}

	[Fact]
	public void CrosshairReplacesCursorAndFollowsPointer()
	{
		Player p = Play.Start("game2");
		p.Run("frames 1", "mouse 600 400", "frames 1");
		Assert.False(Screen.showCursor);
		Assert.True(Screen.lockCursor);
		GUITexture cross = Play.Get<GUITexture>("Crosshair");
		Assert.True(cross.enabled);
		Assert.Equal(120f, cross.pixelInset.x);
		Assert.Equal(48f, cross.pixelInset.y);
	}
}

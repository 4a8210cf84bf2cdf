/*
 * Drives the droid level through a scripted Player and checks how it reacts: a tap on the body
 * plays a jump pose and sound, taps on the head open and then close an animation, a static flag
 * steps the poser through poses p1 to p6, and each click sends the jaw out and back.
 */
using UnityEngine;
using Xunit;

public class DroidTests
{
	[Fact]
	public void TapOnBodyJumpsThenReturnsToFirstPose()
	{
		Player p = Play.Start("droid");
		Animation a = Play.Get<Animation>("droid");
		// A tap at the corner must leave d_pose2 idle, so the later jump can only come from the
		// tap at the centre.
		p.Run("frames 5", "touch 10 10", "frames 1", "release", "frames 1");
		Assert.False(a.IsPlaying("d_pose2"));
		string log = p.Run("touch 480 320", "frames 1", "release");
		Assert.Contains("sound jump started", log);
		Assert.True(a.IsPlaying("d_pose2"));
		Assert.False(a.IsPlaying("d_pose1"));
		p.Run("frames 65");
		Assert.False(a.IsPlaying("d_pose2"));
		Assert.True(a.IsPlaying("d_pose1"));
	}

	[Fact]
	public void TapOnHeadOpensItAndNextTapClosesIt()
	{
		Player p = Play.Start("droid");
		AnimationState open = Play.Get<Animation>("head")["open"];
		p.Run("frames 5", "touch 480 486", "frames 1", "release", "frames 30");
		// The expected 31/60 ≈ 0.517 s counts the touch frame plus 30 more at 1/60 s each; the
		// reverse pass below expects 1 − 31/60, which mirrors it from a clip length of 1.
		Assert.Equal(31f / 60f, open.time, 3);
		p.Run("frames 60");
		Assert.Equal(open.length, open.time);
		Assert.Equal(0f, open.speed);
		p.Run("touch 480 486", "frames 1", "release", "frames 30");
		Assert.Equal(1f - 31f / 60f, open.time, 3);
		p.Run("frames 60");
		Assert.Equal(0f, open.time);
	}

	[Fact]
	public void PoseSequenceRunsThroughP6BackToP1()
	{
		Player p = Play.Start("droid");
		Animation a = Play.Get<Animation>("poser");
		p.Run("frames 5");
		Assert.True(a.IsPlaying("p1"));
		p.Run("set selectPose.jumpStartFlag true", "frames 1");
		Assert.True(a.IsPlaying("p2"));
		p.Run("frames 40");
		Assert.True(a.IsPlaying("p3"));
		p.Run("frames 40");
		Assert.True(a.IsPlaying("p3"));
		p.Run("set selectPose.jumpStartFlag true", "frames 30");
		Assert.True(a.IsPlaying("p4"));
		p.Run("frames 100");
		Assert.True(a.IsPlaying("p5"));
		Assert.Equal(WrapMode.Loop, a["p5"].wrapMode);
		p.Run("set selectPose.jumpStartFlag true", "frames 1");
		Assert.True(a.IsPlaying("p6"));
		p.Run("frames 60");
		Assert.True(a.IsPlaying("p1"));
		Assert.Equal(0, selectPose.jumpMode);
	}

	[Fact]
	public void EachClickSendsJawOutAndExactlyBack()
	{
		Player p = Play.Start("droid");
		Transform jaw = GameObject.Find("jaw").transform;
		p.Run("frames 5");
		for (int snap = 0; snap < 2; snap++)
		{
			p.Run("press 0", "frames 1", "let 0");
			Assert.Equal(1, pakupaku.pakupakuFlag);
			// Steps one frame at a time until pakupakuFlag leaves 1, for at most 40 frames, so the
			// jaw is checked at its outer stop and not after a fixed count.
			for (int i = 0; i < 40 && pakupaku.pakupakuFlag == 1; i++) p.Run("frames 1");
			Assert.Equal(2, pakupaku.pakupakuFlag);
			Assert.Equal(-80f, jaw.position.z, 2);
			Assert.Equal(-80f, jaw.position.y, 2);
			p.Run("frames 30");
			Assert.Equal(0f, jaw.position.z, 2);
			Assert.Equal(0f, jaw.position.y, 2);
		}
	}
}

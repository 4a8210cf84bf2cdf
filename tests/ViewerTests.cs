/*
 * Checks the character viewer levels yuna and quu. One finger turns the camera, two fingers pan
 * it, and a pinch zooms it relative to the point (0, 4, 0). CharaChange swaps outfits through the
 * camera's culling layers and the active head objects, and the head turns toward LookTarget within
 * a limit.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ViewerTests
{
	/// <summary>
	/// Path of the head joint below an outfit root, appended to /model/aa_5, aa_6 or aa_11.
	/// </summary>
	const string Head = "/o01_N_Zentai/o01_J_Hip/o01_J_Spin01/o01_J_Spin02/o01_J_Neck/o01_J_Head";

	static Vector3 CameraAt()
	{
		return GameObject.Find("MainCamera").transform.position;
	}

	static float PitchAfterDrag(string level)
	{
		Player p = Play.Start(level);
		p.Run("frames 5", "touch 100 100", "frames 1", "touch 100 300", "frames 1", "release", "frames 30");
		Vector3 forward = GameObject.Find("MainCamera").transform.rotation * Vector3.forward;
		// Pitch in degrees from the y of the camera's forward vector; the same 200-pixel drag must
		// stop at 15° in yuna but pass 60° in quu.
		return Mathf.Asin(forward.y) * Mathf.Rad2Deg;
	}

	[Fact]
	public void ZoomPanClampsPitchWhereZoomPan2DoesNot()
	{
		Assert.Equal(15f, PitchAfterDrag("yuna"), 2);
		Assert.True(PitchAfterDrag("quu") > 60f);
	}

	// Two fingers from left and right, each moving out by step a frame (in when it is negative).
	static float Zoom(Player p, int left, int right, int step)
	{
		p.Run("touch " + left + " 300 " + right + " 300", "frames 1");
		for (int i = 1; i <= 30; i++) p.Run("touch " + (left - step * i) + " 300 " + (right + step * i) + " 300", "frames 1");
		p.Run("release", "frames 30");
		// Returns the camera's distance from (0, 4, 0) once the fingers have lifted and 30 frames
		// have passed.
		return (CameraAt() - new Vector3(0f, 4f, 0f)).magnitude;
	}

	[Fact]
	public void PinchZoomStaysWithinLimitsAndResetRestores()
	{
		Player p = Play.Start("yuna");
		p.Run("frames 5");
		// Spreading from 400 and 500 by 5 pixels a frame for 30 frames widens the gap from 100 to
		// 400 and must bring the camera in to 5.
		Assert.Equal(5f, Zoom(p, 400, 500, 5), 3);
		float distance = 5f;
		// Each call closes the gap from 950 to 50 pixels; at most 10 calls must push the distance
		// out to the limit of 40.
		for (int i = 0; i < 10 && distance < 40f; i++) distance = Zoom(p, 0, 950, -15);
		Assert.Equal(40f, distance, 3);
		p.Run("send DeviceMenu CameraReset", "frames 1");
		Assert.Equal(10f, (CameraAt() - new Vector3(0f, 4f, 0f)).magnitude, 3);
	}

	[Fact]
	public void CharaChangeSwitchesOutfitLayersAndHeadObjects()
	{
		Player p = Play.Start("yuna");
		p.Run("frames 5", "send LookTarget CharaChange", "frames 2");
		// Two frames after the switch, layer bit 24 must be clear; three frames later bits 15 and
		// 24 must be set and bit 14 clear.
		Assert.Equal(0, Camera.main.cullingMask & (1 << 24));
		p.Run("frames 3");
		int mask = Camera.main.cullingMask;
		Assert.Equal(0, mask & (1 << 14));
		Assert.NotEqual(0, mask & (1 << 15));
		Assert.NotEqual(0, mask & (1 << 24));
		Assert.False(GameObject.Find("aa_5").active);
		Assert.True(GameObject.Find("aa_6").active);
		Assert.Equal(GameObject.Find("/model/aa_6" + Head).transform, GameObject.Find("N_head").transform.parent);
		Assert.False(Play.Get<HeadLookController>("aa_5").enabled);
		Assert.True(Play.Get<HeadLookController>("aa_6").enabled);
		Assert.Equal(1f - 0.5f * MeshMorpher.EyeFloat, GameObject.Find("/model/aa_6" + Head + "/eye").GetComponent<MeshFilter>().sharedMesh.vertices[0].y, 4);
		p.Run("send LookTarget CharaChange", "frames 5");
		Assert.True(GameObject.Find("aa_5").active);
		Assert.Equal(0, Camera.main.cullingMask & (1 << 15));
		Assert.Equal(1f - 0.5f * MeshMorpher.EyeFloat, GameObject.Find("/model/aa_5" + Head + "/eye").GetComponent<MeshFilter>().sharedMesh.vertices[0].y, 4);
	}

	[Fact]
	public void CharaChangeGoesOnWithAHeadObjectMissing()
	{
		Player p = Play.Start("yuna");
		// P_kao is destroyed first, so the switch has to finish without it.
		Object.Destroy(GameObject.Find("P_kao"));
		p.Run("frames 5", "send LookTarget CharaChange", "frames 5");
		Assert.True(GameObject.Find("aa_6").active);
		Assert.Equal(GameObject.Find("/model/aa_6" + Head).transform, GameObject.Find("N_head").transform.parent);
	}

	// Fingers at these points along x (along y when vertical) move together by step a frame, then lift.
	static void Drag(Player p, bool vertical, int step, int frames, params int[] at)
	{
		// Sends frames + 1 touches, moving each finger from its start to start + step × frames,
		// then lifts and waits 60 frames.
		for (int i = 0; i <= frames; i++)
			p.Run("touch " + string.Join(" ", at.Select(a => vertical ? "300 " + (a + step * i) : (a + step * i) + " 300")), "frames 1");
		p.Run("release", "frames 60");
	}

	[Fact]
	public void EqualTwoFingerPansMoveEqually()
	{
		foreach (string level in new[] { "yuna", "quu" })
		{
			Player p = Play.Start(level);
			p.Run("frames 5");
			Drag(p, false, 20, 10, 300, 500);
			float first = CameraAt().x;
			Drag(p, false, 20, 10, 300, 500);
			// For example, if the first pan ends at x 1.5, the second must end at 3.0.
			Assert.Equal(2f * first, CameraAt().x, 3);
		}
	}

	// Half a turn, a pan, the turn back, then a pan into the edge on the far side and back out.
	static float PanBackFromEdge(string level, bool vertical, int step)
	{
		Player p = Play.Start(level);
		p.Run("frames 5");
		Drag(p, vertical, 540, 1, 100);
		Drag(p, vertical, -step, 20, 300, 500);
		Drag(p, vertical, -540, 1, 100);
		Drag(p, vertical, step, 30, 300, 500);
		Drag(p, vertical, -step, 30, 300, 500);
		// Returns the camera's coordinate on the dragged axis, which the tests expect at ±10 with
		// the sign opposite to step.
		return vertical ? CameraAt().y : CameraAt().x;
	}

	[Fact]
	public void PanBackFromLowerEdgeMirrorsUpperEdge()
	{
		Assert.Equal(10f, PanBackFromEdge("yuna", false, -100), 2);
		Assert.Equal(-10f, PanBackFromEdge("yuna", false, 100), 2);
		Assert.Equal(-10f, PanBackFromEdge("quu", false, 100), 2);
		Assert.Equal(-10f, PanBackFromEdge("quu", true, 100), 2);
	}

	static float HeadOffTarget(Transform head)
	{
		Vector3 toTarget = GameObject.Find("LookTarget").transform.position - head.position;
		// Angle in degrees between the head's forward axis and the direction to LookTarget.
		return Vector3.Angle(head.rotation * Vector3.forward, toTarget);
	}

	[Fact]
	public void HeadTurnsTowardTargetWithinItsBendingLimit()
	{
		Player p = Play.Start("quu");
		Transform head = GameObject.Find("/model/aa_11" + Head).transform;
		p.Run("frames 5", "touch 100 100", "frames 1", "touch 400 100", "frames 1", "release", "frames 20");
		float before = HeadOffTarget(head);
		p.Run("frames 30");
		Assert.True(HeadOffTarget(head) < before);
		Quaternion rest = head.parent.rotation;
		// The parent's rotation serves as the rest pose, and the head may bend at most 80.5° away
		// from it.
		Assert.True(Vector3.Angle(rest * Vector3.forward, head.rotation * Vector3.forward) <= 80.5f);
	}

	[Fact]
	public void TestFacesMirroredDirection()
	{
		Player p = Play.Start("yuna");
		p.Run("frames 5");
		Vector3 d = GameObject.Find("test").transform.position - CameraAt();
		Vector3 forward = GameObject.Find("test").transform.rotation * Vector3.forward;
		// test must face along the camera-to-test direction with x and z negated and y kept.
		Assert.True(Vector3.Dot(forward, new Vector3(-d.x, d.y, -d.z).normalized) > 0.9999f);
	}
}

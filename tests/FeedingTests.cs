/*
 * Exercises the free-play level, where the character eats a snack. The two mouth collisions, in
 * order, count a bite and run a chewing morph. Touches and drags move the snack and the camera,
 * and menu messages cycle items, switch faces and reset the camera. Results are read from static
 * fields of the scripts and from mesh vertices.
 */
using UnityEngine;
using Xunit;

public class FeedingTests
{
	/// <summary>
	/// Returns the vertices of the named object's shared mesh; the morph checks compare their y
	/// values.
	/// </summary>
	static Vector3[] Vertices(string name)
	{
		return Play.Get<MeshFilter>(name).sharedMesh.vertices;
	}

	[Fact]
	public void EatingOneSnackCountsChewsAndResetsSnack()
	{
		Player p = Play.Start("free");
		p.Run("frames 10", "send mouth1 OnCollisionEnter", "frames 10");
		Assert.Equal(9f, Vertices("chara")[3].y, 3);
		string log = p.Run("send mouth2 OnCollisionEnter", "frames 1");
		Assert.Equal(1, EndChikuwa.ChikuwaEatCount);
		Assert.Contains("sound B started", log);
		Assert.False(GameObject.Find("chikuwa3").active);
		Assert.Equal(0, ChikuwaCamera.mainCase);
		Assert.True(GameObject.Find("chikuwa2").active);
		// A chew counts each time morpNo enters 3 from another value, and the loop ends when
		// morpNo is back to 0, after at most 100 frames.
		int chews = 0, before = MeshMorpher.morpNo;
		for (int i = 0; i < 100 && MeshMorpher.morpNo != 0; i++)
		{
			p.Run("frames 1");
			if (before != 3 && MeshMorpher.morpNo == 3) chews++;
			before = MeshMorpher.morpNo;
		}
		Assert.Equal(6, chews);
		p.Run("frames 10");
		Assert.Equal(10f, Vertices("chara")[3].y, 3);
		Assert.Equal(new Vector3(0f, 6f, -2f), GameObject.Find("chikuwa3").transform.localPosition);
		p.Run("touch 100 100", "frames 1");
		Assert.Equal(1, ChikuwaCamera.mainCase);
		Vector3 offset = GameObject.Find("chikuwa2").transform.position - GameObject.Find("chikuwa3").transform.position;
		Assert.True((offset - Vector3.one).magnitude < 1e-4f);
		Assert.False(GameObject.Find("chikuwa3").active);
		float lowest = 0f;
		// Watches LookTarget for up to 12 frames while chikuwa3 is hidden and keeps its lowest y,
		// which must dip below -29.9 before the snack shows again.
		for (int i = 0; i < 12 && !GameObject.Find("chikuwa3").active; i++)
		{
			p.Run("frames 1");
			lowest = System.Math.Min(lowest, GameObject.Find("LookTarget").transform.position.y);
		}
		Assert.True(lowest < -29.9f);
		Assert.True(GameObject.Find("chikuwa3").active);
	}

	[Fact]
	public void DragPushesSnackAlongItsUpAxisWhileEyesWatchTarget()
	{
		Player p = Play.Start("free");
		p.Run("frames 1", "touch 100 100", "frames 1", "touch 100 150", "frames 1");
		// The drag of 50 pixels, from y 100 to 150, gives -0.05 × 50 / 60 ≈ -0.0417; one frame
		// later the snack's y must be 6 + 0.0417, so the value is applied with its sign flipped.
		Assert.Equal(-0.05f * 50f / 60f, ChikuwaCamera.chikuwaMoveValue, 4);
		p.Run("frames 1");
		Transform snack = GameObject.Find("chikuwa3").transform;
		Assert.Equal(6f + 0.05f * 50f / 60f, snack.position.y, 4);
		Assert.Equal(snack.position, GameObject.Find("J_chikuwa").transform.position);
		Assert.True(Play.Get<AudioSource>("SoundC").volume < 1f);
		Transform eye = GameObject.Find("/chara/eyeL").transform;
		Vector3 toTarget = (GameObject.Find("LookTarget").transform.position - eye.position).normalized;
		Assert.True(Vector3.Dot(eye.rotation * Vector3.forward, toTarget) > 0.999f);
		Assert.Equal(3000, Play.Get<Renderer>("chara").materials[0].renderQueue);
	}

	[Fact]
	public void LastBiteWithoutFirstBiteCountsNothing()
	{
		Player p = Play.Start("free");
		p.Run("frames 10", "send mouth2 OnCollisionEnter", "frames 1");
		Assert.Equal(0, EndChikuwa.ChikuwaEatCount);
	}

	[Fact]
	public void MoreThanNineSnacksBringSecondForm()
	{
		Player p = Play.Start("free");
		// A starting count of 10 is above nine, so this bite must bring the second form: animation
		// pp1, chikuwaMode 1 and vertex y 8 in place of 10.
		p.Run("frames 10", "set EndChikuwa.ChikuwaEatCount 10", "send mouth1 OnCollisionEnter", "frames 10");
		string log = p.Run("send mouth2 OnCollisionEnter", "frames 100");
		Assert.Contains("animation pp1 started", log);
		Assert.Equal(1, moveObject.chikuwaMode);
		Assert.Equal(8f, Vertices("chara")[3].y, 3);
	}

	[Fact]
	public void TwoFingerZoomStaysWithin5And20AndResetRestores()
	{
		Player p = Play.Start("free");
		Transform cam = GameObject.Find("MainCamera").transform;
		p.Run("frames 1", "touch 100 100 200 100", "frames 1");
		// Both fingers move together along y by 10 pixels a frame while the gap between them stays
		// fixed at 100, and the camera's distance from the origin must stop at 5; the longer drag
		// the other way below must stop it at 20.
		for (int i = 0; i < 20; i++) p.Run("touch 100 " + (110 + 10 * i) + " 200 " + (110 + 10 * i), "frames 1");
		Assert.Equal(5f, cam.position.magnitude, 3);
		for (int i = 0; i < 40; i++) p.Run("touch 100 " + (300 - 20 * i) + " 200 " + (300 - 20 * i), "frames 1");
		p.Run("frames 30");
		Assert.Equal(20f, cam.position.magnitude, 3);
		p.Run("release", "send DeviceMenu CameraReset", "frames 1");
		Assert.Equal(new Vector3(0f, 0f, -10f), cam.position);
	}

	[Fact]
	public void ItemChangeCyclesSpriteAndShownSnack()
	{
		// changeItemNo is static and outlives a level, so it is reset before the start to make the
		// first ItemChange give the banana.
		ChikuwaCamera.changeItemNo = 0;
		Player p = Play.Start("free");
		p.Run("frames 1", "send DeviceMenu ItemChange", "frames 1");
		Assert.Equal("Command Banana Change", Play.Get<UISprite>("Item").spriteName);
		Assert.True(GameObject.Find("/chikuwa3/banana").active);
		Assert.False(GameObject.Find("/chikuwa3/chikuwa").active);
		p.Run("send DeviceMenu ItemChange");
		Assert.Equal("Command HotDog Change", Play.Get<UISprite>("Item").spriteName);
		p.Run("send DeviceMenu ItemChange", "frames 1");
		Assert.Equal("Command Chikuwa Change", Play.Get<UISprite>("Item").spriteName);
		Assert.True(GameObject.Find("/chikuwa3/chikuwa").active);
		p.Run("send DeviceMenu BackTitle", "frames 60");
		Assert.Equal("Title", Application.loadedLevelName);
	}

	[Fact]
	public void FaceSwitchTakesChosenMeshAndClearsFlag()
	{
		Player p = Play.Start("free");
		// Both statics are set before the frame runs; after it, the face mesh must hold the
		// vertices of m_Meshes[1] and the flag must be false.
		p.Run("frames 1", "set FaceChage.FaceChangeNo 1", "set FaceChage.FaceChangeFlag true", "frames 1");
		Assert.Equal(Play.Get<FaceChage>("face").m_Meshes[1].vertices, Vertices("face"));
		Assert.False(FaceChage.FaceChangeFlag);
	}

	[Fact]
	public void EyeMeshFollowsEyeFloat()
	{
		Player p = Play.Start("free");
		for (int i = 0; i < 30; i++)
		{
			p.Run("frames 1");
			// For example, an EyeFloat of 0.5 must give the first eye vertex a y of 0.75.
			Assert.Equal(1f - 0.5f * MeshMorpher.EyeFloat, Vertices("eye")[0].y, 4);
		}
	}
}

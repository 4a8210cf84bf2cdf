/*
 * Builds one level's scene in code from its name. Build records the name in
 * Application.loadedLevelName and hands off to one builder per level. Each builder makes named
 * GameObjects through Make, adds script components and fills their public fields with further
 * objects, widgets, sounds and quad meshes. Builders stack: Throwing first runs Round, which first
 * runs Feeding, so game2 holds every object of game and of free. Template objects are pulled out
 * of the engine's lists so their own scripts never run, and a name with no case throws.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds each level in code, as its scene would: the fewest objects that the scripts' fields
/// need. Art is a blank placeholder: meshes of four vertices, named states and clips with a length.
/// </summary>
public static class Levels
{
	/// <summary>
	/// loadedLevelName changes before the switch, so an unknown name leaves it set when the
	/// ArgumentException is thrown, and the built line is logged only after a builder returns.
	/// </summary>
	public static void Build(string level)
	{
		Application.loadedLevelName = level;
		switch (level)
		{
			case "Title": Title(); break;
			case "next": Next(); break;
			case "free": case "free2": Feeding(); break;
			case "game": Round(); break;
			case "game2": Throwing(); break;
			case "yuna": case "yuna2": case "quu": case "quu2": Viewer(level); break;
			case "droid": Droid(); break;
			default: throw new ArgumentException("no level " + level);
		}
		Engine.Log("level " + level + " built");
	}

	/// <summary>
	/// The parent is set before localPosition, so x, y and z are relative to the parent, or world
	/// coordinates when parent is null; rotation always starts at identity.
	/// </summary>
	static GameObject Make(string name, Transform parent = null, float x = 0f, float y = 0f, float z = 0f)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		go.transform.localRotation = Quaternion.identity;
		return go;
	}

	/// <summary>
	/// spriteName is applied only when the component is a UISprite or derives from it; for any
	/// other widget type it is dropped.
	/// </summary>
	static T Widget<T>(string name, string spriteName = "") where T : MonoBehaviour
	{
		T w = Make(name).AddComponent<T>();
		if (w is UISprite s) s.spriteName = spriteName;
		return w;
	}

	/// <summary>
	/// Makes count sprites named name plus index, in order, e.g. Digits("Time", 4) gives Time0 to
	/// Time3 at indexes 0 to 3.
	/// </summary>
	static UISprite[] Digits(string name, int count)
	{
		return Enumerable.Range(0, count).Select(i => Widget<UISprite>(name + i)).ToArray();
	}

	static GameObject Sound(string name, string clip, float length)
	{
		GameObject go = Make(name);
		go.AddComponent<AudioSource>().clip = new AudioClip(clip, length);
		return go;
	}

	static Animation States(GameObject go, params string[] names)
	{
		Animation a = go.AddComponent<Animation>();
		// Every state gets length 1 and the default wrap mode, so it stops one second after Play
		// unless set to Loop, as Droid does for d_pose1.
		foreach (string n in names) a.AddState(n, 1f);
		return a;
	}

	// Two vertices high (the eyes, above y 18.5 on the face) and two low (the mouth).
	static Mesh Quad(string name, float high, float low)
	{
		// Triangles 0,1,2 and 2,1,3 cover the quad from x -1 to 1; e.g. Quad("face3", 19.5f, 7f)
		// spans y 7 to 19.5, with the top edge at uv v 1.
		return new Mesh {
			name = name,
			vertices = new[] { new Vector3(-1f, high, 0f), new Vector3(1f, high, 0f), new Vector3(-1f, low, 0f), new Vector3(1f, low, 0f) },
			uv = new[] { new Vector2(0f, 1f), new Vector2(1f, 1f), new Vector2(0f, 0f), new Vector2(1f, 0f) },
			triangles = new[] { 0, 1, 2, 2, 1, 3 }
		};
	}

	static void ScreenChange() { Make("ScreenChange").AddComponent<ScreenChangeMain>(); }

	static void Title()
	{
		ScreenChange();
		ControlMenu menu = Make("Menu").AddComponent<ControlMenu>();
		menu.whiteOBJ = Widget<UISprite>("White");
		menu.titleBG = Widget<UITexture>("TitleBG");
	}

	static void Next()
	{
		ScreenChange();
		SceneStep step = Make("Step").AddComponent<SceneStep>();
		step.whiteOBJ = Widget<UISprite>("White");
		step.guideUI = Enumerable.Range(0, 3).Select(i => Widget<UITexture>("Guide" + i)).ToArray();
		foreach (UITexture g in step.guideUI) g.enabled = false;
	}

	static GameObject Snack(string name, out GameObject[] children)
	{
		// The snack sits at world (0, 6, -2) with its three children at its own position; the out
		// array keeps the order chikuwa, banana, hotdog.
		GameObject snack = Make(name, null, 0f, 6f, -2f);
		children = new[] { "chikuwa", "banana", "hotdog" }.Select(n => Make(n, snack.transform)).ToArray();
		return snack;
	}

	// A face of six meshes, with two eye meshes, that blinks and chews.
	static MeshMorpher Face(GameObject go, Animation a)
	{
		go.AddComponent<MeshFilter>();
		MeshMorpher m = go.AddComponent<MeshMorpher>();
		// All six meshes have their top at y 19.5, and the bottom edge drops one unit each, from y
		// 10 for face0 to y 5 for face5.
		m.m_Meshes = Enumerable.Range(0, 6).Select(i => Quad("face" + i, 19.5f, 10f - i)).ToArray();
		m.eye_Meshes = new[] { Quad("eyeOpen", 19.5f, 10f), Quad("eyeShut", 19f, 10f) };
		m.a = a;
		m.animeS = "p1";
		return m;
	}

	static void Feeding()
	{
		ScreenChange();
		GameObject cam = Make("MainCamera");
		cam.AddComponent<Camera>();
		ChikuwaCamera cc = cam.AddComponent<ChikuwaCamera>();
		cc.look_target = Make("LookTarget");
		// The out argument writes straight into cc.chikuwa2_child and cc.chikuwa3_child, so the
		// camera's child arrays are filled as each snack is made.
		cc.chikuwa2 = Snack("chikuwa2", out cc.chikuwa2_child);
		cc.chikuwa3 = Snack("chikuwa3", out cc.chikuwa3_child);
		cc.chikuwa_atari = Make("chikuwa_atari");
		cc.reset_Distance = 10f;

		GameObject chara = Make("chara");
		Animation a = States(chara, "p1", "p3", "pp1", "pp3", "ppp1", "ppp3");
		MeshMorpher morpher = Face(chara, a);
		morpher.ChangeTex = new Texture("ChangeTex");
		chara.AddComponent<Renderer>().materials = new[] { new Material { name = "body", mainTexture = new Texture("body") } };
		chara.AddComponent<SetRenderQueue>();
		moveObject mo = chara.AddComponent<moveObject>();
		mo.a = a;
		mo.chikuwa = cc.chikuwa3;
		mo.lookTarget = cc.look_target;
		mo.eyeL = Make("eyeL", chara.transform, -1f, 19f, 0f);
		mo.eyeR = Make("eyeR", chara.transform, 1f, 19f, 0f);
		mo.eyeL.AddComponent<lookAt2>();
		mo.eyeR.AddComponent<lookAt2>();
		mo.audio_a = Sound("SoundA", "A", 1f);
		mo.audio_b = Sound("SoundB", "B", 1f);
		mo.audio_c = Sound("SoundC", "C", 1f);

		GameObject face = Make("face");
		// faces[0] goes on the filter and the same array goes to FaceChage, so faceA is both the
		// shown mesh and its first entry.
		Mesh[] faces = { Quad("faceA", 2f, 0f), Quad("faceB", 3f, -1f) };
		face.AddComponent<MeshFilter>().sharedMesh = faces[0];
		face.AddComponent<FaceChage>().m_Meshes = faces;
		GameObject eye = Make("eye");
		eye.AddComponent<MeshFilter>();
		eye.AddComponent<EyeMorpher>().m_Meshes = new[] { Quad("eye0", 1f, 0f), Quad("eye1", 0.5f, 0f) };
		cc.chikuwa3.AddComponent<setChikuwa>().target = Make("J_chikuwa", chara.transform);

		Make("mouth1", null, 0f, 10f, 0f).AddComponent<EatChikuwa>();
		Make("mouth2", null, 0f, 10f, 0.5f).AddComponent<EndChikuwa>();
		Menu(1).ItemUI = Widget<UISprite>("Item", "Command Chikuwa Change");
	}

	static DeviceMenu Menu(int cameraType)
	{
		DeviceMenu menu = Make("DeviceMenu").AddComponent<DeviceMenu>();
		menu.whiteOBJ = Widget<UISprite>("White");
		menu.cameraType = cameraType;
		return menu;
	}

	static void Round()
	{
		// Feeding runs first, so the round level holds the whole feeding scene with the round UI
		// added on top.
		Feeding();
		EatCountGUI g = Make("Round").AddComponent<EatCountGUI>();
		g.StartStageUI = Widget<UISlicedSprite>("StartStage", "Stage 1");
		g.StartStageBoxCollider = g.StartStageUI.gameObject.AddComponent<BoxCollider>();
		g.StartCountUI = Widget<UISprite>("StartCount");
		g.TimeUpTransPos = Make("TimeUp").transform;
		g.WakuTransPos = Make("Waku").transform;
		g.HiScoreTransPos = Make("HiScore").transform;
		g.FontUI = Widget<UISprite>("Font");
		g.FontTransPos = g.FontUI.transform;
		g.OrderTrans = Enumerable.Range(0, 7).Select(i => Make("Order" + i).transform).ToArray();
		// Four time digits and three each for score, result and high score, named Time0 to Time3,
		// Score0 to Score2 and so on.
		g.TimeCountUI = Digits("Time", 4);
		g.ScoreCountUI = Digits("Score", 3);
		g.ResultCountUI = Digits("Result", 3);
		g.HiScoreCountUI = Digits("HiScoreDigit", 3);
		g.main_bgm = Sound("MainBGM", "main", 60f);
		g.game_bgm = Sound("GameBGM", "game", 60f);
		g.game_start = new AudioClip("start", 1f);
		g.game_end = new AudioClip("end", 1f);
		g.se_00 = new AudioClip("tick", 0.2f);
	}

	// A template that ChikuwaFire copies; it stays out of the frame loop.
	static GameObject Template(string name)
	{
		GameObject t = Make(name);
		t.AddComponent<Rigidbody>();
		t.AddComponent<chikuwa_moveObject>();
		// MakePrefab drops the object and the components already on it from the engine lists, so
		// it must come after both AddComponent calls.
		Engine.MakePrefab(t);
		return t;
	}

	static void Throwing()
	{
		Round();
		ChikuwaFire fire = Make("Launcher").AddComponent<ChikuwaFire>();
		fire.target = Template("snack");
		fire.target2 = Template("hammer");
		Make("EatTarget", null, 0f, 10f, -1f).AddComponent<eatTargetMove>();
		Make("Arm", null, 2f, 8f, -3f).AddComponent<ChikuwaMove>();
		GameObject cross = Make("Crosshair");
		cross.AddComponent<GUITexture>().pixelInset = new Rect(0f, 0f, 32f, 32f);
		cross.AddComponent<Cursor>();
	}

	/// <summary>
	/// Ordered root to head, each made as the child of the one before; entries 2 and 3 drive the
	/// chest look, and 4 and 5 the head look.
	/// </summary>
	static readonly string[] Bones = { "o01_N_Zentai", "o01_J_Hip", "o01_J_Spin01", "o01_J_Spin02", "o01_J_Neck", "o01_J_Head" };

	// An outfit facing the camera: the bone chain, head and chest look, and an eye mesh.
	static GameObject Outfit(string name, Transform model, bool first)
	{
		GameObject outfit = Make(name, model);
		outfit.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
		Transform[] bone = new Transform[Bones.Length];
		// Each bone sits one unit above its parent, so o01_J_Head ends six units above the
		// outfit's origin; the 180-degree turn about Y leaves those heights unchanged.
		for (int i = 0; i < Bones.Length; i++) bone[i] = Make(Bones[i], i == 0 ? outfit.transform : bone[i - 1], 0f, 1f, 0f).transform;
		// No animation drives the bones here, so each look starts from the pose it found.
		HeadLookController head = outfit.AddComponent<HeadLookController>();
		head.segments = new[] { new M_BendingSegment { firstTransform = bone[4], lastTransform = bone[5] } };
		head.overrideAnimation = true;
		MuneLookController chest = outfit.AddComponent<MuneLookController>();
		chest.segments = new[] { new M_BendingSegment { firstTransform = bone[2], lastTransform = bone[3] } };
		chest.overrideAnimation = true;
		chest.target = new Vector3(0f, 3f, -10f);
		GameObject eye = Make("eye", bone[5]);
		eye.AddComponent<MeshFilter>();
		Mesh[] eyes = { Quad("eye0", 1f, 0f), Quad("eye1", 0.5f, 0f) };
		if (first) eye.AddComponent<view_EyeMorpher>().m_Meshes = eyes;
		else eye.AddComponent<view_EyeMorpher_2>().m_Meshes = eyes;
		return outfit;
	}

	static void Viewer(string level)
	{
		bool quu = level.StartsWith("quu");
		// yuna gives aa_5 and aa_6, yuna2 gives yuna and school, quu gives aa_11 and aa_12, and
		// any other name (from Build only quu2) gives coo and school_quu.
		string[] outfits = level == "yuna" ? new[] { "aa_5", "aa_6" } : level == "yuna2" ? new[] { "yuna", "school" }
			: level == "quu" ? new[] { "aa_11", "aa_12" } : new[] { "coo", "school_quu" };
		ScreenChange();
		GameObject cam = Make("MainCamera");
		cam.AddComponent<Camera>();
		if (quu) cam.AddComponent<ZoomPan2>().reset_Distance = 10f;
		else cam.AddComponent<ZoomPan>().reset_Distance = 10f;
		GameObject model = Make("model");
		GameObject head = Make("HeadOBJ", model.transform);
		foreach (string n in new[] { "J_wa_coa", "N_head", "P_kao" }) Make(n, head.transform);
		GameObject face = Make("face");
		Face(face, States(face, "p1"));
		GameObject char1 = Outfit(outfits[0], model.transform, true), char2 = Outfit(outfits[1], model.transform, false);

		// A child of the camera three units ahead on its local z, so it moves with the camera; it
		// carries the outfit switch and both cursor scripts.
		GameObject target = Make("LookTarget", cam.transform, 0f, 0f, 3f);
		Char_Change change = target.AddComponent<Char_Change>();
		change.YunaOrQuu = (byte)(quu ? 1 : 0);
		change.MainHeadTrans = head.transform;
		change.char1 = char1;
		change.char2 = char2;
		target.AddComponent<CursorHit>().headLookT = char1;
		target.AddComponent<CursorHit2>().headLookT = char2;

		test t = Make("test", null, 0f, 5f, 0f).AddComponent<test>();
		t.maintarget = cam.transform;
		t.target = t.transform;
		Menu(2);
	}

	static void Droid()
	{
		// This level has no ScreenChange object and no menu; the camera sits ten units back on z.
		Make("MainCamera", null, 0f, 0f, -10f).AddComponent<Camera>();
		GameObject droid = Make("droid");
		Animation a = States(droid, "d_pose1", "d_pose2");
		a["d_pose1"].wrapMode = WrapMode.Loop;
		droid.AddComponent<JumpDroid>().jump_se = Sound("JumpSE", "jump", 0.5f);
		Make("do_J_coa").AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 2f);
		GameObject head = Make("head", null, 0f, 3f, 0f);
		head.AddComponent<openDroid>().anime = States(head, "open");
		Make("hone:do_head", null, 0f, 3f, 0f).AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 2f);
		GameObject poser = Make("poser");
		poser.AddComponent<selectPose>().a = States(poser, "p1", "p2", "p3", "p4", "p5", "p6");
		Make("jaw").AddComponent<pakupaku>();
	}
}

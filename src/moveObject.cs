/*
 * Drives a character object through three states held in the shared ChikuwaCamera.mainCase: 0
 * while idle, 1 after a single touch begins, and 2 after a reset for as long as one touch stays
 * held. In state 1 the object is pushed along its own Y axis by ChikuwaCamera.chikuwaMoveValue,
 * never back past its start point, while sound C plays and fades once the pointer stops moving
 * sideways. Setting the static ikResetFlag restores the start pose on the next frame, and
 * chikuwaMode picks which of three animation sets is cross-faded.
 */
using UnityEngine;

public class moveObject : MonoBehaviour
{
	/// <summary>
	/// Lets the first state-1 frame take the move value even with no touch or mouse held; it is
	/// cleared after that first use.
	/// </summary>
	private bool startFlag = true;
	public Animation a;
	public GameObject chikuwa;
	public GameObject lookTarget;
	public GameObject eyeL;
	public GameObject eyeR;
	public GameObject audio_a;
	public GameObject audio_b;
	public GameObject audio_c;
	private bool audio_a_start_flag = false;	//AudioClip_A再生後、B初回再生までフラグ（B初回再生でｂをfalseにする）
	private bool audio_b_start_flag = false;	//AudioClip_Aを再生したらfalseに戻す
	private bool motion_a_to_b_flag = false;	//メイン形態に戻った時に戻すアニメーションはAからBだが1回のみ遅延させる
	private float audio_c_volume = 1.0f;
	private Vector3 resetPos = new Vector3(0,0,0);
	private Vector3 targetPos = new Vector3(0,0,0);
	private Quaternion resetRot = new Quaternion(0,0,0,0);
	static public float tiltPosY = 0;
	static public float chikuwaT = 0;
	/// <summary>
	/// Selects the animation set: 0, 1 and 2 map to the p, pp and ppp clips, and any other value
	/// plays none.
	/// </summary>
	static public int chikuwaMode = 0;
	/// <summary>
	/// Running sum of applied moves along the local Y axis, kept at zero or above so the object
	/// cannot go back past resetPos.
	/// </summary>
	private float TotalPosY;

	static public bool ikResetFlag = false; //外部アクセスできるようにstaticにした
	
	// Use this for initialization
	void Start ()
	{
		ikResetFlag = false;
		resetPos = chikuwa.transform.localPosition;
		resetRot = chikuwa.transform.localRotation;
		TotalPosY = 0;	//動いた距離が何キロか
		motion_a_to_b_flag = false;
		startFlag = true;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// While the menu icon is hovered, the whole frame is skipped, including a pending reset.
		if(DeviceMenu.iconHover) return;
		
		if(ikResetFlag) {
			ikResetFlag = false;
			
			if(!audio_b_start_flag) {
				if(audio_a.audio.isPlaying) audio_a.audio.Stop();	//AがB上書き再生する前止める
				if(audio_c.audio.isPlaying) audio_c.audio.Stop();	//AがB上書き再生する前止める
				audio_b.audio.Play();								//paku音開始
				audio_b_start_flag = true;
			}
			
			chikuwa.transform.localPosition = resetPos;
			chikuwa.transform.localRotation = resetRot;
			TotalPosY = 0;
			audio_a_start_flag = false;
			audio_b_start_flag = false;

			ChikuwaCamera.mainCase = 2;	//FirstChikuwa
			
			chikuwa.SetActiveRecursively (false);
			switch(chikuwaMode) {
				case 0: a.CrossFade("p1"); break;								//アニメーション
				case 1: a.CrossFade("pp1"); break;
				case 2: a.CrossFade("ppp1"); break;
			}
		}

		// State 2 lasts only while exactly one touch is held; lifting or adding a finger returns
		// to idle, so a new touch must begin before state 1.
		if(Input.touchCount != 1) {
			if(ChikuwaCamera.mainCase == 2) ChikuwaCamera.mainCase = 0;
		}
		if(!DeviceMenu.iconHover && !DeviceMenu.iconHover2) {
			if(ChikuwaCamera.mainCase == 0) {
				if(Input.touchCount == 1) {
					if(Input.touches[0].phase == TouchPhase.Began) {
						ChikuwaCamera.mainCase = 1;	//FirstStop
					}
				}
			}
		}

		if(ChikuwaCamera.mainCase == 1) {	//FirstStop
			Matrix4x4 mo = chikuwa.transform.worldToLocalMatrix;
			// Row 1 of the world-to-local matrix, normalized, is the object's local Y axis in
			// world space.
			Vector3 vy = new Vector3 (mo.m10, mo.m11, mo.m12).normalized;
			
			targetPos = chikuwa.transform.position;
			tiltPosY = 0;
			if(startFlag || Input.touchCount == 1 || Input.GetMouseButton(0)) {
				startFlag = false;
				tiltPosY = ChikuwaCamera.chikuwaMoveValue;
			}
			
			// Example from TotalPosY 0: a move of -0.5 gives 0.5, which is positive, so the object
			// moves 0.5 along vy; a following move of 0.6 would give -0.1, so it is undone and the
			// object stays put.
			TotalPosY -= tiltPosY;
			if(TotalPosY > 0f) {
				targetPos -= tiltPosY * vy;
			}
			else {
				TotalPosY += tiltPosY;
			}
			
			chikuwa.transform.position = targetPos;
		}
		
		
		if(ChikuwaCamera.mainCase == 0) {	//再生開始
			if(audio_a.audio.isPlaying) audio_a.audio.Stop();	//止める
			if(audio_c.audio.isPlaying) audio_c.audio.Stop();	//止める
			audio_a_start_flag = false;
			motion_a_to_b_flag = false;
			eyeL.GetComponent<lookAt2>().ChangeTarget( Camera.mainCamera.transform );
			eyeR.GetComponent<lookAt2>().ChangeTarget( Camera.mainCamera.transform );
		} else if(ChikuwaCamera.mainCase == 1) {	//停止
			// Sound C starts once per entry into state 1, because the flag is cleared only in
			// state 0.
			if(!audio_a_start_flag) {
				if(audio_b.audio.isPlaying) audio_b.audio.Stop();	//止める
				if(audio_c.audio.isPlaying) audio_c.audio.Stop();	//止める
				audio_c.audio.Play();								//シュコー音開始
				audio_a_start_flag = true;
			}
			if(!motion_a_to_b_flag) {
				motion_a_to_b_flag = true;
				switch(chikuwaMode) {
					case 0: a.CrossFade("p3"); break;
					case 1: a.CrossFade("pp3"); break;
					case 2: a.CrossFade("ppp3"); break;
				}
			}
			eyeL.GetComponent<lookAt2>().ChangeTarget( lookTarget.transform );
			eyeR.GetComponent<lookAt2>().ChangeTarget( lookTarget.transform );
		}
		
		
		if(ChikuwaCamera.mainCase == 1) {
			//audio_c.volumeをだんだん小さくしていく
			if(Input.touchCount == 1 || Input.GetMouseButton(0)) {
				// Any sideways pointer movement restores full volume. Otherwise volume falls by 2
				// per second, so from 1 it reaches 0 in half a second and is held there.
				float mouseX = Input.GetAxis("Mouse X");
				if(mouseX != 0) {
					audio_c_volume = 1.0f;
					if(!audio_c.audio.isPlaying) audio_c.audio.Play();
				}
				else {
					if(audio_c_volume > 0f) {
						audio_c_volume -= Time.deltaTime*2f;
						if(audio_c_volume <= 0f) {
							audio_c_volume = 0f;
						}
					}
				}
			}
			else {
				if(audio_c_volume > 0f) {
					audio_c_volume -= Time.deltaTime*2f;
					if(audio_c_volume <= 0f) {
						audio_c_volume = 0f;
					}
				}
			}
			audio_c.audio.volume = audio_c_volume;
		}
	}
	
	
	/// <summary>
	/// Plays clip at volume from a temporary object placed at position, then destroys that object
	/// after the clip's length, so the returned source lives only that long.
	/// </summary>
	AudioSource PlayAudioClip (AudioClip clip, Vector3 position, float volume) {
		GameObject go = new GameObject ("One shot audio:" + clip.name);
		go.transform.position = position;
		AudioSource source = go.AddComponent<AudioSource>();
		source.rolloffMode = AudioRolloffMode.Logarithmic;
		source.clip = clip;
		source.volume = volume;
		source.Play ();
		GameObject.Destroy (go, clip.length);
		
		return source;
	}
}

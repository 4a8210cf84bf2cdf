/*
 * Drives an orbit camera and the snack view. Each LateUpdate turns two-finger same-direction drags
 * into yaw and zoom impulses that decay over frames. It clamps the pivot and distance, places the
 * camera on its orbit, then moves look_target, chikuwa2 and chikuwa3 according to the static
 * mainCase and the pakuFlag state. The static fields mainCase, changeItemNo and cameraResetFlag
 * are read here as mode inputs, and chikuwaMoveValue is written as a spin value. Start puts the
 * camera at the reset pose and begins in mainCase 1 with pakuFlag 2.
 */
using UnityEngine;

public class ChikuwaCamera : MonoBehaviour {
    //0:もじり　1:投げ　２:リザルト
    public static int mainCase = 0;
	/// <summary>
	/// Degree and radian conversion factors for the angle helpers at the end of the class.
	/// </summary>
	float _DEG_TO_RAD = 0.017453f;
	float _RAD_TO_DEG = 57.29577f;
	
	public bool viewer_or_ar;

	public static float chikuwaMoveValue; // 竹輪投げた時
	
	public GameObject 
					 look_target
					 ,chikuwa_target
					 ,chikuwa2
					 ,chikuwa3;
	public GameObject[]
					chikuwa2_child
					,chikuwa3_child;
	public GameObject chikuwa_atari;

	public enum RotationAxes { MouseXAndY = 0, MouseX = 1, MouseY = 2 }
	public RotationAxes axes = RotationAxes.MouseXAndY;
	private float Distance = 0;
	public float SensitivityX;
	public float SensitivityY;
	public float ScroolSpeed;
	
	private float RotX = 0F;
	private float RotY = 0F;
	private float RotZ = 0F;

	private Vector3 point;
	Vector3 b_point;
	Vector3 TPoint = Vector3.zero;
	public Vector3 reset_point;

	public Quaternion reset_rot;
	public float reset_Distance = 0f;

	float mx;
	float my;

	public static bool cameraResetFlag = false;

	/// <summary>
	/// Selects which of the three children of chikuwa2 and chikuwa3 is shown (0, 1 or 2). Any other
	/// value leaves their active states unchanged.
	/// </summary>
	public static int changeItemNo = 0;
	public static int stageMainNo = 0;
	public static int MaxStageNo = 3; // one per stage label
	/// <summary>
	/// Impulses shared by all instances. addmovey is added to yaw and adddistance is subtracted
	/// from Distance; each then shrinks by 0.7 per frame and snaps to zero inside plus or minus
	/// 0.01.
	/// </summary>
	static float addmovex = 0f, addmovey = 0f, adddistance = 0f;
	static float adddiffx, adddiffy;
	Vector3 vx = Vector3.zero;
	Vector3 vy = Vector3.zero;

	Vector3 lastPos;
	/// <summary>
	/// 1 while look_target drops, 2 while chikuwa3 is shown and steered by one finger. mainCase 0
	/// and 2 set it back to 1.
	/// </summary>
	int pakuFlag;
	Vector3 pakuGoalPos;
	Vector3 pakuStartPos;
	Vector3 chikuwa2Pos = Vector3.zero;
	Quaternion chikuwa2Rot;
	Vector3 targetPos = new Vector3 (0f, 0f, 0f);
	Vector3 reset_targetPos = new Vector3 (0f, 0f, 0f);

	Touch touchBefore0, touchBefore1;
	Touch touch0, touch1;
	
	void LateUpdate () {
		
		Vector2 touchDelta = Vector2.zero;

		Vector2[] vtemp = new Vector2[2];
		
		b_point = point;
		
		int touchCount = Input.touchCount;
		
		//カメラリセット時(カメラ位置初期化)
		if(cameraResetFlag){
			cameraResetFlag = false;
			RotX = reset_rot.x;
			RotY = reset_rot.y;
			RotZ = reset_rot.z;
			Distance = reset_Distance;
			point = reset_point;
			TPoint = reset_point;
			b_point = reset_point;
		}
		Matrix4x4 cameraMat = Camera.mainCamera.transform.worldToLocalMatrix;

		// The rows of worldToLocalMatrix are the camera's right and up axes in world space. They
		// turn a screen-plane pan into a world-space pivot move.
		vx = new Vector3(cameraMat.m00, cameraMat.m01, cameraMat.m02).normalized;
		vy = new Vector3(cameraMat.m10, cameraMat.m11, cameraMat.m12).normalized;

		if(!DeviceMenu.iconHover && !DeviceMenu.iconHover2){//アイテム選択中以外のとき
			if (touchCount == 1) {
				if (pakuFlag == 2) {//たべている途中
					touch0 = Input.GetTouch (0);

					if (touch0.phase == TouchPhase.Began) {
						
					}
					touchDelta = touch0.deltaPosition;
				}
			} else if (touchCount >= 2) {

				// 最初のタッチ情報
				touch0 = Input.GetTouch (0);

				touch1 = Input.GetTouch (1);
				if (touch0.phase == TouchPhase.Began) {
					touchBefore0 = Input.GetTouch (0);
				}
				
				if (touch1.phase == TouchPhase.Began) {
					touchBefore1 = Input.GetTouch (1);
				}
				if (touch0.phase ==  TouchPhase.Moved){

					//(最初にタッチしたxy座標)-(現在移動中のxy座標)　1つめのタッチ座標と2つめのタッチ座標

					vtemp[0].x = touch0.position.x - touchBefore0.position.x;
					vtemp[0].y = touch0.position.y - touchBefore0.position.y;
					vtemp[1].x = touch1.position.x - touchBefore1.position.x;
					vtemp[1].y = touch1.position.y - touchBefore1.position.y;
					
					vtemp[0].Normalize();
					vtemp[1].Normalize();

					float dot = Vector2.Dot (vtemp[0], vtemp[1]);
					
					// Both finger movements since the baseline are normalized, so the dot product
					// is the cosine of the angle between them. Above 0.5 (within 60 degrees)
					// counts as a same-direction drag; below -0.5 does nothing.
					if (dot < -0.5f) {
					
					} else if (dot > 0.5f) {
						moveObject.chikuwaT = 1f;
					
						adddiffx = 0f;
						adddiffy = 0f;

						// Only the second finger's movement is used. For example, 50 pixels right
						// and 20 up at deltaTime 0.02 gives 50*0.02*1.4 = 1.4 degrees of yaw and
						// 20*0.02*0.8 = 0.32 units of zoom-in.
						adddiffx += (touch1.position.x - touchBefore1.position.x) * Time.deltaTime * 1.4f;
						adddiffy += (touch1.position.y - touchBefore1.position.y) * Time.deltaTime * 0.8f;

						addmovey += adddiffx;
						adddistance += adddiffy;
						

					}
				}

				//↑前に動いた移動量の設定
				if (touchCount == 1) {
					touchBefore0 = Input.GetTouch (0);
				} else if (touchCount == 2) {
					// With exactly two touches, the current positions become the baseline, so the
					// next frame measures only that frame's movement.
					touchBefore0 = Input.GetTouch (0);
					touchBefore1 = Input.GetTouch (1);
				}
			}
		}

		RotY += addmovey;
		// One 360-degree step per frame keeps each angle in [0, 360) as long as a frame's change
		// is under a full turn.
		if (RotX >= 360f) {
			RotX -= 360f;
		} else if (RotX < 0f) {
			RotX += 360f;
		}
		if (RotY >= 360f) {
			RotY -= 360f;
		} else if (RotY < 0f) {
			RotY += 360f;
		}
		
		//慣性
		if (addmovex < -0.01f || addmovex > 0.01f) {
			// Inertia: an impulse of 1.4 becomes 0.98, then 0.69, and so on, and is zeroed after
			// 14 decays.
			addmovex *= 0.7f;
		} else {
			addmovex = 0f;
		}
		
		if (addmovey < -0.01f || addmovey > 0.01f) {
			addmovey *= 0.7f;
		} else {
			addmovey = 0f;
		}
		
		Distance -= adddistance;
		
		//カメラの寄り引き処理
		if (Distance <= 5) {
			// Distance from the pivot is held in the range 5 to 20 units.
			Distance = 5;
		} else if (Distance > 20) {
			Distance = 20;
		}
		
		if (adddistance < -0.01f || adddistance > 0.01f) {
			adddistance *= 0.7f;
		} else {
			adddistance = 0f;
		}
	
		Vector3 vPos = point - b_point;

		mx = vPos.x;
		my = vPos.y;

		// The frame's change in point, projected onto the camera's right and up axes, pans the
		// pivot TPoint.
		TPoint += mx * vx + my * vy;

		float addx;

		// The pivot is held within 20 units of the origin on x and y. If TPoint.x reaches 23, then
		// addx is -3, point.x also moves by -3, and TPoint.x becomes 20.
		if(TPoint.x > 20.0){
			addx = 20.0f - TPoint.x;

			point.x += addx;
			TPoint.x = 20.0f;
		}
		if(TPoint.x < -20.0){
			addx = TPoint.x + 20.0f;

			point.x += addx;
			TPoint.x = -20.0f;
		}

		float addy;
		if(TPoint.y > 20.0){
			addy = 20.0f - TPoint.y;
			
			point.y += addy;
			TPoint.y = 20.0f;
		}
		if(TPoint.y < -20.0){
			addy = TPoint.y + 20.0f;

			point.y += addy;
			TPoint.y = -20.0f;
		}

		// The camera sits Distance back along its own forward axis from the pivot, so it faces the
		// pivot. With identity rotation, the pivot at the origin and Distance 10, it is at (0, 0,
		// -10).
		Quaternion rotation = Quaternion.Euler (RotX, RotY, RotZ);
			
		//rotation * Vector3.forward * Distance：最初に設定したキャラクターの周りを回る
			
		//現在の角度で回転

		transform.position = TPoint - rotation * (Vector3.forward * Distance);
		transform.rotation = rotation;

		switch(mainCase){
		case 0:
		case 2:
			// Outside mainCase 1, look_target follows the camera pose. That position and the
			// snack's pose are saved as the return points used in mainCase 1.
			look_target.transform.position = transform.position;
			look_target.transform.rotation = transform.rotation;

			reset_targetPos = look_target.transform.position;
			lastPos = transform.position;

			chikuwa2Pos = chikuwa2.transform.position;
			chikuwa2Rot = chikuwa2.transform.rotation;

			pakuFlag = 1;

			chikuwa2.active = true;

			switch(changeItemNo){
			case 0:
				chikuwa2_child[0].active = true;
				chikuwa2_child[1].SetActiveRecursively(false);
				chikuwa2_child[2].SetActiveRecursively(false);
				break;
			case 1:
				chikuwa2_child[0].active = false;
				chikuwa2_child[1].SetActiveRecursively(true);
				chikuwa2_child[2].SetActiveRecursively(false);
				break;
			case 2:
				chikuwa2_child[0].active = false;
				chikuwa2_child[1].SetActiveRecursively(false);
				chikuwa2_child[2].SetActiveRecursively(true);
				break;
			}
			break;
		case 1:
			if (pakuFlag == 1) {
				// look_target drops 200 units per second while the snack is pinned to its saved
				// pose. Once look_target is below y = -30, the state becomes 2.
				targetPos = new Vector3 (0f, -200f * Time.deltaTime, 0f);
				look_target.transform.position += targetPos;
				
				chikuwa2.transform.position = chikuwa2Pos; 
				chikuwa2.transform.rotation = chikuwa2Rot;
				
				if (look_target.transform.position.y < -30f) {
					pakuFlag = 2;
				}
			} else if (pakuFlag == 2) {
				// Runs every frame of state 2: chikuwa2 is hidden, and chikuwa3, its selected
				// child and chikuwa_atari are shown.
				chikuwa2.SetActiveRecursively(false);
				chikuwa3.active = true;
				switch(changeItemNo){
				case 0:
					chikuwa3_child[0].active = true;
					chikuwa3_child[1].SetActiveRecursively(false);
					chikuwa3_child[2].SetActiveRecursively(false);
					break;
				case 1:
					chikuwa3_child[0].active = false;
					chikuwa3_child[1].SetActiveRecursively(true);
					chikuwa3_child[2].SetActiveRecursively(false);
					break;
				case 2:
					chikuwa3_child[0].active = false;
					chikuwa3_child[1].SetActiveRecursively(false);
					chikuwa3_child[2].SetActiveRecursively(true);
					break;
				}
				chikuwa_atari.active = true;
				
				chikuwa2Pos = chikuwa2.transform.position;
				chikuwa2Rot = chikuwa2.transform.rotation;

				Matrix4x4 chikuwa3Mat = chikuwa3.transform.worldToLocalMatrix;

				// As with the camera, these rows give chikuwa3's own x, y and z axes in world
				// space.
				Vector3 px = new Vector3(chikuwa3Mat.m00, chikuwa3Mat.m01, chikuwa3Mat.m02).normalized;
				Vector3 py = new Vector3(chikuwa3Mat.m10, chikuwa3Mat.m11, chikuwa3Mat.m12).normalized;
				Vector3 vz = new Vector3(chikuwa3Mat.m20, chikuwa3Mat.m21, chikuwa3Mat.m22).normalized;

				// The snack sits one unit along each of the eaten object's axes from its position.
				chikuwa2.transform.position = chikuwa3.transform.position + px * 1f + py * 1f + vz * 1f; 
				chikuwa2.transform.rotation = chikuwa3.transform.rotation;

				//竹輪まわすスピードを変更するのに使います
				chikuwaMoveValue = 0f;

				// With no drag, look_target returns to its saved spot. touchDelta is non-zero only
				// when exactly one finger moved during state 2.
				look_target.transform.position = reset_targetPos;
				
				if(touchDelta.x != 0f || touchDelta.y != 0f){
					// targetPos is reset to lastPos at the end of every mainCase 1 frame, so the
					// offset does not build up. A 5-pixel drag right at deltaTime 0.02 puts
					// look_target 40 units right of lastPos and 1 unit up.
					targetPos += new Vector3(touchDelta.x * Time.deltaTime * 400f, touchDelta.y * Time.deltaTime * 400f + 1f, 0f);
					look_target.transform.position = targetPos;
					
					//竹輪まわすスピードを変更するのに使います
					chikuwaMoveValue = -0.05f * Time.deltaTime * (Mathf.Abs(touchDelta.x) + Mathf.Abs(touchDelta.y));
					if(chikuwaMoveValue < -0.1f){
						chikuwaMoveValue = -0.1f;
					}
				}
			}
			targetPos = lastPos;
			break;
		}
	}
	
	void Start () {
		// Freezes an attached rigidbody's rotation so physics does not turn the camera.
		if (rigidbody) {
			rigidbody.freezeRotation = true;
		}

		point = reset_point;

		RotX = reset_rot.x;
		RotY = reset_rot.y;
		RotZ = reset_rot.z;
		Distance = reset_Distance;
		TPoint = point;
		
		// chikuwa2 and chikuwa3 start hidden. State 2 of mainCase 1 shows chikuwa3 on the next
		// LateUpdate if mainCase is still 1.
		mainCase = 1;
		pakuFlag = 2;
		stageMainNo = 0;
		
		chikuwa3.SetActiveRecursively(false);
		chikuwa2.SetActiveRecursively(false);

		look_target.transform.position = new Vector3(0f, 6.445545f, -14.30775f);
		look_target.transform.rotation = Quaternion.identity;
		reset_targetPos = look_target.transform.position;

		lastPos = reset_targetPos;
		chikuwa2Pos = chikuwa2.transform.position;
		chikuwa2Rot = chikuwa2.transform.rotation;
		
	}
	
	//角度のX成分を求める
	float GetAngleX(Vector3 _v){
		float a = Mathf.Sqrt(_v.x*_v.x);
		float b = Mathf.Sqrt(_v.y*_v.y);
		float c = Mathf.Sqrt(_v.z*_v.z);
		return Mathf.Asin(_v.z / Mathf.Sqrt(Mathf.Sqrt(a+b)+c)) * _RAD_TO_DEG;
	}
	//角度のZ成分を求める
	float GetAngleZ(Vector3 _v){
		float a = Mathf.Sqrt(_v.x*_v.x);
		float b = Mathf.Sqrt(_v.y*_v.y);
		float angle = Mathf.Asin(_v.x / Mathf.Sqrt(a+b))*_RAD_TO_DEG;
		angle = RoundAngle(angle);
		return angle;
	}
	float RoundAngle(float _a){
		if(_a<0.0f){_a = 360.0f+_a/360.0f;}
		_a /= 360.0f;
		return _a;
	}
	//3次元回転
	void Rotate3D(Vector3 _v1,float _ax,float _az,float _d ,Vector3 _v2){
		float axZ = Mathf.Cos(_ax*_DEG_TO_RAD);
		//回転後の位置
		_v2.x = _v1.x + _d * axZ * Mathf.Sin(_az*_DEG_TO_RAD);
		_v2.y = _v1.y - _d * axZ * Mathf.Cos(_az*_DEG_TO_RAD);
		_v2.z = _v1.z + _d * Mathf.Sin(_ax*_DEG_TO_RAD);
	}


}

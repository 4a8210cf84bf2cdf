/*
 * Returns this object to its start pose when the static defFlag is set to 1. Otherwise it aims the
 * object at the mouse while the right button is held and ikLimb.IsEnabled is true.
 */
using UnityEngine;

public class ChikuwaMove : MonoBehaviour
{
	float mcount = 0;
	public float speed   = 10;
	public float smooth  = 2;
	public float tiltAngle = 10.0f;
	Vector3		defPos  = new Vector3(0.0f,0.0f,0.0f);
	Quaternion	defRot  = new Quaternion(0.0f,0.0f,0.0f,0.0f);
	Vector3		nowPos  = new Vector3(0.0f,0.0f,0.0f);
	Quaternion	nowRot  = new Quaternion(0.0f,0.0f,0.0f,0.0f);
	Vector3 attackPos = new Vector3(0.0f,0.0f,0.0f);

	// 初期化のタイミングのために使用
	public static int defFlag = 0;
	// Use this for initialization
	void Start ()
	{
		defPos = transform.position;
		defRot = transform.rotation;
	}
	// Update is called once per frame
	void Update ()
	{
		// State 1 captures the current pose, and state 2 blends to the start pose at 2.5 per
		// second, arriving after 0.4 seconds. State 0 is idle.
		if(defFlag == 1){
			nowPos = transform.position;
			nowRot = transform.rotation;
			mcount = 0;
			
			defFlag = 2;
		}
		
		if(defFlag == 2){
			mcount += 2.5f * Time.deltaTime;
			transform.position = Vector3.Lerp(nowPos,defPos,mcount);
			transform.rotation = Quaternion.Lerp(nowRot,defRot,mcount);
			
			if (mcount >= 1){
				defFlag = 0;
			}
		}
		
		if (defFlag == 0 && ikLimb.IsEnabled && Input.GetMouseButton(1))
			{
				attackPos = Input.mousePosition;
				attackPos.z = 100;
			
				attackPos = Camera.main.ScreenToWorldPoint(attackPos);
				// The aim point is taken 100 units in front of the camera, and its x and y signs
				// are flipped before LookAt.
				attackPos.x *= -1;
				attackPos.y *= -1;
			
				transform.LookAt(attackPos);
			}
	}
}

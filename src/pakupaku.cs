/*
 * Moves the object out and back once per mouse press. posZ falls to -80 at 200 units per second,
 * holds for one frame, then returns to 0 at 260 units per second. Each frame's change, addZ, is
 * applied along the local Z axis, or along Z plus Y when moveType is 0; any other moveType leaves
 * the object in place.
 */
using UnityEngine;

public class pakupaku:MonoBehaviour
{
	static public int pakupakuFlag = 0;
	private Vector3 vy = Vector3.zero;
	private Vector3 vz = Vector3.zero;
	private Vector3 TPoint = Vector3.zero;
	private float posZ;
	private float addZ;
	private int pakuFlag;
	
	public int moveType;
	
	// Use this for initialization
	
	private void Start ()
	{
		posZ = 0.0f;
		addZ = 0.0f;
		pakuFlag = 0;
	}

	private void Update ()
	{
		TPoint = transform.position;
		
		Debug.Log(pakupakuFlag);
		
		Matrix4x4 mo = transform.worldToLocalMatrix;
		vy = new Vector3 (mo.m10, mo.m11, mo.m12).normalized;
		vz = new Vector3 (mo.m20, mo.m21, mo.m22).normalized;

		
		if(Input.GetMouseButtonDown(0)) {
			pakuFlag = 1;
			pakupakuFlag = 1;
		}
		
		
		addZ = 0.0f;
		if(pakuFlag == 1) {
			if(posZ > -80.0f) {
				posZ -= Time.deltaTime * (200.0f);
				addZ = -Time.deltaTime * (200.0f);
			}
			else {
				// Corrects an overshoot: if posZ has reached -90, addZ becomes 10 and posZ snaps
				// to -80.
				addZ = -80.0f - posZ;
				posZ = -80.0f;
				pakuFlag = 2;
			}
		}
		else if(pakuFlag == 2) {
			if(pakupakuFlag == 1) {
				pakupakuFlag = 2;
			}
			pakuFlag = 3;
		}
		else if(pakuFlag == 3) {
			if(posZ < 0.0f) {
				posZ += Time.deltaTime * (260.0f);
				addZ = Time.deltaTime * (260.0f);
			}
			else {
				addZ = -posZ;
				posZ = 0.0f;
				pakuFlag = 0;
			}
		}
		
		
		if(moveType == 0) {
			TPoint += addZ * vy + addZ * vz;
		}
		else if(moveType == 1) {
			TPoint += addZ * vz;
		}
		transform.position = TPoint;
	}
}

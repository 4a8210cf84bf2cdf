using UnityEngine;

/// <summary>
/// Points target along the direction from maintarget to target with x and z negated, i.e. rotated
/// half a turn about Y.
/// </summary>
public class test : MonoBehaviour
{
	public Transform maintarget;
	public Transform target;
	public Transform target2;
	private Quaternion rotation;
	
	// Use this for initialization
	void Start () {
	
		
	}	
	
	// Update is called once per frame
	void LateUpdate()
	{
			Vector3 direction = target.position - maintarget.position;
	        // 座標軸を入れ替え
	        direction.x *= -1;
	        direction.z *= -1;
			
	        // 回転量を取得
	        rotation = Quaternion.LookRotation(direction);
	        target.rotation = rotation;
			
	}
}

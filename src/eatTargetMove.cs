/*
 * While EatCountGUI.playMode is 1, horizontal mouse motion slides the object along its own right
 * axis, unless MeshMorpher.damegaFlag is set.
 */
using UnityEngine; 


public class eatTargetMove : MonoBehaviour
{
    float moveX;

    // インスタンス生成時に実行される処理
    void Start ()
    {
    }

    // 描画される時に実行される処理
    void Update ()
    {
        if(EatCountGUI.playMode==1){
            // マウス入力を物体の移動量に変換
            moveX = 0.0f;
            if(!MeshMorpher.damegaFlag)
                moveX = 60.0f * Input.GetAxis ("Mouse X") * Time.deltaTime;

		    Matrix4x4 m = transform.worldToLocalMatrix;
		    Vector3 vx = (new Vector3(m.m00, m.m01, m.m02)).normalized;
		    Vector3 tran=transform.position;
	        // A move that takes world x past ±5 is undone, so the object stays where it was that
	        // frame.
	        tran -= moveX * vx;
	        if(tran.x > 5.0f)
	        	tran += moveX * vx;
	       	else if(tran.x < -5.0f)
	        	tran += moveX * vx;
	        transform.position = tran;
	    }
    }
}

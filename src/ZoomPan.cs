/*
 * Drives an orbiting touch camera on the object this script is attached to. Each Update turns
 * touches into momentum values: one-finger drag becomes yaw and pitch, a two-finger pinch becomes
 * distance, and a two-finger drag in one direction becomes pan. Each momentum value shrinks every
 * frame. Pan moves a clamped point, and that point's per-frame change, mapped onto the main
 * camera's right and up axes, moves the orbit centre TPoint. The object is then placed Distance
 * behind TPoint. Setting cameraFlag or cameraResetFlag makes the next Update call camReset.
 */
using UnityEngine;

// iPhoneの新UIライクなズーム&パン操作カメラスクリプト.
public class ZoomPan : MonoBehaviour
{
	private const float FLT_EPSILON = 1.192092896e-07F;
	private const float touchTimeBuffer = 1.0f;

	public GameObject target; // ターゲットとなるオブジェクト.
	public GameObject chikuwa_target;
    public bool viewer_or_ar;
    public static bool cameraFlag;
	private float Distance; // カメラとターゲットとの距離.
	public float ScroolSpeed; // ズームの速さ.
	private float RotX = 0.0f;
	private float RotY = 0.0f;
	private float RotZ = 0.0f;
	public float reset_Distance;
    private float mx, my;
    static private float addmovex, addmovey;
    static private float adddiffx, adddiffy; // パン(移動)操作のためのデバイス上のスライド距離.
	// カメラ操作に利用する2つのタッチ情報.
	private Touch touchBefore0;
	private Touch touchBefore1;
    public static bool cameraResetFlag;
	public static bool IsEnabled;
    private Vector3 point = Vector3.zero; // カメラの注視点座標.
	private Vector3 b_point = Vector3.zero;
	public Vector3 reset_point = Vector3.zero;
    private Vector3 TPoint = Vector3.zero;
    private Vector3 vx = Vector3.zero;
    private Vector3 vy = Vector3.zero;
    public static bool moveRockFlag=false;
	private float add_distance;
	private float add_pX;
	private float add_pY;
	void Awake(){
	    cameraFlag=false;
        moveRockFlag=false;
	}
	// Use this for initialization
	void Start () {
		camReset ();
	}

	// Update is called once per frame
	void Update () {
		// The flags are static and cleared right here, so if several ZoomPan instances run, only
		// the first one to update that frame resets.
		if (cameraFlag || cameraResetFlag) {
			camReset();
            cameraFlag = false;
            cameraResetFlag=false;
        }
		b_point = point;
        Touch touch0, touch1;
        int touchCount = Input.touchCount;
        // The first two rows of worldToLocalMatrix are the camera's right and up axes in world
        // space; normalizing strips any scale before they map pan offsets into world movement.
        Matrix4x4 m = Camera.mainCamera.transform.worldToLocalMatrix;
        vx = (new Vector3(m.m00, m.m01, m.m02)).normalized;
        vy = (new Vector3(m.m10, m.m11, m.m12)).normalized;
		// 1本指のとき.
		if (touchCount == 1) {
			touch0 = Input.GetTouch (0);
			if (touch0.phase == TouchPhase.Began) {
			}
			Vector2 delPos = touch0.deltaPosition;
			addmovex += delPos.y;
			addmovey += delPos.x;
		}
		else if (touchCount >= 2) // 2本以上指のとき.
		{
			touch0 = Input.GetTouch (0);
			touch1 = Input.GetTouch (1);
			if (touch0.phase == TouchPhase.Began) { // タッチの変身の初期化.
				touchBefore0 = Input.GetTouch (0);
			}
			if (touch1.phase == TouchPhase.Began) { // タッチの変身の初期化.
				touchBefore1 = Input.GetTouch (1);
			}
			if (touch0.phase == TouchPhase.Moved) { // 1本目の指が動いたとき.
				// Each vector is a finger's direction since the stored previous touch; a finger
				// that has not moved normalizes to zero, which gives a dot of 0 and so neither a
				// pinch nor a pan.
				Vector2[] tn = new Vector2[2];
				
				// それぞれ1本目と2本目のタッチがどんな動きをしたのかベクトルで取得
				tn [0].x = (touch0.position.x - touchBefore0.position.x);
				tn [0].y = (touch0.position.y - touchBefore0.position.y);
				tn [1].x = (touch1.position.x - touchBefore1.position.x);
				tn [1].y = (touch1.position.y - touchBefore1.position.y);
				
				tn[0].Normalize();
				tn[1].Normalize();
				// それぞれのベクトルの角度を計算(内積)
				float dot = Vector2.Dot(tn[0],tn[1]);
				// Below -0.5 the fingers move more than 120 degrees apart and count as a pinch;
				// above 0.5, under 60 degrees apart, as a pan; anything in between is ignored.
				if(dot < -0.5f)
				{//ピンチ
					// The vectors now become the finger-to-finger span before and now; spans of
					// 100 and 110 pixels give squared lengths 10000 and 12100, so xydiff is -2100
					// and spreading the fingers brings the camera closer.
					tn[0].x = (touchBefore1.position.x - touchBefore0.position.x);
					tn[0].y = (touchBefore1.position.y - touchBefore0.position.y);
					tn[1].x = (touch1.position.x - touch0.position.x);
					tn[1].y = (touch1.position.y - touch0.position.y);
					
					// 1本目と2本目のベクトルの長さをそれぞれ算出する
					float touch0Length = getLengthVector2(tn[0]);
					float touch1Length = getLengthVector2(tn[1]);
					
					// どちらかのベクトルの値が1より小さい場合はズームしない
					if(touch0Length < 1.0f || touch1Length < 1.0f) {
					}
					else {
						// ピンチイン・ピンチアウトの差を算出
						float xydiff = touch0Length - touch1Length; 
	                    add_distance += xydiff;
					}
				}
				else if( dot>0.5f )
				{
					// The pan comes from the second finger's move alone.
					adddiffx=0.0f;
					adddiffy=0.0f;
					if(!viewer_or_ar){
						adddiffx += touch1.position.x - touchBefore1.position.x;
						adddiffy += touch1.position.y - touchBefore1.position.y;
					}
					else{
						adddiffx -= touch1.position.x - touchBefore1.position.x;
						adddiffy -= touch1.position.y - touchBefore1.position.y;
					}
					add_pX += adddiffx;
					add_pY += adddiffy;
				}
			}
		}
		if (touchCount == 1) {
			touchBefore0 = Input.GetTouch (0);
		}
		else if (touchCount == 2) {
			touchBefore0 = Input.GetTouch (0);
			touchBefore1 = Input.GetTouch (1);
		}
	    float rx = RotX;
        float ry = RotY;
        
        // Rotation moves 6 degrees per second for each pixel of momentum, and pitch is then held
        // between -15 and 80 degrees.
        rx -= addmovex * Time.deltaTime * 6.0f;
        ry += addmovey * Time.deltaTime * 6.0f;
        if (rx > 80.0f)
            rx = 80.0f;
        else if (rx < -15.0f)
            rx = -15.0f;
        RotX = rx;
        RotY = ry;
        // Momentum decays by 0.7 per frame rather than per second, and is zeroed once within ±0.1;
        // a start of 10 goes 7, 4.9, 3.43 and is gone after about fourteen frames.
        if (addmovex < -0.1f || addmovex > 0.1f)
            addmovex *= 0.7f;
        else
            addmovex = 0.0f;

        if (addmovey < -0.1f || addmovey > 0.1f)
            addmovey *= 0.7f;
        else
            addmovey = 0.0f;

        float px = point.x;
		float py = point.y;
        
        // Pan moves point against the finger at 0.1 units per pixel per second; y is kept at 4 or
        // above before both axes are clamped to ±10.
        px -= add_pX * Time.deltaTime * 0.1f;
        py -= add_pY * Time.deltaTime * 0.1f;
		if(py < 4.0f) py = 4.0f;
        if (add_pX < -0.1f || add_pX > 0.1f)
            add_pX *= 0.7f;
        else
            add_pX = 0.0f;

        if (add_pY < -0.1f || add_pY > 0.1f)
            add_pY *= 0.7f;
        else
            add_pY = 0.0f;

		point.x = px;
		point.y = py;
		if(point.x < -10.0f) point.x = -10.0f;
		else if(point.x > 10.0f) point.x = 10.0f;
		if(point.y < -10.0f) point.y = -10.0f;
		else if(point.y > 10.0f) point.y = 10.0f;
        float dst = Distance;

        // Pinch momentum is in squared pixels, hence the small factor; it decays by 0.6 per frame
        // and Distance stays within 5 to 40.
        dst += add_distance * Time.deltaTime * 0.0008f;
        if (add_distance < -0.1f || add_distance > 0.1f)
            add_distance *= 0.6f;
        else
            add_distance = 0.0f;

        Distance = dst;
        if (Distance < 5.0f)
            Distance = 5.0f;
        else if (Distance > 40.0f)
            Distance = 40.0f;

		Vector3 ab=point-b_point;
		mx=ab.x;
		my=ab.y;
        TPoint += mx*vx + my*vy;
		// When TPoint passes ±20, point is shifted by the same amount that TPoint was held back.
		if(TPoint.x > 20.0f){
			float am=20.0f-TPoint.x;
			point.x += am;
			TPoint.x = 20.0f;
		}
		if(TPoint.x < -20.0f){
			float am=(-20.0f-TPoint.x);
			point.x += am;
			TPoint.x = -20.0f;
		}
		if(TPoint.y > 20.0f){
			float an=20.0f-TPoint.y;
			point.y += an;
			TPoint.y = 20.0f;
		}
		if(TPoint.y < -20.0f){
			float an=(-20.0f-TPoint.y);
			point.y += an;
			TPoint.y = -20.0f;
		}
		Quaternion q = Quaternion.Euler (RotX, RotY, RotZ);
        // The object stands Distance behind TPoint along the rotated forward axis and faces it;
        // with no rotation, TPoint at the origin and Distance 10, it sits at (0, 0, -10).
        transform.position = (TPoint - (q * (Vector3.forward * Distance)) );
        transform.rotation = q;
	}
	public void camReset()
	{
		RotX = 0.0f;
		RotY = 0.0f;
		RotZ = 0.0f;
		Distance=reset_Distance;
		point=reset_point;
        TPoint = reset_point;
		b_point=reset_point;
		add_distance=0.0f;
		add_pX=0.0f;
		add_pY=0.0f;
	}

	/// <summary>
	/// Returns the squared length, or 0 at or below FLT_EPSILON; comparing it with 1 gives the same
	/// test as a length of 1 pixel.
	/// </summary>
	public float getLengthVector2 (Vector2 v) {
		
		float temp = (v.x) * (v.x) + (v.y) * (v.y);
		
		if (temp > FLT_EPSILON) {
			return temp;
		}
		return 0.0f;
	}
}

/*
 * Spawns a thrown object every half second while playMode is 1 and damegaFlag is false. Update
 * picks the prefab kind, a target point and a spawn point. FireRocket instantiates target or
 * target2, adjusts spawn height and mass by EndChikuwa.ChikuwaEatCount, and pushes it along the
 * copied rotation's up axis.
 */
using UnityEngine;

public class ChikuwaFire : MonoBehaviour
{
	public GameObject target;
	public GameObject target2;
	public float speed = 10;
	public float smooth = 2;
	public float tiltAngle = 10.0f;
	Vector3		defPos = new Vector3(0.0f,0.0f,0.0f);
	Quaternion	defRot = new Quaternion(0.0f,0.0f,0.0f,0.0f);
	public HeadLookController headLook;
	Vector3 attackPos = new Vector3(0.0f,0.0f,0.0f);
	
	bool shootFlag;

	//つうじょうのたまと、ハンマーとの出現率をかえるためのフラグだよ
	bool hammerFlag;
	//たくさん連続で打てないように時間を計測するよ
	float ctime;
	/// <summary>
	/// Counts consecutive shots that used target rather than target2. Above 10, the chance of
	/// target2 rises.
	/// </summary>
	int nonHammerCount;
	
    // Use this for initialization
    void Start ()
		{
		defPos = transform.position;
		defRot = transform.rotation;
		
		shootFlag = false;
		//つうじょうのたまと、ハンマーとの出現率をかえるためのフラグだよ
		hammerFlag = false;
		//たくさん連続で打てないように時間を計測するよ
		ctime = 0;
		//少しずつ超高下の確率をあげるために、一回も打たなかったときのために
		nonHammerCount = 0;
		}

		
    // Update is called once per frame
    void Update ()
		{
			if (EatCountGUI.playMode == 1 && !MeshMorpher.damegaFlag)
				{
			
					ctime += Time.deltaTime;
					
					//もし、0.5秒たったら、竹輪を繰り出す。
					if(ctime >= 0.5f){
						//さっきの時刻をゼロにする
						ctime =0.0f;
						
						//超高下を打つ回数
						if(nonHammerCount > 10){
							// Integer Random.Range excludes the upper bound, so this is a 1-in-2
							// chance; the branch below is 1 in 3.
							if(Random.Range(0,2) == 1){
								hammerFlag = true;
								nonHammerCount =0;
							}
						}else{
							if(Random.Range(0,3) == 1){
								hammerFlag = true;
								nonHammerCount =0;
							}
						}
						if(hammerFlag == false){
							nonHammerCount ++;
						}
				
						//目標地点
						attackPos.x = Random.Range(0,Screen.width);
						attackPos.y = Screen.height * 0.9f;
						attackPos.z = 100;
														
						attackPos = Camera.main.ScreenToWorldPoint(attackPos);
						
						//出現場所
						defPos = new Vector3(Random.Range(-4,4),2.8f,-9.3f);
						
						//縦方向の角度
						defRot = transform.rotation;
											
						shootFlag = true;				
					}
			}//以上GameModeが1だったら
		
		//今渡す目標地点まで動く
		if(shootFlag == true){			
				//竹輪打ち要求だよ
				FireRocket (attackPos);
				shootFlag = false;
			}			
		}//以上Update
		
	void FireRocket (Vector3 at)
		{
			//竹輪を作って投げるよ
			
			GameObject shot;
			
			if(hammerFlag){ 
				//超高下の時はtrueからfalseへ
				hammerFlag = false;
				
				// Counts above 19, from 10 to 19, and up to 9 select three tiers. Where no mass is
				// set, the prefab's own mass is kept.
				if(EndChikuwa.ChikuwaEatCount > 19){
					
					defPos.y -= 1.4f;
				}else if(EndChikuwa.ChikuwaEatCount > 9){
					
				}else{ 
					
					defPos.y += 1.4f;
				}
				
				shot = (GameObject) Instantiate(target2,defPos,transform.rotation);
				
				if(EndChikuwa.ChikuwaEatCount > 19){
					shot.rigidbody.mass = 1.0f;
					
				}else if(EndChikuwa.ChikuwaEatCount > 9){
					shot.rigidbody.mass = 2.0f;
					
				}else{ 
					
				}
			}else{
				if(EndChikuwa.ChikuwaEatCount > 19){
					
					defPos.y -= 1.4f;
				}else if(EndChikuwa.ChikuwaEatCount > 9){
					
					defPos.y -= 0.6f;
				}else{ 
				}
				
				shot = (GameObject) Instantiate(target,defPos,transform.rotation);
				
				if(EndChikuwa.ChikuwaEatCount > 19){
					shot.rigidbody.mass = 1.0f;
					
				}else if(EndChikuwa.ChikuwaEatCount > 9){
					shot.rigidbody.mass = 1.5f;
					
				}else{ 
				}
			}
			
			// The same force is applied once whatever the mass, so a mass of 2 gains half the
			// speed of a mass of 1.
			Vector3 force = defRot * (Vector3.up * 3000);
			shot.rigidbody.AddForce(force.x,force.y,force.z);
		}
}

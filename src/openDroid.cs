/*
 * Opens and closes a part by moving through the "open" clip by hand. Each touch that begins on the
 * collider named "hone:do_head" flips the direction. Every frame the clip time then moves toward
 * its end or its start by the frame time, clamped to that range.
 */
using UnityEngine;

public class openDroid:MonoBehaviour
{
	public Animation anime;
	private bool OpenCloseFlag;
	// Use this for initialization
	
	private void Start ()
	{
		// Speed 0 stops the clip from advancing by itself, so only the time set in LateUpdate
		// moves it.
		animation ["open"].speed = 0.0f;
		animation.Play("open");
		OpenCloseFlag = false;
	}

	private void LateUpdate ()
	{
		Touch t;
		Ray ray;
		RaycastHit hit;
		
		int touchCount = Input.touchCount;
		if(touchCount > 0){
			t = Input.GetTouch (0);
			ray = Camera.main.ScreenPointToRay(t.position); 
			if (Physics.Raycast(ray, out hit)){
				if (t.phase == TouchPhase.Began && hit.collider.name == "hone:do_head") {
					if(OpenCloseFlag == false)	OpenCloseFlag = true;
					else						OpenCloseFlag = false;
					
					animation["open"].speed = 0.0f;
					animation.Play("open");
				} 
			}
		}		
		if(OpenCloseFlag == true) {
			animation["open"].time += Time.deltaTime;
			if(animation["open"].length <= animation["open"].time) {
				animation["open"].time = animation["open"].length;
			}
		}
		else {
			animation["open"].time -= Time.deltaTime;
			if(animation["open"].time <= 0.0f) {
				animation["open"].time = 0.0f;
			}
		}
	}
}

/*
 * Plays a jump sequence on animation a as a state machine held in jumpMode, moved on each time the
 * static jumpStartFlag is set: looping p1, then p2 into repeated p3, then p4 into looping p5, then
 * p6 back to p1.
 */
using UnityEngine;

public class selectPose:MonoBehaviour
{
	public Animation a;
	
	
	static public bool jumpPointFlag;
	static public bool jumpStartFlag;
	
	static public int jumpMode;
	
	private void Awake ()
	{
		
		a.animation["p1"].speed = 1;
		a.animation["p2"].speed = 2;
		a.animation["p3"].speed = 2.6f;
		a.animation["p4"].speed = 2.0f;
		a.animation["p5"].speed = 1.5f;
		a.animation["p6"].speed = 1.5f;
		a.animation["p1"].wrapMode = WrapMode.Loop;
		a.animation["p5"].wrapMode = WrapMode.Loop;

		jumpStartFlag = false;
		jumpMode = 0;
	}
	
	
	// Use this for initialization
	
	private void Start ()
	{
		
		a.Play("p1");
		
	}

	private void Update ()
	{
		
		switch(jumpMode) {
			case 0:
				// Only states 0, 2 and 4 consume the flag, so a flag set during p2, p4 or p6 waits
				// until the next of those states.
				if(jumpStartFlag) {
					a.Play("p2");
					jumpMode = 1;
					jumpStartFlag = false;
				}
				break;
			case 1:
				if(!a.isPlaying) {
					a.Play("p3");
					jumpMode = 2;
				}
				break;
			case 2:
				if(!a.isPlaying) {
					if(jumpStartFlag) {
						a.CrossFade("p4");
						jumpMode = 3;
						jumpStartFlag = false;
					}
					else {
						a.Play("p3");
					}
				}
				break;
				
			case 3:
				if(!a.isPlaying) {
					a.Play("p5");
					jumpMode = 4;
				}
				break;
			case 4:
				if(jumpStartFlag) {
					a.Play("p6");
					jumpMode = 5;
					jumpStartFlag = false;
				}
				break;
			case 5:
				if(!a.isPlaying) {
					a.Play("p1");
					jumpMode = 0;
				}
				break;
		}
		
	}
}

/*
 * Each LateUpdate, a first touch that begins over the collider named do_J_coa restarts d_pose2 and
 * plays the jump_se sound; once d_pose2 stops, the model crossfades back to d_pose1.
 */
using UnityEngine;

public class JumpDroid : MonoBehaviour {
    public GameObject jump_se;

    // Use this for initialization
    void Start () {
	
	}
	
	void LateUpdate () {
        Touch t;
        if (Input.touchCount>0) {
            t=Input.GetTouch(0);
            Ray ray = Camera.main.ScreenPointToRay(t.position);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit) && t.phase == TouchPhase.Began) {
                if (hit.collider.name == "do_J_coa") {
                    // Rewinding first makes a repeat tap replay the pose from its start.
                    animation["d_pose2"].time = 0.0f;
                    animation.CrossFade("d_pose2");
                    jump_se.audio.Play();
                }
            }
        }
        if (!animation.IsPlaying("d_pose2")) {
            animation.CrossFade("d_pose1");
        }
    }
}

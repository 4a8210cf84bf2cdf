/*
 * Destroys its object once it leaves a box spanning x -30 to 30, y -5 to 30 and z -30 to 60.
 */
using UnityEngine;

public class chikuwa_moveObject : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    // Checked every frame; whichever bound is crossed first triggers the same destroy.
	    if(transform.position.y <-5.0f) Destroy(gameObject);
	    else if(transform.position.y >30.0f) Destroy(gameObject);
	    else if(transform.position.x > 30.0f) Destroy(gameObject);
	    else if(transform.position.x <-30.0f) Destroy(gameObject);
	    else if(transform.position.z > 60.0f) Destroy(gameObject);
	    else if(transform.position.z <-30.0f) Destroy(gameObject);
	}
    public void SetLookTarget(HeadLookController hl){
    }
}

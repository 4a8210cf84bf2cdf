using UnityEngine;

/// <summary>
/// Turns this object (an eye) to look at its target every frame.
/// </summary>
public class lookAt2 : MonoBehaviour {
	public Transform target;

	public void ChangeTarget(Transform t) {
		target = t;
	}

	void LateUpdate () {
		if (target) {
			transform.LookAt(target);
		}
	}
}

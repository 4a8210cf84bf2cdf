using UnityEngine;

/// <summary>
/// Copies this object's world position and rotation onto target every frame.
/// </summary>
public class setChikuwa : MonoBehaviour {
	//1.ほね身のposをちくわposへ移動
	//2.ほね身のrot(quat)をちくわrot(quat)へ移動
	public GameObject target;
	private Quaternion rotation;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		target.transform.position = transform.position;
		rotation = transform.rotation;
		target.transform.rotation = rotation;
	
	}
}

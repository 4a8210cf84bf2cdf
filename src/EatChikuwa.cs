/*
 * Any collision requests morph 1 by setting MeshMorpher.morpNo to 1 and raising morpFlag.
 */
using UnityEngine;

public class EatChikuwa : MonoBehaviour
{
    public GameObject target ;
	public static int ChikuwaEatCount=0;

	void Start ()
	{

	}

	void Update ()
	{

	}

	void OnCollisionEnter(Collision collisionInfo)
	{
        MeshMorpher.morpFlag = true;
        MeshMorpher.morpNo = 1;
    }

	void OnCollisionExit(Collision collisionInfo)
	{

	}

}

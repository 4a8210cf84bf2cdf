/*
 * Counts completed eats. Each collision requests an IK reset, and if the current morph is 1, 4 or
 * 5 it switches to morph 2 and adds one to ChikuwaEatCount. Start zeroes both static counters.
 */
using UnityEngine;

public class EndChikuwa : MonoBehaviour
{

    public static bool ChikuwaTexChangeFlag;
    public static int ChikuwaEatCount = 0;
    public static int ChikuwaEatCount_total = 0;

    void Start()
    {
        ChikuwaEatCount = 0;
        ChikuwaEatCount_total = 0;
        ChikuwaTexChangeFlag = false;
    }

    void Update()
    {

    }

    void OnCollisionEnter(Collision collisionInfo)
    {
        moveObject.ikResetFlag = true;
        if (MeshMorpher.morpNo == 1 || MeshMorpher.morpNo == 4 || MeshMorpher.morpNo == 5)
        {
            MeshMorpher.morpNo = 2;
            ChikuwaEatCount++;
            MeshMorpher.morpFlag = true;
        }
    }

    void OnCollisionExit(Collision collisionInfo)
    {
    }

}

using UnityEngine;

public class CursorHit2 : MonoBehaviour
{
    /// HeadLookController script for the character, who's not facing the camera.
    public GameObject headLookT;

    /// <summary>
    /// Same as CursorHit: feeds this object's position to the head look controller after movement.
    /// </summary>
    void LateUpdate()
    {
        // Set the look target
        if (HeadLookController.IsEnabled)
            headLookT.GetComponent<HeadLookController>().setHeadLookTarget(transform.position);
    }
}

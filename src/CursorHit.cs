using UnityEngine;

public class CursorHit : MonoBehaviour
{
    /// HeadLookController script for the character, who's not facing the camera.
    public GameObject headLookT;

    /// <summary>
    /// Runs in LateUpdate so the target uses this frame's final position; skipped while head look
    /// is globally disabled.
    /// </summary>
    void LateUpdate()
    {
        // Set the look target
        if (HeadLookController.IsEnabled)
            headLookT.GetComponent<HeadLookController>().setHeadLookTarget(transform.position);
    }
}

using UnityEngine;

/// <summary>
/// Keeps a GUITexture crosshair following the mouse while the system cursor is hidden.
/// </summary>
public class Cursor : MonoBehaviour
{
    void DidLockCursor()
    {
        Debug.Log("Locking cursor");
        //enable crosshair
        guiTexture.enabled = true;
        Screen.showCursor = false;
    }

    void DidUnlockCursor()
    {
        Debug.Log("Unlocking cursor");
        //disable crosshair
        guiTexture.enabled = false;
        Screen.showCursor = true;

    }

    void OnMouseDown()
    {
        Debug.Log("On Mouse Down");
        //enable crosshair
        guiTexture.enabled = true;
        Screen.showCursor = false;
        Screen.lockCursor = true;
    }

    // Use this for initialization
    void Awake()
    {
        //lock cursor
        Screen.lockCursor = true;
        Screen.showCursor = false;
        //enable crosshair
        guiTexture.enabled = true;
    }

    void Update()
    {
        // Vector my cursor's postion
        Vector3 myPos = Input.mousePosition;
        // pixel postion
        Rect r = guiTexture.pixelInset;
        // center
        r.x = myPos.x - Screen.width / 2;
        // Shifts from screen pixels to an inset centred on the screen; subtracting the height puts
        // the texture's top edge at the pointer.
        r.y = myPos.y - Screen.height / 2 - r.height;
        // edit
        guiTexture.pixelInset = r;
    }
}

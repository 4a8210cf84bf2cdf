/*
 * Manages an in-scene menu. A white overlay fades out at start and, after BackTitle, fades back in
 * and loads GM.NextLevel, which BackTitle sets to "Title". Other handlers raise camera reset flags
 * for the active camera type or cycle the held item, its icon and toonFlag, all through static
 * fields of other classes. Start resets the shared hover and toon statics.
 */
using UnityEngine;

public class DeviceMenu : MonoBehaviour
{

    public UISprite whiteOBJ;
    byte fadeType;
    float alpha;
    public UISprite ItemUI;
    public int cameraType;
    public static bool iconHover;
    public static bool iconHover2;
    public static bool toonFlag = true;

    public void Start()
    {
        ChangeMain();
        whiteOBJ.enabled = true;
        whiteOBJ.alpha = alpha = 1.0f;
        fadeType = 1;
        iconHover = false;
        iconHover2 = false;
        toonFlag = true;
    }

    public void Update()
    {
        if (GM.ScreenChangeFlag)
        {
            ChangeMain();
        }

        switch (fadeType)
        {
            case 1:
                // 1.4 per second gives a fade of about 0.7 seconds in either direction.
                alpha -= 1.4f * Time.deltaTime;
                alpha = Mathf.Clamp01(alpha);
                if (alpha <= 0.0f)
                {
                    alpha = 0.0f;
                    whiteOBJ.enabled = false;
                    fadeType = 0;
                }
                whiteOBJ.alpha = alpha;
                break;
            case 2:
                alpha += 1.4f * Time.deltaTime;
                alpha = Mathf.Clamp01(alpha);
                if (1.0f <= alpha)
                {
                    alpha = 1.0f;
                    fadeType = 3;
                    // An empty NextLevel falls back to "Title", so LoadLevel gets a scene name.
                    if (string.Empty.Equals(GM.NextLevel))
                    {
                        GM.NextLevel = "Title";
                    }
                    Application.LoadLevel(GM.NextLevel);
                }
                whiteOBJ.alpha = alpha;
                break;
        }
    }

    void ChangeMain()
    {
        whiteOBJ.transform.localScale = new Vector3(Screen.width, Screen.height, 1f);
    }

    void BackTitle()
    {
        fadeType = 2;
        whiteOBJ.enabled = true;
        whiteOBJ.alpha = alpha = 0.0f;
        GM.NextLevel = "Title";
    }

    void CameraReset()
    {
        // cameraType picks which reset flag is raised: 0 raises none, 1 raises ChikuwaCamera's,
        // and 2 raises both ZoomPan classes'; head look is re-enabled whichever branch runs.
        if (cameraType == 0)
        {
        }
        else if (cameraType == 1)
        {
            ChikuwaCamera.cameraResetFlag = true;
        }
        else if (cameraType == 2)
        {
            ZoomPan.cameraResetFlag = true;
            ZoomPan2.cameraResetFlag = true;
        }
        HeadLookController.IsEnabled = true;
    }

    void ItemChange()
    {
        if (ItemUI)
        {
            // Cycles 0, 1, 2, 0: from 2 the increment gives 3, which wraps to 0 before the icon is
            // chosen.
            ChikuwaCamera.changeItemNo++;
            if (ChikuwaCamera.changeItemNo > 2)
            {
                ChikuwaCamera.changeItemNo = 0;
            }

            switch (ChikuwaCamera.changeItemNo)
            {
                // chikuwa
                case 0:
                    ItemUI.spriteName = "Command Chikuwa Change";
                    break;
                // banana
                case 1:
                    ItemUI.spriteName = "Command Banana Change";
                    break;
                // hotdog
                case 2:
                    ItemUI.spriteName = "Command HotDog Change";
                    break;
            }
            // Flips on every change and does not follow the item number: after three changes the
            // item is back where it started, but toonFlag is inverted.
            toonFlag = (toonFlag == true) ? false : true;
        }
    }

    public void OnPause()
    {

    }

    public void OnDestroy()
    {
        if (ItemUI)
        {
            ItemUI = null;
        }
    }
}

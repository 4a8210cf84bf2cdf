/*
 * Runs a menu scene. A full-screen white overlay fades from opaque to clear. After that, a button
 * handler can choose the next level, fade the overlay back to opaque and load the "next" scene,
 * destroying this object a second later. Handlers store their choice in GM.NextLevel and raise
 * btnState, but Update acts on it only while display is true, which the fade-out sets. Update also
 * cycles ads every 30 seconds, rescales the overlays when GM.ScreenChangeFlag is set and quits on
 * escape.
 */
using UnityEngine;

public class ControlMenu : MonoBehaviour
{
    public UISprite whiteOBJ;
    public bool display;
    public UITexture titleBG;
    /// <summary>
    /// 0 is idle, 1 fades the overlay out, 2 fades it in, and 3 holds it fully opaque after a
    /// fade-in.
    /// </summary>
    byte fadeType;
    float alpha;
    bool endFlag;
    bool btnState;
    bool btnStateWeb;
    float admobTimer;
    bool admobViewFlag;
    /// <summary>
    /// Alpha change per second; at 0.3 a full fade takes about 3.3 seconds.
    /// </summary>
    public float fadeSpeed = 0.3f;

    void Awake()
    {

    }

    void OnEnable()
    {

    }

    void Start()
    {
        ChangeMain();
        endFlag = false;
        whiteOBJ.enabled = true;
        whiteOBJ.alpha = alpha = 1.0f;
        fadeType = 1;
    }

    void Update()
    {
        // This check runs before the timer check, so ads disabled at the 30 s mark come back on
        // the next frame: every 30 seconds they are off for a single frame.
        if (admobViewFlag)
        {
            admobViewFlag = false;
            AdvertisementHandler.EnableAds();
        }

        admobTimer += Time.deltaTime;
        if (30.0f <= admobTimer)
        {
            admobTimer = 0.0f;
            AdvertisementHandler.DisableAds();
            admobViewFlag = true;
        }

        if (GM.ScreenChangeFlag)
        {
            ChangeMain();
        }

        if (Input.GetKey("escape"))
        {
            Application.Quit();
        }

        switch (fadeType)
        {
            case 1:
                alpha -= fadeSpeed * Time.deltaTime;
                alpha = Mathf.Clamp01(alpha);
                if (alpha <= 0.0f)
                {
                    alpha = 0.0f;
                    whiteOBJ.enabled = false;
                    fadeType = 0;
                    // Update honours button requests only from now on, so a press during the
                    // fade-out stays held in btnState until the fade ends.
                    display = true;
                }
                whiteOBJ.alpha = alpha;
                break;
            case 2:
                alpha += fadeSpeed * Time.deltaTime;
                alpha = Mathf.Clamp01(alpha);
                if (1.0f <= alpha)
                {
                    alpha = 1.0f;
                    fadeType = 3;
                    if (endFlag)
                    {
                        ChangeControls();
                    }
                }
                whiteOBJ.alpha = alpha;
                break;
        }

        if (display)
        {
            if (btnState)
            {
                display = false;
                fadeType = 2;
                whiteOBJ.enabled = true;
                // The fade-in restarts from fully clear so it runs its whole length, and clearing
                // display blocks further presses until then.
                whiteOBJ.alpha = alpha = 0.0f;
                endFlag = true;
                btnState = false;
            }

            if (btnStateWeb)
            {
                btnStateWeb = false;
                Application.OpenURL("http://www.studio.example/app/game/php/banner.php");
            }
        }
    }

    void ChangeMain()
    {
        if (Screen.width < Screen.height)
        {
            titleBG.transform.localScale = new Vector3(Screen.width, Screen.height, 1f);
        }
        else
        {
            titleBG.transform.localScale = new Vector3(Screen.width, Screen.height, 1f);
        }
        whiteOBJ.transform.localScale = new Vector3(Screen.width, Screen.height, 1f);
    }

    void ChangeControls()
    {
        Application.LoadLevel("next");
        Destroy(this.gameObject, 1.0f);
    }

    void Free()
    {
        btnState = true;
        // Alternates between two levels: countFree 0 gives "free" and becomes 1, and 1 gives
        // "free2" and becomes 2, which wraps back to 0.
        if (GM.countFree == 0)
        {
            GM.NextLevel = "free";
        }
        else
        {
            GM.NextLevel = "free2";
        }
        GM.countFree++;
        if (1 < GM.countFree)
        {
            GM.countFree = 0;
        }
    }

    void Game()
    {
        btnState = true;
        // Same alternation as Free, between "game" and "game2", kept in GM.countGame.
        if (GM.countGame == 0)
        {
            GM.NextLevel = "game";
        }
        else
        {
            GM.NextLevel = "game2";
        }
        GM.countGame++;
        if (1 < GM.countGame)
        {
            GM.countGame = 0;
        }
    }

    void Yuna()
    {
        btnState = true;
        GM.NextLevel = "yuna";
    }

    void Yuna2()
    {
        btnState = true;
        GM.NextLevel = "yuna2";
    }

    void Quu()
    {
        btnState = true;
        GM.NextLevel = "quu";
    }

    void Quu2()
    {
        btnState = true;
        GM.NextLevel = "quu2";
    }

    void Banner()
    {
        btnStateWeb = true;
    }
}

/*
 * Shows a full-screen white sprite that fades out over the new scene and reveals one of three
 * guide images chosen by GM.NextLevel. After the fade-in it waits for a click, fades back to
 * white, then loads GM.NextLevel. The byte fadeType steps through wait, fade-in, fade-out and
 * done, and the sprite is rescaled whenever the screen size changes.
 */
using UnityEngine;

public class SceneStep : MonoBehaviour {
    public UISprite whiteOBJ;
    public UITexture[] guideUI;

    float alpha;
    
    //フェードモード 0待機、1フェードイン、2フェードアウト、3フェードアウト終了
    byte fadeType;

    public void Start () {

        ChangeMain();

        // Starts fully white and fades in to the scene.
        fadeType =1;
        whiteOBJ.enabled = true;
        whiteOBJ.alpha = alpha = 1;
        // guideUI needs three entries: "game" shows 0, "free" shows 1, anything else shows 2.
        switch (GM.NextLevel) {
        case "game"://メイン
            guideUI[0].enabled = true;
            break;
        case "free"://フリー編
            guideUI[1].enabled = true;
            break;
        default://スターティング
            guideUI[2].enabled = true;
            break;
        }
       
    }

    public void Update () {
        
        if (GM.ScreenChangeFlag) {
            ChangeMain();
        }
        // Clicks count only while waiting, after the fade-in ends.
        if (fadeType == 0 && Input.GetMouseButtonDown(0)) {
            fadeType = 2;
            whiteOBJ.enabled = true;
            whiteOBJ.alpha = alpha = 0;

        }
        switch (fadeType)
        {
            case 1://フェードインモード
                // At 1.4 per second a full fade takes about 0.71 s.
                alpha -= (1.4f * Time.deltaTime);
                alpha = Mathf.Clamp01 (alpha);
                if (alpha <= 0) {
                    alpha = 0;
                    //背景のガイド表示位置をタップしない限り飛ばさない    
                    whiteOBJ.enabled = false;
                    fadeType = 0;
                }
                whiteOBJ.alpha = alpha;
                break;

            case 2://フェードアウトモード
                alpha += (1.4f * Time.deltaTime);
                alpha = Mathf.Clamp01 (alpha);
                if (1f <= alpha) {
                    alpha = 1f;
                    // Mode 3 has no case, so nothing more happens while the level loads.
                    fadeType = 3;
                    // An empty NextLevel falls back to the Title scene.
                    if (string.Empty.Equals (GM.NextLevel)) {
                        GM.NextLevel = "Title";
                    }
                    Application.LoadLevel (GM.NextLevel);
                }
                whiteOBJ.alpha = alpha;
                break;
        }
    }

    private void ChangeMain() {
        // Scales the sprite to the screen size in pixels; Update reruns this whenever
        // GM.ScreenChangeFlag is set.
        whiteOBJ.gameObject.transform.localScale = new Vector3(Screen.width, Screen.height, 1.0f);
    }
}

/*
 * Compares the screen size each frame with the last size seen and sets GM.ScreenChangeFlag true
 * only for a frame where it changed, false otherwise.
 */
using UnityEngine;

public class ScreenChangeMain : MonoBehaviour {
    float asxw;
    float asyh;
    
    Vector2 beforeScreen=new Vector2 (0,0);

    void Start () {
        beforeScreen.x = Screen.width;
        beforeScreen.y = Screen.height;
    }

    void Update () {
        if (beforeScreen.x != Screen.width || beforeScreen.y != Screen.height) {
            beforeScreen.x = Screen.width;
            beforeScreen.y = Screen.height;
            GM.ScreenChangeFlag = true;
        } else {
            GM.ScreenChangeFlag = false;
        }
    }

}

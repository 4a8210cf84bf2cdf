using UnityEngine;

/// <summary>
/// Head look: the bending of MuneLookController, switched on and off per outfit.
/// </summary>
public class HeadLookController : MuneLookController {

    public void setEnable(bool flag) {
        enabled = flag;
    }
}

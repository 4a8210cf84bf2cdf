/*
 * Holds one static flag, on by default, shared by every instance.
 */
using UnityEngine;

public class ikLimb : MonoBehaviour {
	public static bool IsEnabled = true;
}

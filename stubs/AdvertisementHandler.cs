// Stand-in for the ad service: it only says when ads are shown or hidden.
using UnityEngine;

public static class AdvertisementHandler
{
	public static void EnableAds() { Engine.Log("ads shown"); }
	public static void DisableAds() { Engine.Log("ads hidden"); }
}

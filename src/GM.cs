/*
 * Global static state: a screen-change flag, the next level name, play counters and server base
 * URLs.
 */
using UnityEngine;

public static class GM
{
	const string AppNameUrl = "/oresyu";
	public static bool ScreenChangeFlag = false;
	public static string NextLevel = string.Empty;
	
	public static int countFree = 0;//無料版プレイ回数

	public static int countGame = 0;
	public static int apkVersion = 0;

	/// <summary>
	/// Static initializers run in textual order, so this is set before both URLs use it.
	/// </summary>
	public static string DebugUrl = "/debug";
	public static string BaseDLUrl = "http://www.gamehost.example/app" + DebugUrl + AppNameUrl + "/assetbundles/Android/";
	public static string BasePHPUrl = "http://www.gamehost.example/app" + DebugUrl + AppNameUrl + "/php/";
}

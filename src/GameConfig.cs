/*
 * Shared settings: the video reward count, levels per map, and the Android store rating link built
 * from the app's identifier.
 */
using UnityEngine;

public static class GameConfig
{
	public static float realScreenWidth = 0;

	public static int watchVideoRewardNum = 50;

	/// <summary>
	/// Levels on each map.
	/// </summary>
	public static int eachMapLevelCount = 20;

	public static string RateGameAndroidUrl
	{
		get { return "market://details?id=" + Application.identifier; }
	}
}

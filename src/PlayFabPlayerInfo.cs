/*
 * Plain data holders: the leaderboard kinds, one leaderboard row with rank, score and head icon,
 * and a recommended ad with its image and package.
 */
using UnityEngine;

public enum LeaderBoardType
{
	HeadShot,
	Kill,
}

/// <summary>
/// One leaderboard row.
/// </summary>
public class PlayFabPlayerInfo
{
	public string playFabId;
	public string displayName;
	public string countryCode;
	public int _rank;
	public int _maxRankItemCount;
	public int displayHeadIndex = 1;
	public Sprite playerHeadSprite;
}

public class AdHighlyRecommentedMessage
{
	public string imageUrl;
	public string recommentedPackageName;
	public int oldItemVersion;
	public Sprite imageSprite;
}

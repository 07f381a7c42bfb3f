/*
 * Fills two texts with the headshot leaderboard: every row sorted by rank, and the player's own
 * row or "-". It draws when shown through OnEnableChooseHeadShot and redraws on the
 * leaderboard-changed event while enabled.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The global headshot board by rank, with the player's own row.
/// </summary>
public class LeaderBoard : UIBaseWindow
{
	void OnEnable()
	{
		// Listening only while enabled keeps a hidden board from being redrawn.
		EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener("On_OnPlayFabLeaderBoardChanged", ShowHeadShotBoard);
	}

	void OnDisable()
	{
		EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener("On_OnPlayFabLeaderBoardChanged", ShowHeadShotBoard);
	}

	public void OnEnableChooseHeadShot()
	{
		// A download starts only when the manager's flag asks for one; the board is drawn from the
		// rows held right now either way.
		if (PlayFabManager.instance.isNeedDownLoadGlobaHeadShotLeaderboard)
		{
			PlayFabManager.instance.DownloadGlobalLeaderBoard();
		}
		ShowHeadShotBoard();
	}

	void ShowHeadShotBoard()
	{
		GameUtility.FindDeepChild<Text>(gameObject, "Text_RankList").text = string.Join("\n",
			PlayFabManager.instance.GetHeadShotLeadboardInfoList().OrderBy(info => info._rank).Select(RankRow));
		PlayFabPlayerInfo selfInfo = PlayFabManager.instance.GetSelfHeadShotRankInfo();
		GameUtility.FindDeepChild<Text>(gameObject, "Text_SelfRank").text = selfInfo == null ? "-" : RankRow(selfInfo);
	}

	string RankRow(PlayFabPlayerInfo info)
	{
		// Rank, name and count separated by two spaces, e.g. "3  Player  42".
		return info._rank + "  " + info.displayName + "  " + info._maxRankItemCount;
	}
}

/*
 * Fills the profile window on OnPlaneEnable: avatar from the head index, display name, country
 * flag, and the headshot and kill totals from the archive, each followed by the player's rank or
 * "-".
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's avatar, name, flag, and headshot and kill totals with their ranks.
/// </summary>
public class SelfProfile : UIBaseWindow
{
	public void OnPlaneEnable()
	{
		// GetHeadSprite counts from 1, so the index has to lie between 1 and the number of head
		// icons.
		GameUtility.FindDeepChild<Image>(gameObject, "Image_Head").sprite = ResourceManager.GetInstance().GetHeadSprite(PlayFabManager.instance.GetHeadIconIndex());
		GameUtility.FindDeepChild<Text>(gameObject, "Text_Name").text = PlayFabManager.instance.GetSelfDisPlayName();
		Image flag = GameUtility.FindDeepChild<Image>(gameObject, "Image_Flag");
		flag.sprite = ResourceManager.GetInstance().GetPlayerCountryImg(ArchiveData.GetInstance().GetSelfCountryCode());
		// The flag is hidden when no sprite exists for the saved code, such as the empty code
		// before one is chosen.
		flag.enabled = flag.sprite != null;
		// 12 headshots at rank 5 read "12  #5"; with no rank row, "12  #-".
		GameUtility.FindDeepChild<Text>(gameObject, "Text_HeadShot").text = ArchiveData.GetInstance().GetHeadshotNum() + "  #" + Rank(PlayFabManager.instance.GetSelfHeadShotRankInfo());
		GameUtility.FindDeepChild<Text>(gameObject, "Text_Kill").text = ArchiveData.GetInstance().GetKillNum() + "  #" + Rank(PlayFabManager.instance.GetSelfKillRankInfo());
	}

	string Rank(PlayFabPlayerInfo info)
	{
		return info == null ? "-" : info._rank.ToString();
	}
}

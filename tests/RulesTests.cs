/*
 * Checks the rules behind the menu: when maps open, how returning from a level reopens the
 * chooser, the weighted promotion pick, and the one-time merge of old leaderboards. It also covers
 * restoring the cloud save by version, dropping calls made before login, and missing title keys or
 * profile fields.
 */
using System.Linq;
using LitJson;
using PlayFab;
using UnityEngine;
using Xunit;

public class RulesTests : MenuTest
{
	static PlayFabManager PlayFab { get { return PlayFabManager.instance; } }

	[Fact]
	public void MapOpensAtHalfTheEarlierLevelsOrOnceUnlocked()
	{
		Start();
		Do("click Button_Map");
		GameConst maps = GameConst.GetInstance();
		// Map 1 is open from the start. Desert level 10, with nine finished, keeps map 2 locked,
		// and 11 opens it. Map 3 also needs Harbor at 11, and it stays open with Desert back at 1
		// once Snow's unlock count is 1.
		Assert.False(maps.CheckIsLocked(1));
		ArchiveData.GetInstance().SetMapLevel("Desert", 10);
		Assert.True(maps.CheckIsLocked(2));
		ArchiveData.GetInstance().SetMapLevel("Desert", 11);
		Assert.False(maps.CheckIsLocked(2));
		Assert.True(maps.CheckIsLocked(3));
		ArchiveData.GetInstance().SetMapLevel("Harbor", 11);
		Assert.False(maps.CheckIsLocked(3));
		ArchiveData.GetInstance().SetMapLevel("Desert", 1);
		ArchiveData.GetInstance().SetIsUnLockedNum("Snow", 1);
		Assert.False(maps.CheckIsLocked(3));
	}

	/// <summary>
	/// Sets the LoadingOnces flags that a finished or retried level leaves, then turns UIParent off
	/// and on and runs frames; the tests below check the chooser that results.
	/// </summary>
	static void ReturnFromLevel(int level, bool next)
	{
		LoadingOnces.Instance.currentLevel = level;
		LoadingOnces.Instance.isToNextLevel = next;
		LoadingOnces.Instance.isRetryCurrentLevel = !next;
		Find("UIParent").SetActive(false);
		Find("UIParent").SetActive(true);
		MenuHost.Frames(5);
	}

	[Fact]
	public void NextOrRetryReopensTheChooserOnThatLevel()
	{
		ArchiveData.GetInstance().SetMapLevel("Desert", 5);
		Start();
		// Next after level 3 selects level 4: toggle index 3 is on, currentLevel is 4, and the
		// next flag is cleared.
		ReturnFromLevel(3, true);
		Assert.True(Find("MapLevelChoose").activeSelf);
		Assert.True(LevelToggles()[3].isOn);
		Assert.Equal(4, LoadingOnces.Instance.currentLevel);
		Assert.False(LoadingOnces.Instance.isToNextLevel);
		Assert.False(Find("BottomPlane").activeSelf);

		MenuHost.Root.SetActive(false);
		Start();
		ReturnFromLevel(2, false);
		Assert.True(LevelToggles()[1].isOn);
		Assert.False(LoadingOnces.Instance.isRetryCurrentLevel);
	}

	[Fact]
	public void PromotionIsPickedByWeightOnlyOncePickedAndFallsBackToTheFirst()
	{
		Start();
		Do("click Button_Map", "click Button_Promotion");
		Assert.Null(Host.LastOpenedURL);

		var list = PromotionGameManager.instance.HighlyPromotionGameInfoList;
		list.Add(new HighlyPromotionGameInfo { highlyGamePackageId = "one", showWeight = 1 });
		list.Add(new HighlyPromotionGameInfo { highlyGamePackageId = "three", showWeight = 3 });
		// Seeded so the run repeats. With weights 1 and 3, about 3/4 of 400, or 300, picks should
		// be three, and 270 to 330 allows for chance.
		UnityEngine.Random.InitState(7);
		int threes = 0;
		for (int i = 0; i < 400; i++)
		{
			MapLevelPlane.instance.ShowLeftContentPromotion();
			MenuHost.Frames(2);
			MenuHost.Click("Button_Promotion");
			threes += Host.LastOpenedURL.EndsWith("three") ? 1 : 0;
		}
		Assert.InRange(threes, 270, 330);

		// With every weight at 0, the pick falls back to the first entry, one.
		list.ForEach(p => p.showWeight = 0);
		MapLevelPlane.instance.ShowLeftContentPromotion();
		MenuHost.Frames(2);
		MenuHost.Click("Button_Promotion");
		Assert.EndsWith("=one", Host.LastOpenedURL);
	}

	[Fact]
	public void OldBoardsMergeOnlyOnceAllFourAnswered()
	{
		ArchiveData.GetInstance().SetIsNeedDownLoadLeaderboard(1);
		var me = PlayFabStore.AddPlayer("ME", SystemInfo.deviceUniqueIdentifier, "Alexander");
		me.Statistics["GlobalKillLeaderboard2"] = 4;
		Start();
		// Only three of the four old boards have answered, so nothing is merged yet; the fourth
		// brings the merge, putting its 4 kills into both the store and the archive.
		foreach (string board in new[] { "GlobalHeadShotLeaderboard", "GlobalKillLeaderboard", "GlobalHeadShotLeaderboard2" })
			PlayFab.GetLeaderboardForUserCharacters(board);
		MenuHost.Frames(2);
		Assert.False(me.Statistics.ContainsKey("GlobalKillLeaderboard_MaxNum"));
		PlayFab.GetLeaderboardForUserCharacters("GlobalKillLeaderboard2");
		MenuHost.Frames(2);
		Assert.Equal(4, me.Statistics["GlobalKillLeaderboard_MaxNum"]);
		Assert.Equal(4, ArchiveData.GetInstance().GetKillNum());
	}

	[Fact]
	public void CloudSaveIsRestoredAtLoginOnlyWhenNewer()
	{
		var me = PlayFabStore.AddPlayer("ME", SystemInfo.deviceUniqueIdentifier, "Alexander");
		// Version 100 is newer than the fresh local save, so login restores 999 coins; the later
		// save with version 1 is older and is ignored.
		me.PublisherData["CSPlayerData"] = JsonMapper.ToJson(new GamePlayData { money = 999, savedVersion = 100, isNeedDownLoadLeaderboard = 1 });
		Start();
		Assert.Equal(999, ArchiveData.GetInstance().GetMoney());

		me.PublisherData["CSPlayerData"] = JsonMapper.ToJson(new GamePlayData { money = 5, savedVersion = 1 });
		MenuHost.Root.SetActive(false);
		Start();
		Assert.Equal(999, ArchiveData.GetInstance().GetMoney());
	}

	[Fact]
	public void CallsBeforeLoginAreDropped()
	{
		ArchiveData.GetInstance().SetIsNeedDownLoadLeaderboard(1);
		MenuHost.BuildScene();
		// These calls come before any frame has run the login: the headshots still count locally,
		// but nothing reaches the store and no event is written.
		PlayFab.UpdateCurrentGameLeaderboard(4, true);
		PlayFab.UpdateUserPublisherData_Client("Key", "Value");
		PlayFab.TriggerCustomEvent("Early");
		MenuHost.Frames(10);
		Assert.Equal(4, ArchiveData.GetInstance().GetHeadshotNum());
		Assert.False(Me().Statistics.ContainsKey("GlobalHeadShotLeaderboard_MaxNum"));
		Assert.False(Me().PublisherData.ContainsKey("Key"));
		Assert.Empty(PlayFabStore.Events);
	}

	[Fact]
	public void MissingTitleKeysAndEmptyProfileFieldsAreHandled()
	{
		PlayFabStore.TitleData["UnityAdsFirstCountryCode"] = "US";
		PlayFabStore.AddPlayer("N", "other-n").Statistics["GlobalHeadShotLeaderboard_MaxNum"] = 1;
		Start();
		Assert.Equal(new[] { "US" }, PlayFab.unityAdsFirstList);
		Assert.False(PlayFab.isHighlyRecommentedDataAlreadyDownload);
		Assert.Empty(PromotionGameManager.instance.HighlyPromotionGameInfoList);
		Assert.False(Find<UnityEngine.UI.Image>("Image_Country").enabled);

		PlayFab.DownloadGlobalLeaderBoard();
		MenuHost.Frames(1);
		PlayFabPlayerInfo row = PlayFab.GetHeadShotLeadboardInfoList().Single(p => p.playFabId == "N");
		Assert.Equal("N", row.displayName);
		Assert.Equal("UnKnown", row.countryCode);
	}
}

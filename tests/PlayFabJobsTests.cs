/*
 * Checks PlayFabManager against the in-memory PlayFabStore: login, display names, leaderboards,
 * merging of old statistics, title data, publisher data with the cloud save, and events. Tests put
 * players, statistics or title data into the store before Start so login reads them. They then
 * call the manager, run a frame or two where answers come back through callbacks, and compare the
 * store, ArchiveData and the manager's lists.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using PlayFab;
using UnityEngine;
using Xunit;

public class PlayFabJobsTests : MenuTest
{
	static PlayFabManager PlayFab { get { return PlayFabManager.instance; } }

	[Fact]
	public void LoginSavesCountryMakesNameAndAvatar()
	{
		// A new player gets the country set here and a generated name of Player plus four digits
		// from 1000 to 9999. Its head index, from 1 to 4, is kept as text under HeadSpriteIndex.
		PlayFabStore.NewPlayerCountry = "DE";
		Start();
		Assert.True(PlayFab.IsLoginedPlayFab);
		Assert.Equal("DE", ArchiveData.GetInstance().GetSelfCountryCode());
		Assert.Equal("DE", Find<UnityEngine.UI.Image>("Image_Country").sprite.name);
		Assert.Matches("^Player[1-9][0-9]{3}$", Me().DisplayName);
		Assert.Equal(Me().DisplayName, ArchiveData.GetInstance().GetSelfName());
		int head = ArchiveData.GetInstance().GetSelfHeadSpriteIndex();
		Assert.InRange(head, 1, 4);
		Assert.Equal(head.ToString(), Me().PublisherData["HeadSpriteIndex"]);
	}

	[Fact]
	public void LoginKeepsANameLongerThanThreeAndReplacesAShortOne()
	{
		PlayFabStore.AddPlayer("ME", SystemInfo.deviceUniqueIdentifier, "Alexander");
		Start();
		Assert.Equal("Alexander", PlayFab.GetSelfDisPlayName());
		Assert.Equal("Alexander", Me().DisplayName);

		// Bob has only three letters, so reloading the profile replaces it with a generated Player
		// name.
		Me().DisplayName = "Bob";
		PlayFab.GetPlayerProfileInfo("ME");
		MenuHost.Frames(1);
		Assert.StartsWith("Player", Me().DisplayName);
	}

	[Fact]
	public void RenameAppliesTheNameRules()
	{
		Start();
		// Traced rules: empty becomes Guest, two letters are padded with three spaces to five
		// characters, three letters stay, and 30 characters are cut to 24.
		var cases = new Dictionary<string, string> { { "", "Guest" }, { "Al", "Al   " }, { "Sam", "Sam" }, { new string('x', 30), new string('x', 24) } };
		foreach (var c in cases)
		{
			PlayFab.UpdateDisplayName(c.Key);
			Assert.Equal(c.Value, Me().DisplayName);
			Assert.Equal(c.Value, PlayFab.GetSelfDisPlayName());
		}
	}

	[Fact]
	public void LeaderboardsListTopRowsWithCountryRankAndHead()
	{
		var alice = PlayFabStore.AddPlayer("A", "other-a", "Alice", "US");
		alice.Statistics["GlobalHeadShotLeaderboard_MaxNum"] = 7;
		alice.Statistics["GlobalKillLeaderboard_MaxNum"] = 3;
		alice.PublisherData["HeadSpriteIndex"] = "3";
		alice.AvatarUrl = new System.Uri(System.IO.Path.Combine(System.AppContext.BaseDirectory, "promo.png")).AbsoluteUri;
		PlayFabStore.AddPlayer("N", "other-n", "").Statistics["GlobalHeadShotLeaderboard_MaxNum"] = 4;
		// There are 123 other players plus self, yet the board holds 100 rows. Self, with 5, ranks
		// between Alice with 7 and N with 4. N, given an empty name and no country, shows its id
		// and UnKnown.
		for (int i = 0; i < 120; i++) PlayFabStore.AddPlayer("X" + i, "x" + i, "Low" + i).Statistics["GlobalHeadShotLeaderboard_MaxNum"] = 1;
		Start();
		PlayFab.UpdateCurrentGameLeaderboard(5, true);
		PlayFab.DownloadGlobalLeaderBoard();
		PlayFab.DownloadSelfCountryLeaderBoard();
		MenuHost.Frames(2);

		var board = PlayFab.GetHeadShotLeadboardInfoList().OrderBy(p => p._rank).ToList();
		Assert.Equal(100, board.Count);
		Assert.Equal(new[] { "Alice", PlayFab.GetSelfDisPlayName(), "N" }, board.Take(3).Select(p => p.displayName));
		Assert.Equal(new[] { "US", "UnKnown" }, new[] { board[0].countryCode, board[2].countryCode });
		Assert.Equal(3, board[0].displayHeadIndex);
		Assert.NotNull(board[0].playerHeadSprite);
		Assert.Equal(2, PlayFab.GetSelfHeadShotRankInfo()._rank);
		Assert.Equal(3, PlayFab.GetSelfCountryLeaderBoardInfoList().Single(p => p.playFabId == "A")._maxRankItemCount);

		PlayFab.ClearLeaderBoardInfo(LeaderBoardType.HeadShot);
		Assert.Empty(PlayFab.GetHeadShotLeadboardInfoList());
		Assert.NotEmpty(PlayFab.GetSelfCountryLeaderBoardInfoList());
	}

	[Fact]
	public void GamesAddToTotalsAndOldBoardsMergeOnce()
	{
		var me = PlayFabStore.AddPlayer("ME", SystemInfo.deviceUniqueIdentifier, "Alexander");
		// At login the old boards are summed into the _MaxNum statistics: 10 + 5 = 15 headshots
		// and 1 kill.
		me.Statistics["GlobalHeadShotLeaderboard"] = 10;
		me.Statistics["GlobalHeadShotLeaderboard2"] = 5;
		me.Statistics["GlobalKillLeaderboard"] = 1;
		Start();
		Assert.Equal(15, me.Statistics["GlobalHeadShotLeaderboard_MaxNum"]);
		Assert.Equal(1, me.Statistics["GlobalKillLeaderboard_MaxNum"]);
		Assert.Equal(1, ArchiveData.GetInstance().GetIsNeedDownLoadLeaderboard());

		// Games add to the totals: 15 + 3 = 18 headshots, both in the archive and in the store,
		// and kills reach 3.
		PlayFab.UpdateCurrentGameLeaderboard(3, true);
		PlayFab.UpdateCurrentGameLeaderboard(2);
		Assert.Equal(18, ArchiveData.GetInstance().GetHeadshotNum());
		Assert.Equal(18, me.Statistics["GlobalHeadShotLeaderboard_MaxNum"]);
		Assert.Equal(3, me.Statistics["GlobalKillLeaderboard_MaxNum"]);

		// A second Start with the old root deactivated runs login again on the same store and
		// archive. The count stays at 18, so the old boards are not added again.
		MenuHost.Root.SetActive(false);
		Start();
		Assert.Equal(18, me.Statistics["GlobalHeadShotLeaderboard_MaxNum"]);
	}

	[Fact]
	public void TitleDataFillsAdCountriesAndPromotionsWithImages()
	{
		PlayFabStore.Load(System.IO.Path.Combine(System.AppContext.BaseDirectory, "sample-data.json"));
		Start();
		Assert.Equal(new[] { "US", "CA" }, PlayFab.unityAdsFirstList);
		Assert.True(PlayFab.isHighlyRecommentedDataAlreadyDownload);
		var highly = PromotionGameManager.instance.HighlyPromotionGameInfoList;
		Assert.Equal(new[] { 1, 3 }, highly.Select(p => p.showWeight));
		Assert.Equal(new[] { 0, 1 }, PromotionGameManager.instance.CommonPromotionGameInfoList.Select(p => p.showWeight));
		Assert.All(highly, p => Assert.Equal(1, p.imageSprite.texture.width));
		Assert.All(PromotionGameManager.instance.CommonPromotionGameInfoList, p => Assert.NotNull(p.imageSprite));
	}

	[Fact]
	public void PublisherDataIsReadAndWrittenAndCloudSaveUploaded()
	{
		Start();
		PlayFab.UpdateUserPublisherData_Client("Key", "Value");
		string read = null;
		PlayFab.ClientGetUserPublisherData(PlayFab.GetSelfPlayFabId(), (ok, result) => read = result.Data["Key"].Value);
		MenuHost.Frames(1);
		Assert.Equal("Value", read);

		// A negative amount adds, so money goes from 0 to 7. The JSON uploaded under csPlayerData
		// carries that amount with the local saved version, which the manager also records.
		ArchiveData.GetInstance().UseMoney(-7);
		GamePlayData.SaveCloudData();
		MenuHost.Frames(1);
		var cloud = JsonMapper.ToObject<GamePlayData>(Me().PublisherData[PlayFab.csPlayerData]);
		Assert.Equal(7, cloud.money);
		Assert.Equal(ArchiveData.GetInstance().GetLocalSavedVersion(), cloud.savedVersion);
		Assert.Equal(cloud.savedVersion, PlayFab.playfabDataSavedVersion);
	}

	[Fact]
	public void EventsAreWrittenAfterLoginAndSignOutForgetsCredentials()
	{
		Start();
		PlayFab.TriggerCustomEvent("LevelStart");
		Assert.Equal("LevelStart", PlayFabStore.Events.Single().EventName);
		PlayFab.ClearPlayFabData();
		Assert.Null(PlayFabStore.LoggedIn);
	}
}

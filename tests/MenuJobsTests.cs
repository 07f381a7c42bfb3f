/*
 * Drives the main menu scene end to end. Tests that need data first set PlayFabStore or
 * ArchiveData. Start then builds the scene and runs its first frames, and Do sends text commands
 * such as "click Button_Map" or "key Escape". The asserts check which objects are active, what
 * texts and images show and what the singletons hold. MenuTest's constructor resets shared state,
 * so data set before Start is what the startup frames see.
 */
using System.Linq;
using PlayFab;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuJobsTests : MenuTest
{
	[Fact]
	public void MenuOpensWithOverlaysHiddenAndSelfInfoShown()
	{
		// Set before Start so the player created at login carries it; the flag sprite is then
		// expected to be named CA.
		PlayFabStore.NewPlayerCountry = "CA";
		Start();
		foreach (string overlay in new[] { "MapLevelChoose", "Image_LevelBG", "Button_Back", "Button_StartGame", "PrivacyPanel" })
			Assert.False(Find(overlay).activeSelf, overlay);
		Assert.NotNull(Find<Image>("Image_SelfHead").sprite);
		Assert.StartsWith("Player", Find<Text>("Text_SelfName").text);
		Assert.Equal("CA", Find<Image>("Image_Country").sprite.name);
		// 266.8 is 1334 / 5, a fifth of the width checked next; the last argument rounds both
		// values to three decimals before comparing.
		Assert.Equal(266.8f, Find<GridLayoutGroup>("BottomGrid").cellSize.x, 3);
		Assert.Equal(1334f, GameConfig.realScreenWidth, 3);
		Assert.True(Find("Button_Video").activeSelf);
		Assert.True(AudioManager.instance.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void MapButtonOpensChooserOnFirstMap()
	{
		Start();
		Do("click Button_Map");
		foreach (string shown in new[] { "MapLevelChoose", "Button_Back", "Button_StartGame", "Image_MapName", "Image_LevelBG" })
			Assert.True(Find(shown).activeSelf, shown);
		Assert.False(Find("BottomPlane").activeSelf);
		Assert.Equal("Desert", ArchiveData.GetInstance().GetChooseMapName());
	}

	[Fact]
	public void ChoosingMapsSetsPickableLevelsAndLockPanel()
	{
		// With Desert at level 3, the toggles for levels 1 to 3 are pickable and the fourth is
		// not. The chooser selects the last reached level, so toggle index 2 is on and
		// currentLevel is 3.
		ArchiveData.GetInstance().SetMapLevel("Desert", 3);
		Start();
		Do("click Button_Map");
		var toggles = LevelToggles();
		Assert.Equal(new[] { true, true, true, false }, toggles.Take(4).Select(t => t.interactable));
		Assert.True(toggles[2].isOn);
		Assert.Equal(3, LoadingOnces.Instance.currentLevel);
		Assert.False(Find("LevelLockedTips").activeSelf);

		// Harbor is locked in a fresh archive. Two Desert levels lie below level 3, and RulesTests
		// sees map 2 open at Desert level 11, with ten finished, so the bar reads 2/10 and fills
		// 0.2.
		Do("click Map_Harbor");
		Assert.Equal("Harbor", ArchiveData.GetInstance().GetChooseMapName());
		Assert.True(Find("LevelLockedTips").activeSelf);
		Assert.Equal("2/10", Find<Text>("Text_FillAmount").text);
		Assert.Equal(0.2f, Find<Image>("Image_SilderFillAmount").fillAmount, 3);
	}
}

public class MenuButtonsTests : MenuTest
{
	[Fact]
	public void PlayStartsTheChosenMapButNotALockedOne()
	{
		Start();
		// Harbor is still locked, so Play leaves the active scene on MainMenu and the UI on
		// UIParent.
		Do("click Button_Map", "click Map_Harbor", "click Button_Play");
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
		Assert.Equal(UIType.UIParent, UIMainController.GetInstance().GetCurrentUIType());

		// Desert is open, so Play loads its scene, switches to the Loading UI and hides both menu
		// bars.
		Do("click Map_Desert", "click Button_Play");
		Assert.Equal("Desert", SceneManager.GetActiveScene().name);
		Assert.Equal(UIType.Loading, UIMainController.GetInstance().GetCurrentUIType());
		Assert.False(Find("TopPlane").activeSelf);
		Assert.False(Find("BottomPlane").activeSelf);
	}

	[Fact]
	public void ShopSettingsLobbyAndBackButtons()
	{
		Start();
		Do("click Button_Rank", "click Button_Shop");
		Assert.True(Find("ShopPlane").activeSelf);
		Assert.False(Find("LeaderBoard").activeSelf);
		Assert.Equal(UIType.ShopPlane, UIMainController.GetInstance().GetCurrentUIType());

		Do("click Button_Back");
		Assert.False(Find("ShopPlane").activeSelf);
		Assert.True(Find("BottomPlane").activeSelf);
		Assert.Equal(UIType.UIParent, UIMainController.GetInstance().GetCurrentUIType());

		Do("click Button_Rank", "click Button_Lobby");
		Assert.False(Find("LeaderBoard").activeSelf);
		Do("click Button_Setting");
		Assert.True(Find("Setting").activeSelf);
		Assert.False(Find("BottomPlane").activeSelf);
	}

	[Fact]
	public void RankListsHeadshotBoardAndProfileShowsTotals()
	{
		// Two other players hold 9 and 2 headshots, and the call below gives self 5, so the rows
		// run 9, 5, 2. Each row is rank, name and score joined by two spaces, with rows split by a
		// newline.
		PlayFabStore.AddPlayer("B", "other-b", "Bruno").Statistics["GlobalHeadShotLeaderboard_MaxNum"] = 9;
		PlayFabStore.AddPlayer("C", "other-c", "Chen").Statistics["GlobalHeadShotLeaderboard_MaxNum"] = 2;
		Start();
		PlayFabManager.instance.UpdateCurrentGameLeaderboard(5, true);
		Do("click Button_Rank");
		string myName = ArchiveData.GetInstance().GetSelfName();
		Assert.Equal("1  Bruno  9\n2  " + myName + "  5\n3  Chen  2", Find<Text>("Text_RankList").text);
		Assert.Equal("2  " + myName + "  5", Find<Text>("Text_SelfRank").text);

		Do("click Button_Lobby", "click Button_SelfInfo");
		Assert.Equal(UIType.SelfProfile, UIMainController.GetInstance().GetCurrentUIType());
		Assert.False(Find("BottomPlane").activeSelf);
		Assert.Equal(myName, Find<Text>("Text_Name").text);
		Assert.Equal("5  #2", Find<Text>("Text_HeadShot").text);
		Assert.NotNull(Find<Image>("Image_Head").sprite);
	}

	[Fact]
	public void VideoButtonRewardsCoinsWithATip()
	{
		Start();
		Do("click Button_Video");
		// Money starts at 0 in a fresh archive, so after one video it equals the reward, and the
		// tip text names the amount.
		Assert.Equal(GameConfig.watchVideoRewardNum, ArchiveData.GetInstance().GetMoney());
		Assert.Contains(GameConfig.watchVideoRewardNum.ToString(), Find<Text>("DoMoveTips").text);
	}

	[Fact]
	public void RateMoreGamesEscapeAndPrivacy()
	{
		Start();
		Do("click ButtonRate", "click Button_MoreGame", "key Escape", "click Button_Privacy");
		Assert.Equal("market://details?id=" + Application.identifier, Host.LastOpenedURL);
		Assert.Contains("Show ad AD_MoreGame", Log.ToString());
		Assert.Contains("Show ad AD_QuitGame", Log.ToString());
		Assert.True(Find("PrivacyPanel").activeSelf);
		Do("click Button_PrivacyBack");
		Assert.False(Find("PrivacyPanel").activeSelf);

		Do("click Button_Map", "click Button_Play");
		// The log is cleared so the quit ad logged earlier in the menu does not count; once Play
		// has loaded Desert, Escape must not log it.
		Log.GetStringBuilder().Clear();
		Do("key Escape");
		Assert.DoesNotContain("AD_QuitGame", Log.ToString());
	}

	[Fact]
	public void LockedMapUnlocksByVideoButNotByUnpaidPurchase()
	{
		Start();
		Do("click Button_Map", "click Map_Snow");
		// isPaid is false in a fresh run, so the purchase button leaves Snow's unlock count at 0
		// and the lock tips shown.
		Find<Button>("Button_UnlockMap").onClick.Invoke();
		Assert.Equal(0, ArchiveData.GetInstance().GetIsUnLockedNum("Snow"));
		Assert.True(Find("LevelLockedTips").activeSelf);

		Do("click Button_WatchAds");
		Assert.Equal(1, ArchiveData.GetInstance().GetIsUnLockedNum("Snow"));
		Assert.False(Find("LevelLockedTips").activeSelf);
		Do("click Button_Play");
		Assert.Equal("Snow", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void PaidPurchaseUnlocksMap()
	{
		Start();
		Do("click Button_Map", "click Map_Harbor");
		PurchaseManage.instance.isPaid = true;
		Find<Button>("Button_UnlockMap").onClick.Invoke();
		Assert.Equal(1, ArchiveData.GetInstance().GetIsUnLockedNum("Harbor"));
		Assert.False(Find("LevelLockedTips").activeSelf);
	}

	[Fact]
	public void PromotionButtonOpensThePickedGame()
	{
		PlayFabStore.Load(System.IO.Path.Combine(System.AppContext.BaseDirectory, "sample-data.json"));
		Start();
		Do("click Button_Map", "click Button_Promotion");
		Assert.Matches("^market://details\\?id=com\\.example\\.sample(one|two)$", Host.LastOpenedURL);
	}
}

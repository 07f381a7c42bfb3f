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
		PlayFabStore.NewPlayerCountry = "CA";
		Start();
		foreach (string overlay in new[] { "MapLevelChoose", "Image_LevelBG", "Button_Back", "Button_StartGame", "PrivacyPanel" })
			Assert.False(Find(overlay).activeSelf, overlay);
		Assert.NotNull(Find<Image>("Image_SelfHead").sprite);
		Assert.StartsWith("Player", Find<Text>("Text_SelfName").text);
		Assert.Equal("CA", Find<Image>("Image_Country").sprite.name);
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
		ArchiveData.GetInstance().SetMapLevel("Desert", 3);
		Start();
		Do("click Button_Map");
		var toggles = LevelToggles();
		Assert.Equal(new[] { true, true, true, false }, toggles.Take(4).Select(t => t.interactable));
		Assert.True(toggles[2].isOn);
		Assert.Equal(3, LoadingOnces.Instance.currentLevel);
		Assert.False(Find("LevelLockedTips").activeSelf);

		Do("click Map_Harbor");
		Assert.Equal("Harbor", ArchiveData.GetInstance().GetChooseMapName());
		Assert.True(Find("LevelLockedTips").activeSelf);
		Assert.Equal("2/10", Find<Text>("Text_FillAmount").text);
		Assert.Equal(0.2f, Find<Image>("Image_SilderFillAmount").fillAmount, 3);
	}
}

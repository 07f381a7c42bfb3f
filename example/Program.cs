// The example host: does the engine's part for the menu scene (screen, assets, the scene itself,
// frames) and turns typed lines into clicks and keys. It holds no game logic.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PlayFab;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class MenuHost
{
	/// <summary>
	/// The order matters: BuildScene adds the map buttons to MapLevelPlane's list in this order,
	/// and a button's place in that list is its 1-based MapIndex (Desert 1, Harbor 2, Snow 3),
	/// which GameConst's lock rule counts along.
	/// </summary>
	public static readonly string[] MapNames = { "Desert", "Harbor", "Snow" };

	/// <summary>
	/// Set by BuildScene; Click, Show and Indent all walk down from it, so a command needs
	/// BuildScene to have run first.
	/// </summary>
	public static GameObject Root;

	public static void Main()
	{
		// An unset or empty environment variable falls back to sample-data.json in the program's
		// own directory.
		string dataPath = Environment.GetEnvironmentVariable("PLAYFAB_STUB_DATA");
		PlayFabStore.Load(string.IsNullOrEmpty(dataPath) ? Path.Combine(AppContext.BaseDirectory, "sample-data.json") : dataPath);
		BuildScene();
		// Ten frames of 0.1 each run before the first command is read.
		Frames(10);
		string line;
		// Input ends at end of stream or at a line that is "quit" after trimming; every other line
		// is echoed with "> " and then run trimmed.
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			Console.WriteLine("> " + line);
			Command(line.Trim());
		}
	}

	public static void Frames(int count)
	{
		// Each frame advances by 0.1, so count frames are count tenths of a second; a count of
		// zero or less runs none.
		for (int i = 0; i < count; i++) Host.RunFrame(0.1f);
	}

	/// <summary>Runs one typed command, then a few frames.</summary>
	public static void Command(string line)
	{
		// Splitting into at most two parts keeps any later spaces in arg: "click Button_Map#2"
		// gives "click" and "Button_Map#2", and a blank line gives "" and falls to the empty case.
		string[] words = line.Split(' ', 2);
		string arg = words.Length > 1 ? words[1] : "";
		switch (words[0])
		{
			case "click": Click(arg); break;
			case "key": Host.PressKey(Enum.Parse<KeyCode>(arg)); break;
			// Seconds become tenth-second frames, truncated: "wait 1.5" runs 15 frames and "wait
			// 0.05" runs none, before the five that follow every command.
			case "wait": Frames((int)(float.Parse(arg) * 10)); break;
			case "show": Show(); break;
			case "": break;
			default: Console.WriteLine("commands: click NAME[#N], key Escape, wait SECONDS, show, quit"); break;
		}
		// Runs after every command, the unknown and empty ones too, so listeners and updates can
		// act on a click before the next line.
		Frames(5);
	}

	/// <summary>
	/// Depth-first, each parent before its children and children in index order, inactive objects
	/// included; callers do their own filtering.
	/// </summary>
	static IEnumerable<Transform> Tree(Transform t)
	{
		yield return t;
		for (int i = 0; i < t.childCount; i++)
			foreach (var c in Tree(t.GetChild(i))) yield return c;
	}

	static string Indent(Transform t)
	{
		// Two spaces per level below Root, none for Root itself; t has to lie under Root, since
		// the recursion stops only on reaching it.
		return t == Root.transform ? "" : "  " + Indent(t.parent);
	}

	/// <summary>Clicks the active button or toggle of that name; NAME#N is the N-th of several.</summary>
	public static void Click(string name)
	{
		string[] parts = name.Split('#');
		// Only objects active in the hierarchy that carry a Selectable count, taken in Tree order,
		// so #N counts in that same order.
		var found = Tree(Root.transform).Where(t => t.name == parts[0] && t.gameObject.activeInHierarchy && t.GetComponent<Selectable>()).ToList();
		// Without "#N" the first match is meant: "Map_Snow" takes the first, "Map_Snow#2" the
		// second.
		int n = parts.Length > 1 ? int.Parse(parts[1]) : 1;
		// An N larger than the number of matches leaves no target.
		var target = n <= found.Count ? found[n - 1].GetComponent<Selectable>() : null;
		// A match that is not interactable is reported the same as no match and gets no click.
		if (target == null || !target.interactable) { Console.WriteLine("nothing to click: " + name); return; }
		// Invokes the listeners directly, without any pointer event.
		if (target is Button button) button.onClick.Invoke();
		// A toggle in a group is always turned on, as picking one choice of several; one outside a
		// group flips, so a grouped level toggle that is on stays on.
		if (target is Toggle toggle) toggle.isOn = toggle.group != null || !toggle.isOn;
	}

	static void Show()
	{
		// Prints each active object, indented by depth, with its text, sprite or "[image off]", a
		// fill below 1, and a toggle's state, marked locked when not interactable.
		foreach (var t in Tree(Root.transform).Where(t => t.gameObject.activeInHierarchy))
		{
			string text = t.GetComponent<Text>()?.text;
			var image = t.GetComponent<Image>();
			var toggle = t.GetComponent<Toggle>();
			Console.WriteLine(Indent(t) + t.name
				+ (text != null ? " \"" + text + "\"" : "")
				+ (image != null && !image.enabled ? " [image off]" : image?.sprite != null ? " [" + image.sprite.name + "]" : "")
				+ (image != null && image.fillAmount < 1 ? " fill " + image.fillAmount : "")
				+ (toggle != null ? (toggle.isOn ? " [on]" : " [off]") + (toggle.interactable ? "" : " locked") : ""));
		}
		// AudioManager.instance is set in its Awake, so this needs the scene to be active.
		var music = AudioManager.instance.GetComponent<AudioSource>();
		// The current UI type is the top of the window stack, or UIParent when nothing is pushed.
		Console.WriteLine("ui: " + UIMainController.GetInstance().GetCurrentUIType()
			+ "; music: " + (music.isPlaying ? music.clip.name : "none")
			+ "; scene: " + SceneManager.GetActiveScene().name
			+ "; coins: " + ArchiveData.GetInstance().GetMoney()
			+ "; last url: " + Host.LastOpenedURL);
	}

	/// <summary>Registers the blank placeholder art, music and the level toggle prefab.</summary>
	static void RegisterAssets()
	{
		// Head1 to Head4, matching the 1-based index that ResourceManager.GetHeadSprite takes.
		for (int i = 1; i <= 4; i++) Host.RegisterAsset("HeadIcons/Head" + i, new Sprite());
		foreach (string code in new[] { "US", "CA", "GB", "DE" }) Host.RegisterAsset("Flags/" + code, new Sprite());
		// The same path AudioManager.PlayBackGroundMusic loads for this music type.
		Host.RegisterAsset("Music/" + MusicType.Music_MainInterface, new AudioClip());
		// The prefab keeps its Toggle and Text on its own object, set as MapLevelToggle's fields.
		var toggleObj = new GameObject("LevelToggle");
		Host.RegisterAsset("Prefabs/MapLevelToggle", toggleObj);
		var levelToggle = toggleObj.AddComponent<MapLevelToggle>();
		levelToggle._mapToggle = toggleObj.AddComponent<Toggle>();
		levelToggle._levelTxt = toggleObj.AddComponent<Text>();
	}

	/// <summary>
	/// Parents the new object without touching its active flag, so under the inactive Root it stays
	/// inactive in the hierarchy.
	/// </summary>
	static GameObject Make(string name, GameObject parent)
	{
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	static T Add<T>(string name, GameObject parent) where T : Component, new()
	{
		return Make(name, parent).AddComponent<T>();
	}

	/// <summary>Builds the main menu scene inactive, gives it its fields, then activates it.</summary>
	public static GameObject BuildScene()
	{
		// At 1334 by 750, LoadingOnces works out a width of 1334 * 750 / 750 = 1334 at the
		// 750-unit design height.
		Screen.SetResolution(1334, 750, false);
		// Starts the MainMenu scene loading without waiting for it.
		SceneManager.LoadSceneAsync("MainMenu");
		RegisterAssets();
		Root = new GameObject("MenuScene");
		// Components added under an inactive object do not get Awake or OnEnable, so every one
		// waits until Root is activated at the end, when all fields and children exist.
		Root.SetActive(false);

		var manager = Make("Managers", Root);
		manager.AddComponent<LoadingOnces>();
		// AudioManager takes the AudioSource on its own object as its music source.
		manager.AddComponent<AudioSource>();
		manager.AddComponent<AudioManager>();
		manager.AddComponent<PlayFabManager>();
		manager.AddComponent<PromotionGameManager>();

		var uiRoot = Make("UIRoot", Root);
		uiRoot.AddComponent<UIWindowManager>();
		// Named after UIType.UIParent so UIWindowManager.GetWindow finds the main menu by name.
		var window = Make(UIType.UIParent.ToString(), uiRoot);
		var menu = window.AddComponent<MapChoosePlane>();
		var top = Make("TopPlane", window);
		var bottom = Make("BottomPlane", window);
		menu._topPlane = top.transform;
		menu._bottomPlane = bottom.transform;
		menu.bottomGrid = Add<GridLayoutGroup>("BottomGrid", bottom);
		var grid = menu.bottomGrid.gameObject;
		menu._mapBtn = Add<Button>("Button_Map", grid);
		menu._shopBtn = Add<Button>("Button_Shop", grid);
		menu._rankBtn = Add<Button>("Button_Rank", grid);
		menu._settingBtn = Add<Button>("Button_Setting", grid);
		menu._lobbyBtn = Add<Button>("Button_Lobby", grid);
		menu._selfInfoImg = Add<Image>("SelfInfo", top);
		menu._selfHeadImg = Add<Image>("Image_SelfHead", menu._selfInfoImg.gameObject);
		menu._selfNameTxt = Add<Text>("Text_SelfName", menu._selfInfoImg.gameObject);
		menu._countryBg = Add<Image>("Image_Country", menu._selfInfoImg.gameObject);
		menu._selfInfoBtn = Add<Button>("Button_SelfInfo", menu._selfInfoImg.gameObject);
		menu._backBtn = Add<Button>("Button_Back", top);
		menu._videoRewardBtn = Add<Button>("Button_Video", top);
		menu._privacyBtn = Add<Button>("Button_Privacy", top);
		menu._moreGameBtn = Add<Button>("Button_MoreGame", top);
		menu._mapNameImg = Add<Image>("Image_MapName", top);
		menu._shopNameImg = Add<Image>("Image_ShopName", top);
		// This button and the level background image are given to no field; they are there only by
		// name.
		Add<Button>("ButtonRate", top);
		Add<Image>("Image_LevelBG", window);
		menu._playBtn = Add<Button>("Button_Play", window);
		menu._startGameBtn = Add<Button>("Button_StartGame", window);
		menu._privacyPanel = Make("PrivacyPanel", window).transform;
		menu._privacyBackBtn = Add<Button>("Button_PrivacyBack", menu._privacyPanel.gameObject);

		var chooser = Make("MapLevelChoose", window);
		var levelPlane = chooser.AddComponent<MapLevelPlane>();
		var levelGrid = Make("MapLevelGrid", Make("MapLevelContent", chooser));
		levelGrid.AddComponent<GridLayoutGroup>();
		// A ToggleGroup on the grid makes the level toggles placed in it one choice of several,
		// which Click always turns on.
		levelGrid.AddComponent<ToggleGroup>();
		var mapGrid = Make("MapGrid", chooser);
		mapGrid.AddComponent<GridLayoutGroup>();
		foreach (string mapName in MapNames)
		{
			var mapButton = Make("Map_" + mapName, mapGrid);
			mapButton.AddComponent<Button>();
			var chooseBtn = mapButton.AddComponent<MapChooseBtn>();
			chooseBtn.Mapname = mapName;
			// With 20 levels per map, Snow (index 3) opens once Desert and Harbor together have 3
			// - 1 = 2 times 20 / 2 = 20 passed levels, or when it was unlocked.
			levelPlane._mapList.Add(chooseBtn);
		}
		// The lock tips and their children are found by name only.
		var lockTips = Make("LevelLockedTips", chooser);
		Add<Image>("Image_SilderFillAmount", lockTips);
		Add<Text>("Text_FillAmount", lockTips);
		Add<Button>("Button_UnlockMap", lockTips);
		Add<Button>("Button_WatchAds", lockTips);
		levelPlane._recommentedImgBtn = Add<Button>("Button_Promotion", chooser);

		// Each window is named after its UIType so GetWindow can find it.
		Add<LoadingGame>(UIType.Loading.ToString(), uiRoot);
		Add<UIBaseWindow>(UIType.Setting.ToString(), uiRoot);
		Add<UIBaseWindow>(UIType.ShopPlane.ToString(), uiRoot);
		var profile = Make(UIType.SelfProfile.ToString(), uiRoot);
		profile.AddComponent<SelfProfile>();
		foreach (string part in new[] { "Image_Head", "Image_Flag" }) Add<Image>(part, profile);
		foreach (string part in new[] { "Text_Name", "Text_HeadShot", "Text_Kill" }) Add<Text>(part, profile);
		var board = Add<LeaderBoard>(UIType.LeaderBoard.ToString(), uiRoot).gameObject;
		Add<Text>("Text_RankList", board);
		Add<Text>("Text_SelfRank", board);
		// Only the main menu stays visible; FindDeepChild also finds inactive children, and
		// UIMainController.Push shows a window again.
		foreach (UIType type in new[] { UIType.Loading, UIType.Setting, UIType.ShopPlane, UIType.SelfProfile, UIType.LeaderBoard })
			GameUtility.FindDeepChild(uiRoot, type.ToString()).gameObject.SetActive(false);

		Root.SetActive(true);
		return Root;
	}
}

/*
 * Drives the main lobby screen: Awake wires its buttons, and the screen switches between the lobby
 * layout, the map and level chooser (a child MapLevelPlane), and the shop or leaderboard. It does
 * this by toggling panels and pushing window types onto UIMainController, and it starts a level by
 * pushing the Loading window and running that window's scene-load coroutine. Update sizes the
 * bottom bar once the screen width is known, then hides or reshows the bar to follow the top
 * window type. OnEnable registers event handlers that OnDisable removes, and it reacts to
 * LoadingOnces flags left by a finished level, such as reopening the chooser for the next or
 * retried level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using System.Linq;
using UnityEngine.Events;
using LitJson;
using DG.Tweening.Core;

public class MapChoosePlane : UIBaseWindow, EventListener
{

	/// <summary>
	/// Set in Awake, so the most recently awakened instance is the one other code reaches.
	/// </summary>
	public static MapChoosePlane Instance;

	public Button _backBtn;


	public Button _mapBtn;
	public Button _playBtn;

	public Button _shopBtn;


	public Button _rankBtn;


	public Button _settingBtn;

	public Button _videoRewardBtn;

	private Button _rateBtn;


	public Button _lobbyBtn;

	private Image _blurryImg;

	public GridLayoutGroup bottomGrid;

	public Transform _topPlane;
	public Transform _bottomPlane;

	public Image _selfHeadImg;
	public Text _selfNameTxt;
	public Button _selfInfoBtn;
	public Image _countryBg;
	public Image _selfInfoImg;

	public Button _startGameBtn;
	public Image _mapNameImg;
	public Image _shopNameImg;

	public Transform _privacyPanel;
	public Button _privacyBackBtn;
	public Button _privacyBtn;
	public Button _moreGameBtn;

	/// <summary>
	/// Index of the map last picked through ON_CHOOSE_MAP_EVENT; OnClickPlayGameBtn checks it with
	/// CheckIsLocked before loading. It stays 1 until a map is chosen.
	/// </summary>
	private int _currentMapIndex = 1;

	/// <summary>
	/// Set once the bottom grid has been sized from the screen width, so Update does that only one
	/// time.
	/// </summary>
	private bool isInitWidth = false;

	MapLevelPlane _mapLevelScr;

	public MapLevelPlane MapLevelScr
	{
		get
		{
			return _mapLevelScr;
		}
	}


	void Awake()
	{
		Instance = this;
		// These three are found by child name rather than assigned in the inspector. The elements
		// hidden below are shown again by ShowMapChoosePlane, OnClickShopBtn, OnClickPrivacyBtn or
		// AdsCheck.
		_rateBtn = GameUtility.FindDeepChild<Button>(gameObject, "ButtonRate");
		_blurryImg = GameUtility.FindDeepChild<Image>(gameObject, "Image_LevelBG");
		_videoRewardBtn.gameObject.SetActive(false);
		_blurryImg.gameObject.SetActive(false);
		_mapLevelScr = GameUtility.FindDeepChild<MapLevelPlane>(gameObject, "MapLevelChoose");
		_mapLevelScr.gameObject.SetActive(false);
		_backBtn.gameObject.SetActive(false);
		_startGameBtn.gameObject.SetActive(false);
		_mapNameImg.gameObject.SetActive(false);
		_shopNameImg.gameObject.SetActive(false);
		_privacyPanel.gameObject.SetActive(false);

		// The back button and the lobby button share OnClickLobbyBtn, and the play and start
		// buttons share OnClickPlayGameBtn, so each pair behaves the same.
		EventTriggerListener.OnClickAddListener(_backBtn, OnClickLobbyBtn);
		EventTriggerListener.OnClickAddListener(_playBtn, OnClickPlayGameBtn);
		EventTriggerListener.OnClickAddListener(_mapBtn, OnClickMapBtn);
		EventTriggerListener.OnClickAddListener(_shopBtn, OnClickShopBtn);
		EventTriggerListener.OnClickAddListener(_rankBtn, OnClickRankBtn);
        EventTriggerListener.OnClickAddListener(_lobbyBtn, OnClickLobbyBtn);
		EventTriggerListener.OnClickAddListener(_settingBtn, OnClickSettingBtn);
		EventTriggerListener.OnClickAddListener(_videoRewardBtn, OnClickWatchVideoBtn);
		EventTriggerListener.OnClickAddListener(_rateBtn, onClickRateBtn);
		EventTriggerListener.OnClickAddListener(_selfInfoBtn, OnClickSelfInfoBtn);
		EventTriggerListener.OnClickAddListener(_startGameBtn, OnClickPlayGameBtn);
		EventTriggerListener.OnClickAddListener(_privacyBtn, OnClickPrivacyBtn);
		EventTriggerListener.OnClickAddListener(_privacyBackBtn, OnClickPrivacyBackBtn);
		EventTriggerListener.OnClickAddListener(_moreGameBtn, OnClickMoreGameBtn);
	}

	void Update()
	{
		// Waits until LoadingOnces reports a nonzero width, then gives each of the five bottom
		// cells a fifth of it; for example, a width of 1000 gives cells 200 wide. The width is
		// also stored in GameConfig so the chooser can read it when it opens.
		if(LoadingOnces.Instance.screenWidth != 0 && !isInitWidth)
		{
			isInitWidth = true;
			bottomGrid.cellSize = new Vector2(LoadingOnces.Instance.screenWidth/5,bottomGrid.cellSize.y);
			GameConfig.realScreenWidth = LoadingOnces.Instance.screenWidth;
		}

		// Escape shows the quit ad from any window except the loading screen.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if(UIMainController.GetInstance().GetCurrentUIType() != UIType.Loading)
			{
				SDK.ShowAD(ADType.AD_QuitGame);
			}
		}

		// Checked every frame, so it overrides any one-off SetActive on the bottom bar: the bar is
		// hidden while Setting or SelfProfile is the top window, and reshown on UIParent only if
		// the map chooser is closed.
		if (UIMainController.GetInstance().GetCurrentUIType() == UIType.Setting || UIMainController.GetInstance().GetCurrentUIType() == UIType.SelfProfile)
		{
			_bottomPlane.gameObject.SetActive(false);
		}
		else if (UIMainController.GetInstance().GetCurrentUIType() == UIType.UIParent)
		{
			if (_mapLevelScr.gameObject.activeSelf == false)
			{
				_bottomPlane.gameObject.SetActive(true);
			}
		}
	}

	void Start()
	{
		// AdsCheck reschedules itself, so from here on the video reward button is reactivated
		// every two seconds.
		AdsCheck();
		InitSelfInfo();
	}
		
    void OnEnable()
    {
		// Reshows the bottom bar a moment after enabling, once the enable pass has run, unless the
		// chooser opened below (on next or retry) hid it.
		StartCoroutine(DelayTimeCallback(0.01f, () => {
			_bottomPlane.gameObject.SetActive(!_mapLevelScr.gameObject.activeSelf);
		}));

        // Music starts after half a second. The handlers registered next are removed in OnDisable,
        // which keeps each enable and disable pair balanced.
        Invoke("PlayMusic", 0.5f);
		RegisterEvent();

		// These flags are left by a finished level; MapLevelPlane.OnChooseMap reads and clears
		// them when a map is picked in the chooser opened here.
		if(LoadingOnces.Instance.isToNextLevel || LoadingOnces.Instance.isRetryCurrentLevel)
		{
			ShowMapChoosePlane();
		}

		// When arriving from settlement ads, the check is deferred to the 0.1 s callback below,
		// which clears that flag first.
		if(LoadingOnces.Instance.isFirstAppShowHighRecommented && !LoadingOnces.Instance.isShowAdsFromSettlement)
		{
			ShowHighRecommentedOnEnable ();
		}

		StartCoroutine(DelayTimeCallback(0.1f, () => {
			if (LoadingOnces.Instance.isShowAdsFromSettlement)
			{
				LoadingOnces.Instance.isShowAdsFromSettlement = false;

				if(LoadingOnces.Instance.isFirstAppShowHighRecommented)
				{
					ShowHighRecommentedOnEnable ();
				}
			}
		}));

		SetFacebookNativeAds();
    }

	void CheckIsLoadAds()
	{
	}

    void OnDisable()
    {
		UnRegisterEvent();
    }

	void ShowHighRecommentedOnEnable()
	{
		// Clears the first-show flag only when the promotion data is downloaded, the list is
		// nonempty and no loading screen is up. Otherwise the flag stays set, so the download
		// event or a later enable retries.
		if (LoadingOnces.Instance.isFirstAppShowHighRecommented 
			&& PlayFabManager.instance.isHighlyRecommentedDataAlreadyDownload 
			&& PromotionGameManager.instance.HighlyPromotionGameInfoList.Count > 0 
			&& UIMainController.GetInstance().GetCurrentUIType() != UIType.Loading)
		{
			LoadingOnces.Instance.isFirstAppShowHighRecommented = false;
		}
	}

	public void ResetFacebookNativeAds()
	{
		Debug.Log ("Reset    Facebook    NativeAds");
	}

	public void SetFacebookNativeAds()
	{
	}

	public override void OnWindowEnter()
	{
		AudioManager.instance.PlayBackGroundMusic(MusicType.Music_MainInterface, true);
	}

	void InitSelfInfo()
	{
		// Refills avatar, name and flag from stored player data; this also runs on
		// On_OnSelfInfoChanged. The flag image is disabled when the stored country code is not in
		// the resource list.
		_selfHeadImg.sprite = ResourceManager.GetInstance().GetHeadSprite(PlayFabManager.instance.GetHeadIconIndex(false));
		_selfNameTxt.text = PlayFabManager.instance.GetSelfDisPlayName();
		string userCountryCode = ArchiveData.GetInstance().GetSelfCountryCode();

		if(ResourceManager.GetInstance().GetCountryCodeList().Contains(userCountryCode))
		{
			_countryBg.enabled = true;
			_countryBg.sprite = ResourceManager.GetInstance().GetPlayerCountryImg(userCountryCode);
		}
		else
		{
			_countryBg.enabled = false;
		}
	}

	void OnClickBcakBtn()
	{
		// Restores the lobby layout only when the chooser is open; otherwise it does nothing.
		if (_mapLevelScr.gameObject.activeSelf) 
		{
			_mapLevelScr.gameObject.SetActive (false);
			_blurryImg.gameObject.SetActive (false);
			_backBtn.gameObject.SetActive (false);
			_selfInfoImg.gameObject.SetActive(true);
			_bottomPlane.gameObject.SetActive (true);
			_startGameBtn.gameObject.SetActive(false);
			_mapNameImg.gameObject.SetActive(false);
			_shopNameImg.gameObject.SetActive(false);
		} 
	}

	public void OnClickShopBtn()
	{
        // Switches to the shop layout: the back button and shop title are shown and the lobby
        // panels and chooser are hidden. The window stack is cleared before ShopPlane is pushed,
        // so the shop is the only window.
        _backBtn.gameObject.SetActive(true);
		_selfInfoImg.gameObject.SetActive(false);
		_bottomPlane.gameObject.SetActive(false);
		_startGameBtn.gameObject.SetActive(false);
		_mapNameImg.gameObject.SetActive(false);
		_shopNameImg.gameObject.SetActive(true);
		ChangeBlurryImgState(true);
        HideMapChoosePlane();
        UIMainController.GetInstance().Clear();
        UIMainController.GetInstance().Push(UIType.ShopPlane);
        
    }

    void OnClickRankBtn()
    {
		ChangeBlurryImgState(true);
        HideMapChoosePlane();
        UIMainController.GetInstance().Clear();
        UIMainController.GetInstance().Push(UIType.LeaderBoard);
		// The leaderboard is pushed before its window is fetched, and then its head-shot setup is
		// run.
		UIWindowManager.GetInstance().GetWindow(UIType.LeaderBoard).GetComponent<LeaderBoard>().OnEnableChooseHeadShot();
    }

	void OnClickLobbyBtn()
    {
        // Restores the lobby layout and empties the window stack; both the back button and the
        // lobby button lead here.
        _backBtn.gameObject.SetActive(false);
		_selfInfoImg.gameObject.SetActive(true);
		_bottomPlane.gameObject.SetActive(true);
		_startGameBtn.gameObject.SetActive(false);
		_mapNameImg.gameObject.SetActive(false);
		_shopNameImg.gameObject.SetActive(false);
		ChangeBlurryImgState(false);
        HideMapChoosePlane();
        UIMainController.GetInstance().Clear();
    }

    void OnClickPlayGameBtn()
    {
        if (_mapLevelScr.gameObject.activeSelf)
        {
			// Refuses to load while the map last picked is locked; the lock tips in MapLevelPlane
			// offer unlocking instead.
			if(GameConst.GetInstance().CheckIsLocked(_currentMapIndex))
			{
				return;
			}
			

			_topPlane.gameObject.SetActive(false);
			_bottomPlane.gameObject.SetActive(false);

			UIMainController.GetInstance().Push (UIType.Loading);
			// The load coroutine is started on this component, so it keeps running only while this
			// object stays active.
			StartCoroutine(UIWindowManager.GetInstance().GetWindow(UIType.Loading).GetComponent<LoadingGame>().LoadScene(GameConst.GetInstance().GetSceneName()));

			
        }
        else
        {
            ShowMapChoosePlane();
        }
    }

    void OnClickMapBtn()
    {
        ShowMapChoosePlane();
    }

    void ShowMapChoosePlane()
    {
		// The window stack is cleared even if the chooser is already open; the early return only
		// skips laying out the panels again.
		if (UIMainController.GetInstance() != null)
		{
			UIMainController.GetInstance().Clear();
		}
		if(_mapLevelScr.gameObject.activeSelf)
		{
			return;
		}

		// The width is handed over before activation, so the chooser's delayed layout pass in its
		// OnEnable sees it.
		_mapLevelScr.screenWidth = GameConfig.realScreenWidth;

		_mapLevelScr.gameObject.SetActive (true);
        _backBtn.gameObject.SetActive(true);
		_selfInfoImg.gameObject.SetActive(false);
		_bottomPlane.gameObject.SetActive (false);
		_startGameBtn.gameObject.SetActive (true);
		_mapNameImg.gameObject.SetActive (true);
		_shopNameImg.gameObject.SetActive(false);
		ChangeBlurryImgState (true);
    }

    void HideMapChoosePlane()
    {
        _mapLevelScr.gameObject.SetActive(false);

		SetFacebookNativeAds();
    }

    void ChangeBlurryImgState(bool isShow)
    {
        _blurryImg.gameObject.SetActive(isShow);
    }

    void OnClickSettingBtn()
    {
        UIMainController.GetInstance().Push(UIType.Setting);
    }

	void OnClickWatchVideoBtn()
	{
		// The first callback runs when a video completes: it calls UseMoney with the negated
		// reward and shows a floating tip with the amount. The second callback does nothing.
		SDK.GetInstence().ShowADVideo(() => {
			ArchiveData.GetInstance().UseMoney(-GameConfig.watchVideoRewardNum);
			GameUtility.GetInstance().CreateDoMoveTips("你获得了 " + GameConfig.watchVideoRewardNum+"金币");
		}, () => {
		});

		Debug.Log("看视频");
	}

	void OnClickSelfInfoBtn()
	{
		UIMainController.GetInstance().Push (UIType.SelfProfile);
		UIWindowManager.GetInstance().GetWindow(UIType.SelfProfile).gameObject.GetComponent<SelfProfile>().OnPlaneEnable();
		_bottomPlane.gameObject.SetActive(false);
	}

	void onClickRateBtn()
	{
        Application.OpenURL(GameConfig.RateGameAndroidUrl);
	}
	void AdsCheck()
	{
		// Invoking itself makes this repeat every two seconds.
		Invoke("AdsCheck", 2);
		_videoRewardBtn.gameObject.SetActive(true);
	}

    void OnChooseMapEvent(string mapName, int mapIndex, bool isLocked)
    {
		// Handler for ON_CHOOSE_MAP_EVENT: opens the chooser with the current width, forwards the
		// map to MapLevelPlane and records the map's index for the lock check in
		// OnClickPlayGameBtn.
		_mapLevelScr.screenWidth = GameConfig.realScreenWidth;
		_mapLevelScr.gameObject.SetActive(true);
		_backBtn.gameObject.SetActive(true);

		_mapLevelScr.OnChooseMap(mapName, mapIndex, isLocked);
		_currentMapIndex = mapIndex;
    }

    void PlayMusic()
    {
        AudioManager.instance.PlayBackGroundMusic(MusicType.Music_MainInterface, true);
    }

	void OnClickPrivacyBtn()
	{
		_privacyPanel.gameObject.SetActive (true);
	}

	void OnClickPrivacyBackBtn()
	{
		_privacyPanel.gameObject.SetActive (false);
	}

	void OnClickMoreGameBtn()
	{
		SDK.ShowAD(ADType.AD_MoreGame);
	}

    public void RegisterEvent()
    {
        // Each registration is mirrored in UnRegisterEvent with the same name and delegate; if one
        // differed, its handler would stay attached after the window is disabled.
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener<string, int, bool>("ON_CHOOSE_MAP_EVENT", OnChooseMapEvent);
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener("On_OnSelfInfoChanged", InitSelfInfo);
		EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener("On_HighlyRecommentedData_DownLoad", ShowHighRecommentedOnEnable);
		EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener("On_FacebookNative_Ads_Loaded", SetFacebookNativeAds);
    }

    public void UnRegisterEvent()
    {
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener<string, int, bool>("ON_CHOOSE_MAP_EVENT", OnChooseMapEvent);
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener("On_OnSelfInfoChanged", InitSelfInfo);
		EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener("On_HighlyRecommentedData_DownLoad", ShowHighRecommentedOnEnable);
		EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener("On_FacebookNative_Ads_Loaded", SetFacebookNativeAds);
    }

	IEnumerator DelayTimeCallback(float time,System.Action callBack)
	{
		// WaitForSeconds uses scaled time, so the callback is delayed further while Time.timeScale
		// is low and never fires while it is zero.
		yield return new WaitForSeconds (time);

		callBack ();
	}
}

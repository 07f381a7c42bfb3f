/*
 * Fills and drives the level chooser. Awake builds one toggle per level under a shared
 * ToggleGroup, and OnChooseMap, given a picked map, marks the level to highlight, scrolls the
 * level grid and, for a locked map, shows progress toward unlocking it. A locked map can be
 * unlocked through a store purchase or a rewarded video; both end in UnlockMap, which records the
 * unlock and raises On_OnUnlockMapByCost. On enable, it restores the stored map selection after a
 * short delay and picks a promoted game by weight for the recommendation button, whose click opens
 * that game's store page.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class MapLevelPlane : MonoBehaviour
{
	public static MapLevelPlane instance;
	private Transform _lockTipsPlane;
	private Image _silderFillAmount;
	private Text _starTxtFillAmountNum;
	private Button _unLockMapBtn;
	private Button _watchBtn;
	private GameObject _levelTogglePrefab;
	private GridLayoutGroup _mapLevelGrid;
	private GridLayoutGroup _mapButtonGrid;
	private RectTransform _mapContent;

	public Button _recommentedImgBtn;

	/// <summary>
	/// Number of level toggles to create; Awake replaces it with GameConfig.eachMapLevelCount.
	/// </summary>
	private int _eachMapLevel = 20;

	public List<MapChooseBtn> _mapList = new List<MapChooseBtn>();
	private List<MapLevelToggle> _mapLevelList = new List<MapLevelToggle>();

	/// <summary>
	/// Horizontal offset that DealMiddleContent uses on screens wider than 1334.
	/// </summary>
	public float middleLevelToRightPixelUnit = -35;

	/// <summary>
	/// Set by MapChoosePlane from GameConfig before the chooser is shown, and compared with the
	/// 1334 base width.
	/// </summary>
	public float screenWidth = 1334;
	float _initScreenWidth = 1334;
	private bool _isChangedWidth = false;

	void Awake()
	{
		instance = this;

		_eachMapLevel = GameConfig.eachMapLevelCount;

		_mapLevelGrid = GameUtility.FindDeepChild<GridLayoutGroup>(gameObject, "MapLevelGrid");
		_levelTogglePrefab = ResourceManager.GetInstance().GetMapLevelToggle();

		_mapButtonGrid = GameUtility.FindDeepChild<GridLayoutGroup>(gameObject, "MapGrid");

		_lockTipsPlane = GameUtility.FindDeepChild(gameObject, "LevelLockedTips");
		_silderFillAmount = GameUtility.FindDeepChild<Image>(_lockTipsPlane.gameObject, "Image_SilderFillAmount");
		_starTxtFillAmountNum = GameUtility.FindDeepChild<Text>(_lockTipsPlane.gameObject, "Text_FillAmount");
		_unLockMapBtn = GameUtility.FindDeepChild<Button>(_lockTipsPlane.gameObject, "Button_UnlockMap");
		_watchBtn = GameUtility.FindDeepChild<Button>(_lockTipsPlane.gameObject, "Button_WatchAds");
		_mapContent = GameUtility.FindDeepChild<RectTransform>(gameObject, "MapLevelContent");

		EventTriggerListener.OnClickAddListener(_unLockMapBtn, OnClickUnlockedMapBtn);
		EventTriggerListener.OnClickAddListener(_watchBtn, OnClickWatchBtn);

		EventTriggerListener.OnClickAddListener(_recommentedImgBtn, OnClickOpenBtn);

		// The toggles are built once here, not per map; OnChooseMap only changes their state.
		InstantiateMapLevelToggle ();

    }

    void OnEnable()
    {
		_unLockMapBtn.gameObject.SetActive(false);
		// The product id is refreshed from GameConst on each enable, replacing the field's initial
		// value.
		_unlockProductId = GameConst.GetInstance().mapProdutId;

		// Both listeners are removed in OnDisable.
		EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener<string>("On_GooglePlay_PurchaseSuccess", OnCostMoneySuccess);
		EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener("On_HighlyRecommentedData_DownLoad", ShowLeftContentPromotion);
		StartCoroutine(DelayTimeCallback(0.02f, () => {
			//deal middle Content
			DealMiddleContent();

			// Skips reselecting when the stored map has not changed since the last pass;
			// _oldChooseMapName starts as the text "null", so the first pass normally goes on.
			if (_oldChooseMapName == ArchiveData.GetInstance().GetChooseMapName())
			{
				return;
			}

			_oldChooseMapName = ArchiveData.GetInstance().GetChooseMapName();
			// With no stored map, the first map button is announced, so _mapList must not be empty
			// here.
			if (_oldChooseMapName == string.Empty)
			{
				EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent<string>("On_OnSelectedMapChanged", _mapList[0].Mapname);
			}
			else
			{
				for (int i = 0; i < _mapList.Count; i++)
				{
					if (_mapList[i].Mapname == _oldChooseMapName)
					{
						EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent<string>("On_OnSelectedMapChanged", _mapList[i].Mapname);
						SetMapGridPosition(i);
					}
				}
			}
		}));

		ShowLeftContentPromotion ();
    }

    void OnDisable()
    {
		EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener<string>("On_GooglePlay_PurchaseSuccess", OnCostMoneySuccess);
		EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener("On_HighlyRecommentedData_DownLoad", ShowLeftContentPromotion);
    }

	public void ShowLeftContentPromotion()
	{
		StartCoroutine(DelayTimeCallback(0.1f, () => {
			ShowAdHighlyRecommented ();
		}));
	}

	void CheckIsHasCanTryWeapon()
	{
	}

	void CheckRewardVideoState()
	{
	}

	void DealMiddleContent()
	{
		// Runs once, and only on screens wider than the 1334 base. With the default offset of -35,
		// half of its size (17.5) is added to it, moving the content to x = -52.5.
		if (screenWidth > _initScreenWidth  && !_isChangedWidth)
		{
			_isChangedWidth = true;
			//change middle level width
			float aboutHandle = Math.Abs (middleLevelToRightPixelUnit) / 2;
			_mapContent.anchoredPosition = new Vector2(middleLevelToRightPixelUnit - aboutHandle, 0);
		}
	}

	private string _unlockProductId = "com.map.unlock";
	string _oldChooseMapName = "null";
	string _buyMapName = string.Empty;
	void OnCostMoneySuccess(string productId)
	{
		// Only the map-unlock product triggers an unlock; other purchases reported on the same
		// event are ignored here.
		if(productId == _unlockProductId)
		{
			UnlockMap ();
		}
	}

	void UnlockMap()
	{
		// _buyMapName was captured when the unlock started, so the map unlocked is the one being
		// shown at that time.
		ArchiveData.GetInstance().SetIsUnLockedNum(_buyMapName, 1);
		EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_OnUnlockMapByCost");
	}

	void SetMapGridPosition(int mapIndex)
	{
		// Each map button row is 190 units tall: index 0 puts the grid at y = -30, and index 2
		// puts it at y = 350.
		_mapButtonGrid.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0,190 * mapIndex - 30,0);
	}

	void InstantiateMapLevelToggle()
	{
        for (int i = 0; i < _eachMapLevel; i++)
        {
            GameObject obj = Instantiate(_levelTogglePrefab);
            MapLevelToggle toggle = obj.GetComponent<MapLevelToggle>();
			ToggleGroup grop = _mapLevelGrid.transform.GetComponent<ToggleGroup>();
            if (toggle)
            {
                _mapLevelList.Add(toggle);
                // Level numbers start at 1, and the shared ToggleGroup keeps at most one level
                // selected.
                toggle.MapLevelIndex = i + 1;
				toggle._mapToggle.group = grop;
            }

            // Assigning parent keeps the world position, so local z and scale are reset afterwards
            // to sit flat in the grid.
            obj.transform.parent = _mapLevelGrid.transform;
            obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y, 0);
            obj.transform.localScale = Vector3.one;
        }
	}

	void OnClickUnlockedMapBtn()
	{
		_buyMapName = GameConst.GetInstance().currentMapName;
		// The purchase result arrives later through On_GooglePlay_PurchaseSuccess and is handled
		// by OnCostMoneySuccess.
		PurchaseManage.instance.BuyProduct(_unlockProductId);
	}

	void OnClickWatchBtn()
	{
		SDK.GetInstence().ShowADVideo(() => {
			// The map name is captured only when the video completes.
			_buyMapName = GameConst.GetInstance().currentMapName;
			UnlockMap();
		}, () => {
		});

		Debug.Log("看视频");
	}

	public void OnChooseMap(string mapName, int mapBgiLevel, bool isLocked)
	{
		Debug.Log (mapName + "     mapName   ");
		_lockTipsPlane.gameObject.SetActive (false);
		ArchiveData.GetInstance().SetChooseMapName(mapName);
		GameConst.GetInstance().currentMapName = mapName;
		int mapNowLevel = ArchiveData.GetInstance().GetMapLevel(mapName);

		int specialLevel = -1;
		// The last level that has a toggle. The loop runs i from 1 to it, covering every toggle once.
		int maxCanTryLevel = _mapLevelList.Count;
		// After a level, the next level (clamped to the last toggle) or the same level is
		// highlighted instead of stored progress, and its flag is cleared so it applies once; if
		// both flags are set, retry wins. Example: choosing next after level 20 of 20 gives 21,
		// which is clamped to 20.
		if (LoadingOnces.Instance.isToNextLevel)
		{
			specialLevel = LoadingOnces.Instance.currentLevel + 1;
			specialLevel = specialLevel <= maxCanTryLevel ? specialLevel : maxCanTryLevel;
			LoadingOnces.Instance.isToNextLevel = false;
		}
		if(LoadingOnces.Instance.isRetryCurrentLevel)
		{
			specialLevel = LoadingOnces.Instance.currentLevel;
			LoadingOnces.Instance.isRetryCurrentLevel = false;
		}

		if(mapNowLevel > maxCanTryLevel)
		{
			mapNowLevel = maxCanTryLevel;
		}

		// Scrolls the level grid by 494 units when the level to highlight is past 20; otherwise
		// the grid goes back to the top.
		if(specialLevel > 20 || (specialLevel == -1 && mapNowLevel > 20))
		{
			_mapLevelGrid.GetComponent<RectTransform>().anchoredPosition = new Vector2 (0,463 + 31);
		}
		else
		{
			_mapLevelGrid.GetComponent<RectTransform>().anchoredPosition = new Vector2 (0,0);
		}

		for (int i = 1; i <= maxCanTryLevel; i++)
		{
			// Turns on only the highlighted toggle, while every toggle still receives the stored
			// progress and map index to redraw itself.
			if (i == mapNowLevel && specialLevel == -1)
			{
				_mapLevelList[i -1].isOn = true;
			}
			else if(specialLevel != -1 && i == specialLevel)
			{
				_mapLevelList[i -1].isOn = true;
			}
			
			_mapLevelList[i - 1].SetMapNowLevel(mapNowLevel, mapBgiLevel, 1);
		}

		if (isLocked)
		{
			_lockTipsPlane.gameObject.SetActive(true);
			_watchBtn.gameObject.SetActive(true);
			// The bar shows progress toward the unlock target, which is half the level count of
			// all earlier maps. Example: map index 3 with 20 levels each gives a target of 20, so
			// an unlock count of 10 fills half the bar and reads 10/20. The label uses integer
			// division, so an odd product rounds down in the text but not in the bar.
			int unlockLevel = GameConst.GetInstance().DownMapIndexUnlockLevelNum(mapBgiLevel);

			_silderFillAmount.fillAmount = (float)unlockLevel / ((mapBgiLevel - 1) * _eachMapLevel / 2f);
			_starTxtFillAmountNum.text = unlockLevel + "/"+ ((mapBgiLevel - 1) * _eachMapLevel / 2);
		}
	}

	HighlyPromotionGameInfo adhrm;

	private void ShowAdHighlyRecommented()
	{
		List<HighlyPromotionGameInfo> infoList = PromotionGameManager.instance.HighlyPromotionGameInfoList;

		// With no promotion data, adhrm keeps its previous value.
		if (infoList == null || infoList.Count < 1)
		{
			return;
		}

		int index = GetShowIndex (infoList);
		// An index of -1 from GetShowIndex falls back to the first entry.
		index = index >= 0 && index < infoList.Count ? index : 0;

		adhrm = infoList[index];
		Debug.Log("last show ShowAdHighlyRecommented    " + index);
	}

	int GetShowIndex(List<HighlyPromotionGameInfo> infoList)
	{
		int index = -1;
		int totalNum = 0;
		foreach (var temp in infoList) {
			totalNum += temp.showWeight;
		}

		// Weighted pick: with weights 3, 1 and 6, the total is 10 and the draw is 1 to 10. Draws
		// of 1 to 3 pick index 0, 4 picks index 1, and 5 to 10 pick index 2. If no running sum
		// reaches the draw, the method returns -1.
		int random = UnityEngine.Random.Range(1, totalNum + 1);
		Debug.Log ("random   " + random + "     totalNum  " + totalNum);
		int tempRandom = 0;
		for (int i = 0; i < infoList.Count; i++) {
			tempRandom += infoList[i].showWeight;
			if (random <= tempRandom) {
				index = i;
				break;
			}
		}

		return index;
	}

	void OnClickOpenBtn()
	{
		// adhrm stays null until a promotion has been picked, so clicks before then do nothing;
		// the URL is a Play Store market link built from the stored package id.
		if(adhrm == null)
		{
			return;
		}

		Debug.Log (adhrm.highlyGamePackageId);
		Application.OpenURL("market://details?id=" + adhrm.highlyGamePackageId);
	}

	void Update()
	{
	}

	IEnumerator DelayTimeCallback(float time,System.Action callBack)
	{
		yield return new WaitForSeconds (time);

		callBack ();
	}
}

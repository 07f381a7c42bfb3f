/*
 * Logs into PlayFab with a custom ID built from the device identifier, creating the account on
 * first use, and on success fans out requests for the player's own rank on the current headshot
 * and kill statistics, optionally four older statistics, the player profile, the player's
 * publisher data and selected title data. All responses arrive in PlayFab callbacks that fill
 * shared fields: _loginResult, the two player-info dictionaries keyed by PlayFab ID, the self rank
 * infos and four legacy counters that start at -1. Methods that read _loginResult.PlayFabId need
 * the login callback to have run first, while the upload paths check IsLoginedPlayFab and return
 * early. Results reach the rest of the game as EventDispatcher events rather than return values,
 * and title data also feeds promotion parsing that is handed to PromotionGameManager.
 */
using PlayFab;
using PlayFab.ClientModels;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using PlayFab.Json;
/// <summary>
/// playfab  配置
/// 游戏保存数据
/// 排行榜数据
/// </summary>
public class PlayFabManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so if several instances exist the last one to wake is the one other
    /// scripts and UpdateUserPublisherDataResult reach.
    /// </summary>
    public static PlayFabManager instance;

    /// <summary>
    /// Stays null until the login callback runs; GetSelfPlayFabId checks for that, but the
    /// leaderboard and profile handlers dereference it directly.
    /// </summary>
    private LoginResult _loginResult = null;

    /// <summary>
    /// Set to true only by the login callback; nothing in this class sets it back to false,
    /// ClearPlayFabData included.
    /// </summary>
    private bool _isLoginedPlayFab = false;

    //自己的播放数据版本
    [HideInInspector]
    public int playfabDataSavedVersion = 0;

    /// <summary>
    /// Becomes true once the player's own publisher data has downloaded, just before it is passed
    /// to GamePlayData.DealPlayFabSavedData.
    /// </summary>
    [HideInInspector]
    public bool isFirstDownDownData = false;

    /// <summary>
    /// Raised by DownloadGlobalLeaderBoard and lowered only when a headshot leaderboard response
    /// arrives; the error path only logs, so a failed request leaves it raised.
    /// </summary>
    public bool isDownLoadingGlobalHeadShotLeaderBoard = false;

    /// <summary>
    /// Same pattern as the headshot flag, for the kill statistic raised by
    /// DownloadSelfCountryLeaderBoard.
    /// </summary>
    public bool isDownLoadingGlobalKillLeaderBoard = false;

    /// <summary>
    /// Sent as MaxResultsCount for full leaderboard queries; the rank &lt; 101 filter in
    /// GetPlayerLeaderBoardResult matches this 100-row limit.
    /// </summary>
    private int maxDownloadNum = 100;

    /// <summary>
    /// Filled by the around-player query on login and overwritten when the player's own row appears
    /// in a downloaded top list; both stay null until one of those responses arrives.
    /// </summary>
    private PlayFabPlayerInfo _selfHeadShotRankInfo;
    private PlayFabPlayerInfo _selfKillRankInfo;

    /// <summary>
    /// Set to true when LoadImageImageFromInternet gets an image, whether from the local cache or
    /// from the network.
    /// </summary>
    public bool isAdHighlyRecommentedImgDownLoadSuccess;

    /// <summary>
    /// Set to true once HighlyPromotionMessages, or the message format InitAdHighlyRecommented
    /// reads, has been parsed.
    /// </summary>
    public bool isHighlyRecommentedDataAlreadyDownload;

    //是否可以加载NativeAds
    public bool isCanLoadNativeAds = true;

    /// <summary>
    /// Appended to on every title data load and never cleared, so loading title data twice gives
    /// duplicate entries.
    /// </summary>
    public List<string> unityAdsFirstList = new List<string>();

    [HideInInspector]
    public string csPlayerData = "CSPlayerData";

    //是否需要下载GlobeLeaderBoad
    public bool isNeedDownLoadGlobaHeadShotLeaderboard = true;
    /// <summary>
    /// Both flags start true, are raised again by UpdateHeadShotLeaderBoard and
    /// UpdatKillLeaderBoard, and are cleared when a full leaderboard response for that statistic
    /// arrives.
    /// </summary>
    public bool isNeedDownLoadGlobaKillLeaderboard = true;

    //最值
    private string _globardHeadShotLeaderBoardName = "GlobalHeadShotLeaderboard_MaxNum";
    /// <summary>
    /// Current statistic names; UpdatePlayerStatistics writes to them and both the full and the
    /// around-player queries read them.
    /// </summary>
    private string _globardKillLeaderBoardName = "GlobalKillLeaderboard_MaxNum";

    //老排行榜
    private string _fristGlobardHeadShotLeaderBoardName = "GlobalHeadShotLeaderboard";
    /// <summary>
    /// Older statistics, read only while ArchiveData reports the leaderboard flag as 0; their
    /// values are summed with the second pair and written into the current statistics.
    /// </summary>
    private string _fristGlobardKillLeaderBoardName = "GlobalKillLeaderboard";

    /// <summary>
    /// Second pair of older statistics; each value is added to the matching first-pair value in
    /// UpdateOldPlayerLeaderboardNum.
    /// </summary>
    private string _secondGlobardHeadShotLeaderBoardName = "GlobalHeadShotLeaderboard2";
    private string _secondGlobardKillLeaderBoardName = "GlobalKillLeaderboard2";

    //当前世界排行榜
    private Dictionary<string, PlayFabPlayerInfo> _globalHeadShotLeaderBoardInfos = new Dictionary<string, PlayFabPlayerInfo>();

    /// <summary>
    /// Both dictionaries are keyed by PlayFab ID, keep the first entry seen for an ID, and are
    /// emptied only by ClearLeaderBoardInfo.
    /// </summary>
    private Dictionary<string, PlayFabPlayerInfo> _globalKillLeaderBoardInfos = new Dictionary<string, PlayFabPlayerInfo>();

    //本地玩家的显示名字 
    private string selfDisPlayName = string.Empty;

    /// <summary>
    /// Reloaded from ArchiveData on every GetHeadIconIndex call, so the -1 start value is never
    /// returned.
    /// </summary>
    private int _headIconIndex = -1;

    /// <summary>
    /// -1 means that board has not answered yet and 0 means it answered with no entry; the merge in
    /// UpdateOldPlayerLeaderboardNum waits until all four counters have left -1.
    /// </summary>
    private int firstLeaderboardHeadshotNum = -1;
    private int firstLeaderboardKillNum = -1;

    private int secondLeaderboardHeadshotNum = -1;
    private int secondLeaderboardKillNum = -1;

    #region 

    public string purchaseOrderId = "orderId";

    public List<AdHighlyRecommentedMessage> adHighRecommentedMessageList = new List<AdHighlyRecommentedMessage>();

    //广播消息显示的时间
    public int showInterval = 1;
    #endregion

    #region 属性
    /// <summary>
    /// The setter is private, so only the login callback inside this class can change the state.
    /// </summary>
    public bool IsLoginedPlayFab
    {
        get
        {
            return _isLoginedPlayFab;
        }

        private set
        {
            _isLoginedPlayFab = value;
        }
    }
    #endregion

    #region 登录初始化
    /// <summary>
    /// Runs before any Start, so instance is set before the login request goes out.
    /// </summary>
    void Awake()
    {
        Debug.Log("PlayFabManager");
        instance = this;
    }

    /// <summary>
    /// Login starts automatically once the component starts; every other download in the class is
    /// triggered from its success callback or later.
    /// </summary>
    void Start()
    {
        LoginPlayFab_Local();
    }

    #endregion


    #region 登录

    /// <summary>
    /// Shared error sink for the requests in this class; it only logs, with no retry and no change
    /// to any flag or field.
    /// </summary>
    private void PlayFabFailedCalllBack(PlayFabError error)
    {
        Debug.LogError("PlayFab Error CallBack " + error.Error + " request Error Des: " + error.GenerateErrorReport());
    }

    //登录
    void LoginPlayFab_Local()
    {
        // The device identifier serves as the custom ID, so the same device always reaches the
        // same account, and CreateAccount makes the first login on a new device create one.
        var request = new LoginWithCustomIDRequest
        {
            CustomId = SystemInfo.deviceUniqueIdentifier,
            CreateAccount = true
        };
        PlayFabClientAPI.LoginWithCustomID(request, PlayFabLoginResult, (error) =>
        {
            PlayFabFailedCalllBack(error);
        }, null);
    }

    /// <summary>
    /// Clears the credentials the SDK holds; _loginResult and IsLoginedPlayFab keep their values.
    /// </summary>
    public void ClearPlayFabData()
    {
        PlayFabClientAPI.ForgetAllCredentials();
    }

    //获取玩家信息
    void PlayFabLoginResult(LoginResult result)
    {
        // Stored before anything else because every request issued below reads
        // _loginResult.PlayFabId.
        _loginResult = result;

        Debug.Log("LoginResult  Success   " + result.SessionTicket);

        Debug.Log("LoginResult  Success   " + result.PlayFabId);
        IsLoginedPlayFab = true;
        // Fires before the follow-up requests are sent, so handlers cannot rely on rank, profile
        // or title data yet.
        EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_OnPlayFabLoginSuccess");

        //开始下载自己的排行
        GetLeaderboardForUserCharacters(_globardHeadShotLeaderBoardName);
        GetLeaderboardForUserCharacters(_globardKillLeaderBoardName);
        // Legacy migration: with the flag at 0 the four older boards are queried, and
        // UpdateOldPlayerLeaderboardNum sets the flag to 1 after merging, so later logins skip
        // these requests.
        if (ArchiveData.GetInstance().GetIsNeedDownLoadLeaderboard() == 0)
        {
            GetLeaderboardForUserCharacters(_fristGlobardHeadShotLeaderBoardName);
            GetLeaderboardForUserCharacters(_fristGlobardKillLeaderBoardName);

            GetLeaderboardForUserCharacters(_secondGlobardHeadShotLeaderBoardName);
            GetLeaderboardForUserCharacters(_secondGlobardKillLeaderBoardName);
        }


        //获取自己的属性信息
        GetPlayerProfileInfo(_loginResult.PlayFabId);

        //获取PublisherData
        GetSelfPlubishData();

        //获取Title全局数据
        LoadTitleData();

    }

    private void LoadTitleData()
    {
        // Six keys are requested; the result handler only sees keys the title actually defines, so
        // a missing key is simply not handled.
        PlayFabClientAPI.GetTitleData(
                        new GetTitleDataRequest()
                        {
                            Keys = new List<string>
                            {
                                "UnityAdsPercentage_Interstitial",
                                "UnityAdsPercentage_RewardVideo",
                                 "UnityAdsFirstCountryCode",
                                "CommonPromotionMessages",
                                "HighlyPromotionMessages",
                                "FacebookNativeAds"
                            }
                        },
                        GetTitleDataResult,
                        error =>
                        {
                            Debug.LogError("Got error getting Regular Title Data:");
                            PlayFabFailedCalllBack(error);
                        }
        );
    }

    private void GetTitleDataResult(GetTitleDataResult result)
    {
        // Each key is matched with independent ifs; an exception in one branch stops the loop for
        // the keys after it.
        foreach (var i in result.Data)
        {
            Debug.Log(i.Key + "  " + i.Value);

            // Parsed with the invariant culture so a value such as "0.5" reads the same on devices
            // whose locale uses a decimal comma; a non-numeric value throws FormatException.
            if (i.Key == "UnityAdsPercentage_Interstitial")
            {
                float.Parse(i.Value, CultureInfo.InvariantCulture);
            }

            if (i.Key == "UnityAdsPercentage_RewardVideo")
            {
                float.Parse(i.Value, CultureInfo.InvariantCulture);
            }

            if (i.Key == "UnityAdsFirstCountryCode")
            {
                // Country codes are stored dot-separated; "US.CN.JP" adds three entries, and an
                // empty value adds a single empty string.
                string[] strs = i.Value.Split('.');
                foreach (var str in strs)
                {
                    Debug.Log("UnityAdsFirst countryCode" + str);
                    unityAdsFirstList.Add(str);
                }
            }

            // The raw JSON string is passed on; parsing and its exceptions happen in
            // DealCommonPromotionMessages.
            if (i.Key == "CommonPromotionMessages")
            {
                DealCommonPromotionMessages(i.Value);
            }

            if (i.Key == "HighlyPromotionMessages")
            {
                DealHighlyPromotionMessages(i.Value);
            }

            if (i.Key == "FacebookNativeAds")
            {
            }
        }
    }


    #endregion

    #region 获取信息
    public void GetPlayerProfileInfo(string playFabId, System.Action<bool, GetPlayerProfileResult> callBack = null)
    {
        // Only display name and locations are requested, which is why the result handler reads
        // just those profile fields.
        var request = new GetPlayerProfileRequest()
        {
            PlayFabId = playFabId,
            ProfileConstraints = new PlayerProfileViewConstraints()
            {
                ShowDisplayName = true,
                ShowLocations = true,
            }
        };
        // On success the optional caller callback runs first, then the internal handler; on
        // failure the caller gets (false, null) before the error is logged.
        PlayFabClientAPI.GetPlayerProfile(request,
            (result) =>
            {
                if (callBack != null)
                {
                    callBack(true, result);
                }
                GetPlayerProfileResult(result);
            },
            (error) =>
            {
                if (callBack != null)
                {
                    callBack(false, null);
                }
                PlayFabFailedCalllBack(error);
            });
    }

    private void GetPlayerProfileResult(GetPlayerProfileResult result)
    {
        Debug.Log("The player's profile Created date is: " + result.PlayerProfile.Created + " ");

        Debug.Log("The player's profile Locations Count is: " + result.PlayerProfile.Locations.Count + " ");
        // Only the first location is used for the country code.
        if (result.PlayerProfile.Locations.Count > 0)
        {
            Debug.Log("The player's profile CountryCode is: " + result.PlayerProfile.Locations[0].CountryCode + " ");
        }

        // Profiles fetched for other players only get logged; country and name are stored only
        // when the profile belongs to the logged-in player.
        if (result.PlayerProfile.PlayerId == _loginResult.PlayFabId)
        {
            if (result.PlayerProfile.Locations.Count > 0)
            {
                // A null country code leaves the stored code and listeners untouched.
                if (result.PlayerProfile.Locations[0].CountryCode != null)
                {
                    string _country = result.PlayerProfile.Locations[0].CountryCode.ToString();
                    ArchiveData.GetInstance().SetSelfCountryCode(_country);
                    EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_OnSelfInfoChanged");

                }
            }


            // A server name is kept only if it is non-null, longer than three characters and not
            // the raw PlayerId; "Bob" fails this test and "Bobby" passes.
            if (result.PlayerProfile.DisplayName != null && result.PlayerProfile.DisplayName.Length > 3 && result.PlayerProfile.DisplayName != result.PlayerProfile.PlayerId)
            {
                selfDisPlayName = result.PlayerProfile.DisplayName;
                SetSelfName(selfDisPlayName);

            }
            else
            {

                // Range(int, int) excludes the upper bound, giving names such as "Player1000"
                // through "Player9999"; isMust forces the upload even if it matches the cached
                // name.
                string disName = "Player" + UnityEngine.Random.Range(1000, 10000);
                UpdateDisplayName(disName, true);

                // Pushes the stored head index, or a freshly chosen random one, to publisher data
                // so other players can see it.
                GetHeadIconIndex(true);

            }
        }
    }



    /// <summary>
    /// playfab 查询玩家公共数据
    /// </summary>
    /// <param name="playFabId"></param>
    public void ClientGetUserPublisherData(string playFabId, System.Action<bool, GetUserDataResult> callBack)
    {
        // Reads publisher data of any player by ID; callBack is invoked without a null check, and
        // on failure it gets (false, null) before the error is logged.
        PlayFab.PlayFabClientAPI.GetUserPublisherData(
          new PlayFab.ClientModels.GetUserDataRequest()
          {
              PlayFabId = playFabId
          },
          (ret) =>
          {
              callBack(true, ret);
          },
          (error) =>
          {
              Debug.Log("Got error getting Regular Publisher Data:");

              callBack(false, null);
              PlayFabFailedCalllBack(error);
          });
    }

    /// <summary>
    /// 客户端更新Publisher_Data
    /// key value 数据要更新的数据
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public void UpdateUserPublisherData_Client(string key, string value)
    {
        // Before login the change is dropped with no queue or retry, so callers such as
        // ChangeHeadIconIndex still save locally while the server copy stays stale.
        if (IsLoginedPlayFab == false)
        {
            return;
        }
        //数据存储
        var request = new UpdateUserDataRequest
        {
            Data = new Dictionary<string, string>
            {
                {key,value}
            },
            Permission = UserDataPermission.Public
        };

        // Public permission lets other clients read the key, which GetLeaderBoardItemHeadIndex
        // relies on to fetch each ranked player's HeadSpriteIndex.
        PlayFabClientAPI.UpdateUserPublisherData(request,
            UpdateUserPublisherDataResult,
            (error) =>
            {
                Debug.Log("Error setting Regular User Publisher Data");
                PlayFabFailedCalllBack(error);
            });

    }

    /// <summary>
    /// The synced version is read from ArchiveData when the response arrives, not when the request
    /// was sent, so a local save made in between is counted as uploaded.
    /// </summary>
    private void UpdateUserPublisherDataResult(UpdateUserDataResult result)
    {
        PlayFabManager.instance.playfabDataSavedVersion = ArchiveData.GetInstance().GetLocalSavedVersion();
        Debug.Log("Complete setting Regular User Publisher Data");
    }


    #endregion

    #region 排行榜

    /// <summary>
    /// 获取排行榜headInfo列表
    /// </summary>
    /// <returns></returns>
    public List<PlayFabPlayerInfo> GetHeadShotLeadboardInfoList()
    {
        // Returns a copy, so callers can sort or change it freely; it is not sorted by rank here,
        // so callers needing order must sort on _rank.
        return new List<PlayFabPlayerInfo>(_globalHeadShotLeaderBoardInfos.Values);
    }

    public List<PlayFabPlayerInfo> GetSelfCountryLeaderBoardInfoList()
    {
        // Returns the kill leaderboard entries.
        return new List<PlayFabPlayerInfo>(_globalKillLeaderBoardInfos.Values);
    }
  
    /// <summary>
    /// Null until the around-player query or a top-list download has produced the player's row.
    /// </summary>
    public PlayFabPlayerInfo GetSelfHeadShotRankInfo()
    {
        return _selfHeadShotRankInfo;
    }

    /// <summary>
    /// Null under the same conditions as the headshot rank info.
    /// </summary>
    public PlayFabPlayerInfo GetSelfKillRankInfo()
    {
        return _selfKillRankInfo;
    }

    public string GetSelfPlayFabId()
    {
        // Returns the literal string "null", not a null reference, when no login result or ID is
        // available.
        if (_loginResult == null || _loginResult.PlayFabId == null || _loginResult.PlayFabId == string.Empty)
        {
            return "null";
        }
        else
        {
            return _loginResult.PlayFabId;
        }
    }

    /// <summary>
    /// Any other LeaderBoardType value leaves both dictionaries unchanged.
    /// </summary>
    public void ClearLeaderBoardInfo(LeaderBoardType lbt)
    {
        if (lbt == LeaderBoardType.HeadShot)
        {
            _globalHeadShotLeaderBoardInfos.Clear();
        }
        else if (lbt == LeaderBoardType.Kill)
        {
            _globalKillLeaderBoardInfos.Clear();
        }
    }

    //下载世界排行榜
    public void DownloadGlobalLeaderBoard()
    {
        // The response only adds IDs not yet in the dictionary, so existing entries keep their old
        // ranks unless ClearLeaderBoardInfo runs before this download.
        isDownLoadingGlobalHeadShotLeaderBoard = true;
        GetLeaderboard(_globardHeadShotLeaderBoardName);

    }

    /// <summary>
    /// Same flow as the headshot download, on the kill statistic.
    /// </summary>
    public void DownloadSelfCountryLeaderBoard()
    {
        isDownLoadingGlobalKillLeaderBoard = true;
        GetLeaderboard(_globardKillLeaderBoardName);
    }

    /// <summary>
    /// 有排行榜信息更新 需要更新
    /// </summary>
    void UpdateHeadShotLeaderBoard()
    {
        // Only marks the board as stale; no download starts here.
        isNeedDownLoadGlobaHeadShotLeaderboard = true;
    }

    void UpdatKillLeaderBoard()
    {
        isNeedDownLoadGlobaKillLeaderboard = true;
    }

    /// <summary>
    /// Adds num to the stored total, saves it locally and sends the new total as the statistic
    /// value; with 40 stored and num 3, 43 is saved and sent. With the default num of 0 the current
    /// total is re-sent.
    /// </summary>
    public void UpdateCurrentGameLeaderboard(int num = 0, bool isHeadShoot = false)
    {

        if (isHeadShoot)
        {
            num += ArchiveData.GetInstance().GetHeadshotNum();
            ArchiveData.GetInstance().SetHeadshotNum(num);
            UpdatePlayerStatistics(num, _globardHeadShotLeaderBoardName);
        }
        else
        {
            num += ArchiveData.GetInstance().GetKillNum();
            ArchiveData.GetInstance().SetKillNum(num);
            UpdatePlayerStatistics(num, _globardKillLeaderBoardName);
        }


    }

    #endregion

    #region 游戏玩家信息/属性

    /// <summary>
    /// 自己玩法数据下载
    /// </summary>
    private void GetSelfPlubishData()
    {
        // Failure is only logged by ClientGetUserPublisherData; isFirstDownDownData stays false
        // and no saved data is applied.
        ClientGetUserPublisherData(_loginResult.PlayFabId, (isSuccess, dataResult) =>
        {
            if (isSuccess)
            {
                Debug.Log("ClientGetUserPublisherData   success");
                isFirstDownDownData = true;
                GamePlayData.DealPlayFabSavedData(dataResult);
            }
        });
    }



    //玩家排行榜头像获取
    private void GetLeaderBoardItemHeadIndex(string playFabId, PlayFabPlayerInfo pfi)
    {

        // Issued once per leaderboard row, so a full download of 100 rows causes up to 100
        // publisher data requests.
        ClientGetUserPublisherData(playFabId, (isSuccess, dataResult) =>
        {
            if (isSuccess)
            {

                if (dataResult.Data.ContainsKey("HeadSpriteIndex"))
                {


                    int indexNum = -1;
                    // A missing key or non-integer value leaves displayHeadIndex as it was and
                    // fires no event.
                    if (int.TryParse(dataResult.Data["HeadSpriteIndex"].Value, out indexNum))
                    {
                        pfi.displayHeadIndex = indexNum;
                        EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent<string, int>("On_OnPlayFabHeadDownloadSuccess", playFabId, indexNum);
                    }
                }
                else
                {
                    Debug.Log("Null");
                }

            }

        });

    }




    public string GetSelfDisPlayName()
    {
        // Falls back to the archived name only while the cached name is empty, and caches that
        // result for later calls.
        selfDisPlayName = selfDisPlayName == string.Empty ? ArchiveData.GetInstance().GetSelfName() : selfDisPlayName;
        return selfDisPlayName;
    }

    private void SetSelfName(string name)
    {
        // Updates the memory cache, ArchiveData and listeners only; the server name is changed by
        // UpdateDisplayName.
        selfDisPlayName = name;
        ArchiveData.GetInstance().SetSelfName(name);
        EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_OnSelfInfoChanged");
    }

    /// <summary>
    /// An archived index below 1 counts as unset; a random one from 1 to the sprite count inclusive
    /// is chosen and uploaded, so with 8 sprites the result is 1 to 8.
    /// </summary>
    public int GetHeadIconIndex(bool isUpdateNum = false)
    {
        _headIconIndex = ArchiveData.GetInstance().GetSelfHeadSpriteIndex();
        if (_headIconIndex < 1)
        {
            _headIconIndex = UnityEngine.Random.Range(1, ResourceManager.GetInstance().GetHeadSprites().Count + 1);
            isUpdateNum = true;
        }

        if (isUpdateNum)
        {
            ChangeHeadIconIndex(_headIconIndex);
        }


        return _headIconIndex;
    }

    public void ChangeHeadIconIndex(int index)
    {
        // Before login the upload is skipped inside UpdateUserPublisherData_Client, but the local
        // save and the event below still happen.
        UpdateUserPublisherData_Client("HeadSpriteIndex", index.ToString());
        ArchiveData.GetInstance().SetSelfHeadSpriteIndex(index);
        EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_OnSelfInfoChanged");
    }

    public void GetLeaderboardForUserCharacters(string statisticName)
    {
        // Asking for one result around the player returns just the player's own row; Position is
        // zero-based, so Position 0 becomes rank 1, and StatValue becomes _maxRankItemCount.
        PlayFabClientAPI.GetLeaderboardAroundPlayer(new GetLeaderboardAroundPlayerRequest
        {
            MaxResultsCount = 1,
            PlayFabId = _loginResult.PlayFabId,

            StatisticName = statisticName
        }, result =>
        {

            if (result.Leaderboard.Count > 0)
            {
                PlayFabPlayerInfo _hpi = new PlayFabPlayerInfo();


                // Falls back to the PlayFab ID when the cached or archived name is shorter than
                // three characters.
                _hpi.displayName = GetSelfDisPlayName().Length >= 3 ? GetSelfDisPlayName() : _loginResult.PlayFabId;
                _hpi._rank = result.Leaderboard[0].Position + 1;
                _hpi.playFabId = _loginResult.PlayFabId;
                _hpi._maxRankItemCount = result.Leaderboard[0].StatValue;

                // Only the current statistics fill the self rank infos; the older ones only set
                // the migration counters below.
                if (statisticName == _globardHeadShotLeaderBoardName)
                {
                    _selfHeadShotRankInfo = _hpi;
                }
                else if (statisticName == _globardKillLeaderBoardName)
                {
                    _selfKillRankInfo = _hpi;
                }

                // Each older statistic sets its own counter and retries the merge, which acts only
                // once all four have answered.
                if (statisticName == _fristGlobardHeadShotLeaderBoardName)
                {
                    firstLeaderboardHeadshotNum = result.Leaderboard[0].StatValue;
                    UpdateOldPlayerLeaderboardNum();
                }

                if (statisticName == _fristGlobardKillLeaderBoardName)
                {
                    firstLeaderboardKillNum = result.Leaderboard[0].StatValue;
                    UpdateOldPlayerLeaderboardNum();
                }

                if (statisticName == _secondGlobardHeadShotLeaderBoardName)
                {
                    secondLeaderboardHeadshotNum = result.Leaderboard[0].StatValue;
                    UpdateOldPlayerLeaderboardNum();
                }

                if (statisticName == _secondGlobardKillLeaderBoardName)
                {
                    secondLeaderboardKillNum = result.Leaderboard[0].StatValue;
                    UpdateOldPlayerLeaderboardNum();

                }


                EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_OnSelfInfoChanged");

            }
            else
            {
                // An empty result means the player has no value on that older board, so 0 is
                // recorded to let the merge complete instead of waiting on -1.
                if (statisticName == _fristGlobardHeadShotLeaderBoardName)
                {
                    firstLeaderboardHeadshotNum = 0;
                    UpdateOldPlayerLeaderboardNum();
                }

                if (statisticName == _fristGlobardKillLeaderBoardName)
                {
                    firstLeaderboardKillNum = 0;
                    UpdateOldPlayerLeaderboardNum();
                }

                if (statisticName == _secondGlobardHeadShotLeaderBoardName)
                {
                    secondLeaderboardHeadshotNum = 0;
                    UpdateOldPlayerLeaderboardNum();
                }

                if (statisticName == _secondGlobardKillLeaderBoardName)
                {
                    secondLeaderboardKillNum = 0;
                    UpdateOldPlayerLeaderboardNum();

                }
            }

        }, error =>
        {
            Debug.LogError(error.GenerateErrorReport());
            PlayFabFailedCalllBack(error);
        }, null);
    }

    //老排行榜 更新
    void UpdateOldPlayerLeaderboardNum()
    {
        // Acts only once all four counters have left -1; with first headshot 10 and second 5, 15
        // is uploaded to the current headshot statistic and saved locally, replacing any local
        // total.
        if (firstLeaderboardKillNum != -1 && firstLeaderboardHeadshotNum != -1 && secondLeaderboardKillNum != -1 && secondLeaderboardHeadshotNum != -1)
        {
            UpdatePlayerStatistics(firstLeaderboardHeadshotNum + secondLeaderboardHeadshotNum, _globardHeadShotLeaderBoardName);
            UpdatePlayerStatistics(firstLeaderboardKillNum + secondLeaderboardKillNum, _globardKillLeaderBoardName);

            // Setting the flag to 1 stops the login callback from querying the older boards on
            // later logins.
            ArchiveData.GetInstance().SetIsNeedDownLoadLeaderboard(1);
            ArchiveData.GetInstance().SetHeadshotNum(firstLeaderboardHeadshotNum + secondLeaderboardHeadshotNum);
            ArchiveData.GetInstance().SetKillNum(firstLeaderboardKillNum + secondLeaderboardKillNum);
            EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_OnSelfInfoChanged");

            GamePlayData.SaveCloudData();
        }
    }

    void GetLeaderboard(string statisticName)
    {
        // Requests the top maxDownloadNum rows with locations, avatar URL and display name, which
        // GetPlayerLeaderBoardResult reads for each row.
        var request = new GetLeaderboardRequest
        {
            MaxResultsCount = maxDownloadNum,
            ProfileConstraints = new PlayerProfileViewConstraints()
            {
                ShowLocations = true,
                ShowAvatarUrl = true,
                ShowDisplayName = true
            },
            StatisticName = statisticName
        };
        Debug.Log(statisticName);
        // statisticName is captured in the closure because the result itself does not say which
        // board it came from.
        PlayFabClientAPI.GetLeaderboard(request, result =>
        {
            Debug.Log(statisticName);
            GetPlayerLeaderBoardResult(result, statisticName);
        }, PlayFabFailedCalllBack);
    }

    void GetPlayerLeaderBoardResult(GetLeaderboardResult result, string statistciName)
    {
        // Flags are cleared before the rows are processed, so they drop even if a row later
        // throws.
        if (statistciName == _globardHeadShotLeaderBoardName)
        {
            isDownLoadingGlobalHeadShotLeaderBoard = false;
            isNeedDownLoadGlobaHeadShotLeaderboard = false;

        }
        else if (statistciName == _globardKillLeaderBoardName)
        {
            isDownLoadingGlobalKillLeaderBoard = false;
            isNeedDownLoadGlobaKillLeaderboard = false;
        }

        Debug.Log(" statistciName   " + statistciName + " Leaderboard Count " + result.Leaderboard.Count);

        foreach (var item in result.Leaderboard)
        {

            Debug.Log(
               "  AvatarUrl " + item.Profile.AvatarUrl +
               "  DisplayName  " + item.DisplayName +
               "  PlayFabId    " + item.PlayFabId +
               "  Position     " + item.Position +
               "  StatValue    " + item.StatValue +
               "  Locations    " + item.Profile.Locations.Count

               );


            PlayFabPlayerInfo _hpi = new PlayFabPlayerInfo();
            _hpi.playFabId = item.PlayFabId;

            // A null or empty display name shows the PlayFab ID instead.
            _hpi.displayName = (item.DisplayName != null && item.DisplayName != string.Empty) ? item.DisplayName : item.PlayFabId;
            // Rows without a location get the country code "UnKnown".
            _hpi.countryCode = item.Profile.Locations.Count <= 0 ? "UnKnown" : item.Profile.Locations[0].CountryCode.ToString();
            _hpi._rank = item.Position + 1;
            _hpi._maxRankItemCount = item.StatValue;

            if (statistciName == _globardHeadShotLeaderBoardName)
            {
                // Rows ranked above 100 and IDs already in the dictionary are skipped, so the
                // first entry seen for an ID wins.
                if (!_globalHeadShotLeaderBoardInfos.ContainsKey(_hpi.playFabId) && _hpi._rank < 101)
                {
                    _globalHeadShotLeaderBoardInfos.Add(_hpi.playFabId, _hpi);
                }


                // The player's own row in the top list replaces the around-player result.
                if (_hpi.playFabId == _loginResult.PlayFabId)
                {
                    _selfHeadShotRankInfo = _hpi;
                }
            }
            else if (statistciName == _globardKillLeaderBoardName)
            {
                if (!_globalKillLeaderBoardInfos.ContainsKey(_hpi.playFabId)  && _hpi._rank < 101)
                {
                    _globalKillLeaderBoardInfos.Add(_hpi.playFabId, _hpi);
                }
                if (_hpi.playFabId == _loginResult.PlayFabId)
                {
                    _selfKillRankInfo = _hpi;
                }

            }

            // Only avatar URLs longer than five characters start a download.
            if (item.Profile.AvatarUrl != null && item.Profile.AvatarUrl.Length > 5)
            {
                StartCoroutine(LoadImgFromInternet(item.PlayFabId, item.Profile.AvatarUrl));
            }

            // The head index is fetched for every row, including rows that were not added to the
            // dictionary.
            GetLeaderBoardItemHeadIndex(item.PlayFabId, _hpi);

        }

        // Fires once all rows are processed, before the avatar and head index requests return;
        // those send their own events later.
        EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_OnPlayFabLeaderBoardChanged");

    }

    IEnumerator LoadImgFromInternet(string playFabId, string avatUrl)
    {

        // A failed download is neither logged nor retried; the WWW object is disposed either way.
        var www = new WWW(avatUrl);
        yield return www;

        if (www.error == null || www.error == string.Empty)
        {

            PlayFabPlayerInfo _hpi = null;
            // Both maps are checked, so a player on both boards gets the downloaded sprite on each
            // entry.
            if (_globalHeadShotLeaderBoardInfos.ContainsKey(playFabId))
            {
                _hpi = _globalHeadShotLeaderBoardInfos[playFabId];
                _hpi.playerHeadSprite = GameUtility.TextureToSprite(www.texture);
            }
            if (_globalKillLeaderBoardInfos.ContainsKey(playFabId))
            {
                _hpi = _globalKillLeaderBoardInfos[playFabId];
                _hpi.playerHeadSprite = GameUtility.TextureToSprite(www.texture);
            }


            // The event fires only if the ID is in at least one dictionary; when it is in both,
            // the kill board entry is the one sent.
            if (_hpi != null)
            {
                EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent<PlayFabPlayerInfo>("On_OnLeaderboardPlayerInfoChanged", _hpi);
            }


            if (playFabId == _loginResult.PlayFabId)
            {

            }


        }
        www.Dispose();

    }


    /// <summary>
    /// 修改全局排行榜
    /// </summary>
    /// <param name="updateValue"></param>
    private void UpdatePlayerStatistics(int updateValue, string targetLeaderboardName)
    {
        // Before login the value is logged and dropped, with no queue or retry.
        if (!IsLoginedPlayFab)
        {
            Debug.LogError(" Not LoginedPlayFab ");
            return;
        }
        List<StatisticUpdate> sendStatistics = new List<StatisticUpdate>();

        StatisticUpdate stuff = new StatisticUpdate()
        {
            StatisticName = targetLeaderboardName,
            Value = updateValue
        };

        sendStatistics.Add(stuff);

        Debug.Log("UpdatePlayerStatistics    " + targetLeaderboardName);


        if (sendStatistics.Count > 0)
        {
            // Each call sends a single statistic, so a headshot and a kill update are two separate
            // requests.
            var request = new UpdatePlayerStatisticsRequest();
            request.Statistics = sendStatistics;
            PlayFabClientAPI.UpdatePlayerStatistics(request, result =>
            {
                Debug.Log("Complete");
            }, error =>
            {

                Debug.LogError(error.GenerateErrorReport());
                PlayFabFailedCalllBack(error);

            }, null);
        }


    }

    #endregion

    #region 游戏内数据统计
    public void TriggerCustomEvent(string analystics)
    {
        // Public entry point; the platform and login checks are in TriggerPlayfabCustomEvent.
        TriggerPlayfabCustomEvent(analystics);
    }

    void TriggerPlayfabCustomEvent(string analytics)
    {
        // Events are skipped in the Windows editor and before login, with no queue, so nothing
        // from those periods is ever sent.
        if (Application.platform == RuntimePlatform.WindowsEditor || !IsLoginedPlayFab)
        {
            return;
        }
        Debug.Log("WritePlayerEvent " + analytics);
        var request = new WriteTitleEventRequest();
        request.EventName = analytics;
        PlayFabClientAPI.WriteTitleEvent(request, (resut) =>
        {
            Debug.Log(resut.EventId);
        }, (error) =>
        {
            Debug.LogError("Got error Write Player Event  Title Data:");
            PlayFabFailedCalllBack(error);
        }, null);
    }

    #endregion

    #region 修改名字 
    public void UpdateDisplayName(string name, bool isMust = false)
    {
        // The check uses the name as passed, before it is trimmed or padded, and isMust sends it
        // even when it matches the cached name.
        if (selfDisPlayName != name || isMust)
        {
            // An empty name becomes "Guest", "Al" is padded with three spaces to "Al   ", names of
            // 3 to 24 characters are unchanged, and longer ones are cut to their first 24.
            name = name.Length >= 1 ? name.Length >= 3 ? name.Length <= 24 ? name : name.Substring(0, 24) : name + "   " : "Guest";

            // The name is applied locally before the server answers, so the UI updates at once; a
            // failed request leaves that local name in place.
            SetSelfName(name);
            Debug.LogError(name);

            var request = new UpdateUserTitleDisplayNameRequest()
            {
                DisplayName = name
            };
            PlayFabClientAPI.UpdateUserTitleDisplayName(request, (resultCallback) =>
            {
                Debug.Log("Update DisPlayName Success   " + resultCallback.DisplayName);

                // The name the server returns replaces the local one.
                selfDisPlayName = resultCallback.DisplayName;
                SetSelfName(selfDisPlayName);
            }, PlayFabFailedCalllBack);
        }
    }
    #endregion


    #region ==================________广播内容_______===========================

    IEnumerator DelayTimeCallBack(float time, System.Action callBack)
    {
        // WaitForSeconds uses scaled time, so with Time.timeScale at 0 the callback waits until
        // time resumes.
        yield return new WaitForSeconds(time);
        callBack();
    }


    /// <summary>
    /// 广播内容 暂时不用
    /// </summary>
    /// <param name="message"></param>
    void InitAdHighlyRecommented(string message)
    {
        //设置数据map
        JsonObject dataBase = PlayFabSimpleJson.DeserializeObject<JsonObject>(message);
        // Expects ShowInterval, IsStartRecommented and AdContent at the top level; int.Parse
        // throws on a non-integer value and stops the rest of the parse.
        int _itemInterval = int.Parse(dataBase["ShowInterval"].ToString()); //广播消息持续的时间
        showInterval = _itemInterval;
        int isStartRecommented = int.Parse(dataBase["IsStartRecommented"].ToString()); //首次进行是否开启广播，
        Debug.Log("Load Data   " + isStartRecommented);
        LoadingOnces.Instance.isFirstAppShowHighRecommented = isStartRecommented > 0;
        isHighlyRecommentedDataAlreadyDownload = true;
        JsonArray adContentJsonArray = (JsonArray)dataBase["AdContent"]; //数组对象

        foreach (var adContent in adContentJsonArray)
        {
            JsonObject dataBase_AdContent =
                PlayFabSimpleJson.DeserializeObject<JsonObject>(adContent.ToString()); //数组对象的element
            string itemRecommentedPackageName = dataBase_AdContent["RecommentedPackageName"].ToString();
            string itemImageUrl = dataBase_AdContent["ImageUrl"].ToString();

            AdHighlyRecommentedMessage adh = new AdHighlyRecommentedMessage();
            adh.imageUrl = itemImageUrl;
            adh.recommentedPackageName = itemRecommentedPackageName;
            // The old version is read before the line further down stores the new one, which lets
            // LoadImageImageFromInternet compare the two; reversing the order would always make
            // them equal.
            adh.oldItemVersion = PlayerPrefs.GetInt(itemRecommentedPackageName + ".Version", 0);
            // Entries without "http" in the URL are not listed, but their version is still stored.
            if (adh.imageUrl.Contains("http"))
            {
                adHighRecommentedMessageList.Add(adh);
            }

            int adItemVersion = int.Parse(dataBase_AdContent["AdItemVerison"].ToString());
            PlayerPrefs.SetInt(itemRecommentedPackageName + ".Version", adItemVersion);
        }
        if (adHighRecommentedMessageList.Count > 0)
        {
            // Only the first listed message gets its image downloaded.
            StartCoroutine(LoadImageImageFromInternet(adHighRecommentedMessageList[0]));
        }
        EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_HighlyRecommentedData_DownLoad");
    }

    IEnumerator LoadImageImageFromInternet(AdHighlyRecommentedMessage adh)
    {
        bool isLoadFromLocalData = false;
        bool isVersionChanged = false;
        string recommentedName = adh.recommentedPackageName;
        int oldVersion = adh.oldItemVersion;
        string url = adh.imageUrl;
        int downLoadVersion = PlayerPrefs.GetInt(recommentedName + ".Version", 0);
        // A stored version of 2 followed by a downloaded version of 3 counts as changed and forces
        // a network fetch even when a cached file exists.
        isVersionChanged = oldVersion < downLoadVersion;


        // The text after the last dot in the URL names both the cache subfolder and the file
        // extension; "banner.png" is cached as HighlyRecommend/png/<package>.png.
        string _suffix = url.Split('.')[url.Split('.').Length - 1];
        string _name = "{0}." + _suffix;
        string cachPath = Application.persistentDataPath + "/Cache/HighlyRecommend";

        if (isVersionChanged == false)
        {
            if (File.Exists(Path.Combine(Path.Combine(cachPath, _suffix), string.Format(_name, recommentedName))))
            {
                Debug.Log("Local Has Imgae, Not Load From Server");
                string filePath = "file:///" + Path.Combine(Path.Combine(cachPath, _suffix), string.Format(_name, recommentedName));
                Debug.Log(filePath);
                url = filePath;
                isLoadFromLocalData = true;
            }
        }

        var www = new WWW(url);
        yield return www;
        if (www.error == null || www.error == string.Empty)
        {
            isAdHighlyRecommentedImgDownLoadSuccess = true;
            // The sprite always goes to list element 0, matching the single call above that passes
            // that element.
            if (adHighRecommentedMessageList.Count > 0)
                adHighRecommentedMessageList[0].imageSprite = GameUtility.TextureToSprite(www.texture);

            // Only network fetches are written to the cache, creating the folder first if needed.
            if (!isLoadFromLocalData)
            {
                isLoadFromLocalData = true;
                if (!Directory.Exists(Path.Combine(cachPath, _suffix)))
                {
                    Directory.CreateDirectory(Path.Combine(cachPath, _suffix));
                }
                File.WriteAllBytes(Path.Combine(Path.Combine(cachPath, _suffix), string.Format(_name, recommentedName)), www.bytes);
            }
        }
        else
        {
            Debug.LogError(www.error);
        }
    }

    //从FileManagement加载Common图片
    public void DownLoadCommonPromotionImageFromFileManagement(string playfabTextureName)
    {
        // Resolves the content key to a CDN download URL and starts PromotionGameManager's
        // download coroutine on this MonoBehaviour; on failure control returns to
        // PromotionGameManager.DonwLoadCommonPromotionInfos.
        var request = new GetContentDownloadUrlRequest()
        {
            Key = playfabTextureName,
            ThruCDN = true,
            HttpMethod = "GET"
        };
        PlayFabClientAPI.GetContentDownloadUrl(request, result =>
        {
            Debug.Log(result.URL);
            StartCoroutine(PromotionGameManager.instance.DowloadImageFromUrl(result.URL,
                playfabTextureName,
                PromotionType.Common));
        }, error =>
        {
            PromotionGameManager.instance.DonwLoadCommonPromotionInfos();
            PlayFabFailedCalllBack(error);
        });
    }

    /// <summary>
    /// 从FileManagement加载Highlyld图片
    /// </summary>
    /// <param name="playfabTextureName"></param>
    public void DownLoadHighlyPromotionImageFromFileManagement(string playfabTextureName)
    {
        // Same flow as the common image download, tagged as Highly, with failure handed to
        // DonwLoadHighlyPromotionInfos.
        var request = new GetContentDownloadUrlRequest()
        {
            Key = playfabTextureName,
            ThruCDN = true,
            HttpMethod = "GET"
        };
        PlayFabClientAPI.GetContentDownloadUrl(request, result =>
        {
            Debug.Log(result.URL);
            StartCoroutine(PromotionGameManager.instance.DowloadImageFromUrl(result.URL,
                playfabTextureName,
                PromotionType.Highly));
        }, error =>
        {
            PromotionGameManager.instance.DonwLoadHighlyPromotionInfos();
            PlayFabFailedCalllBack(error);
        });
    }

    /// <summary>
    /// 从Playfab获取CommonPromotionData信息
    /// </summary>
    /// <param name="message"></param>
    private void DealCommonPromotionMessages(string message)
    {
        Debug.Log(message);
        Dictionary<string, CommonPromotionGameInfo> tmpDataTabel = new Dictionary<string, CommonPromotionGameInfo>();
        JsonObject dataBase = PlayFabSimpleJson.DeserializeObject<JsonObject>(message);
        JsonArray adContentJsonArray = (JsonArray)dataBase["AdContent"];
        // Common entries get their weight from their position in AdContent: the first gets 0, the
        // second 1, and so on.
        int showWeight = 0;
        foreach (var adContent in adContentJsonArray)
        {
            //数组对象的element
            JsonObject dataBase_AdContent = PlayFabSimpleJson.DeserializeObject<JsonObject>(adContent.ToString());
            string tmpGameName = dataBase_AdContent["GameName"].ToString();
            string tmpTextureName = dataBase_AdContent["GameTextureName"].ToString();
            string tmpPackageId = dataBase_AdContent["GamePackageId"].ToString();
            int tmpWeight = showWeight;

            CommonPromotionGameInfo tmpObj = new CommonPromotionGameInfo();
            tmpObj.textureName = tmpTextureName;
            tmpObj.commonGamePackageId = tmpPackageId;
            tmpObj.gameName = tmpGameName;
            tmpObj.showWeight = tmpWeight;
            // Duplicate package IDs keep the first entry.
            if (!tmpDataTabel.ContainsKey(tmpObj.commonGamePackageId))
            {
                tmpDataTabel.Add(tmpObj.commonGamePackageId,tmpObj);
            }
            showWeight += 1;
        }
        // PromotionGameManager receives the raw message with false for the common list and does
        // its own parsing.
        PromotionGameManager.instance.ApplyJsonData(false, message);
    }

    /// <summary>
    /// 从Playfab获取HighlyPromotionData信息
    /// </summary>
    /// <param name="message"></param>
    private void DealHighlyPromotionMessages(string message)
    {
        Dictionary<string, HighlyPromotionGameInfo> tmpDataTable = new Dictionary<string, HighlyPromotionGameInfo>();
        //设置数据map
        JsonObject dataBase = PlayFabSimpleJson.DeserializeObject<JsonObject>(message);
        // Shares the top-level format read by InitAdHighlyRecommented; showInterval and the
        // first-show flag are overwritten on every title data load.
        int _itemInterval = int.Parse(dataBase["ShowInterval"].ToString()); //广播消息持续的时间
        showInterval = _itemInterval;
        int isStartRecommented = int.Parse(dataBase["IsStartRecommented"].ToString()); //首次进行是否开启广播，
        Debug.Log("Load Data   " + isStartRecommented);
        LoadingOnces.Instance.isFirstAppShowHighRecommented = isStartRecommented > 0;
        isHighlyRecommentedDataAlreadyDownload = true;
        JsonArray adContentJsonArray = (JsonArray)dataBase["AdContent"]; //数组对象

        foreach (var adContent in adContentJsonArray)
        {
            JsonObject dataBase_AdContent = PlayFabSimpleJson.DeserializeObject<JsonObject>(adContent.ToString()); //数组对象的element
            string tmpGameName = dataBase_AdContent["GameName"].ToString();
            string tmpTextureName = dataBase_AdContent["GameTextureName"].ToString();
            string tmpPackageId = dataBase_AdContent["GamePackageId"].ToString();
            // Unlike the common list, weights come from each entry's DisplayWeight, and a
            // non-integer value throws.
            int tmpWeight = int.Parse(dataBase_AdContent["DisplayWeight"].ToString());

            HighlyPromotionGameInfo tmpObj = new HighlyPromotionGameInfo();
            tmpObj.textureName = tmpTextureName;
            tmpObj.highlyGamePackageId = tmpPackageId;
            tmpObj.gameName = tmpGameName;
            tmpObj.showWeight = tmpWeight;

            if (!tmpDataTable.ContainsKey(tmpObj.highlyGamePackageId))
            {
                tmpDataTable.Add(tmpObj.highlyGamePackageId, tmpObj);
            }



        }
        // The raw message goes to PromotionGameManager with true for the highly list, and
        // listeners are told the data has arrived only after that call returns.
        PromotionGameManager.instance.ApplyJsonData(true, message);

        EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_HighlyRecommentedData_DownLoad");
    }

    #endregion

    private delegate int DelLambda(int i1, int i2);

}

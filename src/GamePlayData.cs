using System.Collections.Generic;
using LitJson;
using PlayFab.ClientModels;

/// <summary>
/// The archive's values, saved locally by ArchiveData and in the cloud as publisher data.
/// </summary>
public class GamePlayData
{
	public string selfName = string.Empty;
	public string selfCountryCode = string.Empty;
	public int headSpriteIndex;
	public string chooseMapName = string.Empty;
	public Dictionary<string, int> mapLevels = new Dictionary<string, int>();
	public Dictionary<string, int> unlockedMaps = new Dictionary<string, int>();
	public int headshotNum;
	public int killNum;
	public int isNeedDownLoadLeaderboard;
	public int money;
	public int savedVersion;

	public static void SaveCloudData()
	{
		PlayFabManager.instance.UpdateUserPublisherData_Client(PlayFabManager.instance.csPlayerData, JsonMapper.ToJson(ArchiveData.GetInstance().Load()));
	}

	/// <summary>
	/// Restores the cloud copy only when its version is newer than the local one.
	/// </summary>
	public static void DealPlayFabSavedData(GetUserDataResult result)
	{
		UserDataRecord record;
		if (!result.Data.TryGetValue(PlayFabManager.instance.csPlayerData, out record))
		{
			return;
		}
		GamePlayData cloudData = JsonMapper.ToObject<GamePlayData>(record.Value);
		if (cloudData.savedVersion <= ArchiveData.GetInstance().GetLocalSavedVersion())
		{
			return;
		}
		ArchiveData.GetInstance().Save(cloudData);
		PlayFabManager.instance.playfabDataSavedVersion = cloudData.savedVersion;
		EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_OnSelfInfoChanged");
	}
}

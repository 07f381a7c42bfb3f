using System;
using LitJson;
using UnityEngine;

/// <summary>
/// The saved player data: one GamePlayData kept as JSON in PlayerPrefs. Every write raises its
/// saved version, which the cloud save compares.
/// </summary>
public class ArchiveData
{
	static ArchiveData instance;

	const string ArchiveKey = "ArchiveData";

	public static ArchiveData GetInstance()
	{
		return instance ?? (instance = new ArchiveData());
	}

	public GamePlayData Load()
	{
		return JsonMapper.ToObject<GamePlayData>(PlayerPrefs.GetString(ArchiveKey, "{}"));
	}

	/// <summary>
	/// Writes the data as it is, keeping its own saved version.
	/// </summary>
	public void Save(GamePlayData data)
	{
		PlayerPrefs.SetString(ArchiveKey, JsonMapper.ToJson(data));
	}

	void Change(Action<GamePlayData> change)
	{
		GamePlayData data = Load();
		change(data);
		data.savedVersion++;
		Save(data);
	}

	public int GetLocalSavedVersion() { return Load().savedVersion; }

	public string GetSelfName() { return Load().selfName; }
	public void SetSelfName(string name) { Change(d => d.selfName = name); }

	public string GetSelfCountryCode() { return Load().selfCountryCode; }
	public void SetSelfCountryCode(string code) { Change(d => d.selfCountryCode = code); }

	/// <summary>
	/// Below 1 means no avatar was chosen yet.
	/// </summary>
	public int GetSelfHeadSpriteIndex() { return Load().headSpriteIndex; }
	public void SetSelfHeadSpriteIndex(int index) { Change(d => d.headSpriteIndex = index); }

	/// <summary>
	/// Empty when no map was chosen yet.
	/// </summary>
	public string GetChooseMapName() { return Load().chooseMapName; }
	public void SetChooseMapName(string mapName) { Change(d => d.chooseMapName = mapName); }

	/// <summary>
	/// The level reached on a map, starting at 1.
	/// </summary>
	public int GetMapLevel(string mapName)
	{
		int level;
		return Load().mapLevels.TryGetValue(mapName, out level) ? level : 1;
	}
	public void SetMapLevel(string mapName, int level) { Change(d => d.mapLevels[mapName] = level); }

	public int GetIsUnLockedNum(string mapName)
	{
		int num;
		return Load().unlockedMaps.TryGetValue(mapName, out num) ? num : 0;
	}
	public void SetIsUnLockedNum(string mapName, int num) { Change(d => d.unlockedMaps[mapName] = num); }

	public int GetHeadshotNum() { return Load().headshotNum; }
	public void SetHeadshotNum(int num) { Change(d => d.headshotNum = num); }

	public int GetKillNum() { return Load().killNum; }
	public void SetKillNum(int num) { Change(d => d.killNum = num); }

	/// <summary>
	/// 0 until the old leaderboards are merged into the new ones.
	/// </summary>
	public int GetIsNeedDownLoadLeaderboard() { return Load().isNeedDownLoadLeaderboard; }
	public void SetIsNeedDownLoadLeaderboard(int num) { Change(d => d.isNeedDownLoadLeaderboard = num); }

	public int GetMoney() { return Load().money; }

	/// <summary>
	/// Subtracts the cost; a negative cost adds.
	/// </summary>
	public void UseMoney(int cost) { Change(d => d.money -= cost); }
}

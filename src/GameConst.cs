using System.Collections.Generic;

/// <summary>
/// The maps, in the order of the map buttons in MapLevelPlane, and their lock rule.
/// </summary>
public class GameConst
{
	static GameConst instance;

	public string currentMapName = string.Empty;

	/// <summary>
	/// The product that unlocks a map.
	/// </summary>
	public string mapProdutId = "com.map.unlock";

	public static GameConst GetInstance()
	{
		return instance ?? (instance = new GameConst());
	}

	List<MapChooseBtn> Maps
	{
		get { return MapLevelPlane.instance._mapList; }
	}

	/// <summary>
	/// The levels passed on all maps before mapIndex (1-based).
	/// </summary>
	public int DownMapIndexUnlockLevelNum(int mapIndex)
	{
		int passed = 0;
		for (int i = 0; i < mapIndex - 1; i++)
		{
			passed += ArchiveData.GetInstance().GetMapLevel(Maps[i].Mapname) - 1;
		}
		return passed;
	}

	/// <summary>
	/// A map is open once unlocked by purchase or video, or once the levels passed before it reach
	/// half the levels of the earlier maps. Map 1 is always open.
	/// </summary>
	public bool CheckIsLocked(int mapIndex)
	{
		if (ArchiveData.GetInstance().GetIsUnLockedNum(Maps[mapIndex - 1].Mapname) > 0)
		{
			return false;
		}
		return DownMapIndexUnlockLevelNum(mapIndex) < (mapIndex - 1) * GameConfig.eachMapLevelCount / 2;
	}

	/// <summary>
	/// Each map's scene is named after the map.
	/// </summary>
	public string GetSceneName()
	{
		return currentMapName;
	}
}

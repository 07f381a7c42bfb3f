using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A map button. Choosing it tells the menu the map's name, index and lock state.
/// </summary>
public class MapChooseBtn : MonoBehaviour
{
	public string Mapname;

	/// <summary>
	/// 1-based, the button's place in MapLevelPlane's map list.
	/// </summary>
	public int MapIndex
	{
		get { return MapLevelPlane.instance._mapList.IndexOf(this) + 1; }
	}

	void Awake()
	{
		EventTriggerListener.OnClickAddListener(GetComponent<Button>(), ChooseMap);
	}

	void OnEnable()
	{
		EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener<string>("On_OnSelectedMapChanged", OnSelectedMapChanged);
		EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener("On_OnUnlockMapByCost", OnUnlockMapByCost);
	}

	void OnDisable()
	{
		EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener<string>("On_OnSelectedMapChanged", OnSelectedMapChanged);
		EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener("On_OnUnlockMapByCost", OnUnlockMapByCost);
	}

	void OnSelectedMapChanged(string mapName)
	{
		if (mapName == Mapname)
		{
			ChooseMap();
		}
	}

	void OnUnlockMapByCost()
	{
		if (GameConst.GetInstance().currentMapName == Mapname)
		{
			ChooseMap();
		}
	}

	void ChooseMap()
	{
		EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent<string, int, bool>("ON_CHOOSE_MAP_EVENT", Mapname, MapIndex, GameConst.GetInstance().CheckIsLocked(MapIndex));
	}
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One level of a map. Turning it on makes its level the one to play.
/// </summary>
public class MapLevelToggle : MonoBehaviour
{
	public Toggle _mapToggle;
	public Text _levelTxt;

	/// <summary>
	/// Levels count from 1.
	/// </summary>
	public int MapLevelIndex;

	public bool isOn
	{
		get { return _mapToggle.isOn; }
		set { _mapToggle.isOn = value; }
	}

	void Awake()
	{
		_mapToggle.onValueChanged.AddListener(OnValueChanged);
	}

	void OnValueChanged(bool isOn)
	{
		if (isOn)
		{
			LoadingOnces.Instance.currentLevel = MapLevelIndex;
		}
	}

	/// <summary>
	/// Levels up to the map's progress level can be picked, later ones cannot.
	/// </summary>
	public void SetMapNowLevel(int mapNowLevel, int mapIndex, int state)
	{
		_mapToggle.interactable = MapLevelIndex <= mapNowLevel;
		_levelTxt.text = MapLevelIndex.ToString();
	}
}

using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Head icons, country flags (named by country code) and the level toggle prefab, from Resources.
/// </summary>
public class ResourceManager
{
	static ResourceManager instance;

	public static ResourceManager GetInstance()
	{
		return instance ?? (instance = new ResourceManager());
	}

	public List<Sprite> GetHeadSprites()
	{
		return Resources.LoadAll<Sprite>("HeadIcons").ToList();
	}

	/// <summary>
	/// index counts from 1.
	/// </summary>
	public Sprite GetHeadSprite(int index)
	{
		return GetHeadSprites()[index - 1];
	}

	public List<string> GetCountryCodeList()
	{
		return Resources.LoadAll<Sprite>("Flags").Select(flag => flag.name).ToList();
	}

	public Sprite GetPlayerCountryImg(string countryCode)
	{
		return Resources.Load<Sprite>("Flags/" + countryCode);
	}

	public GameObject GetMapLevelToggle()
	{
		return Resources.Load<GameObject>("Prefabs/MapLevelToggle");
	}
}

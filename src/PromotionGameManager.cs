/*
 * Turns the title data's promotion JSON into lists of highly and common promoted games, then asks
 * PlayFabManager for each entry's image by texture name. Images come back through
 * DowloadImageFromUrl, which makes a sprite from the downloaded texture and stores it on every
 * matching entry of the given type. Each ApplyJsonData call replaces the whole list of its kind.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;

public enum PromotionType
{
	Common,
	Highly,
}

public class PromotionGameInfo
{
	public string gameName;
	public string textureName;
	public int showWeight;
	public Sprite imageSprite;
}

public class CommonPromotionGameInfo : PromotionGameInfo
{
	public string commonGamePackageId;
}

public class HighlyPromotionGameInfo : PromotionGameInfo
{
	public string highlyGamePackageId;
}

/// <summary>
/// The promoted games from the title data, with their images from PlayFab's content.
/// </summary>
public class PromotionGameManager : MonoBehaviour
{
	public static PromotionGameManager instance;

	public List<HighlyPromotionGameInfo> HighlyPromotionGameInfoList = new List<HighlyPromotionGameInfo>();
	public List<CommonPromotionGameInfo> CommonPromotionGameInfoList = new List<CommonPromotionGameInfo>();

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Reads the message's "AdContent" list. Highly weights come from DisplayWeight, common weights
	/// from list order.
	/// </summary>
	public void ApplyJsonData(bool isHighly, string json)
	{
		// Each element needs GameName, GameTextureName and GamePackageId, and the highly ones also
		// DisplayWeight as an integer string for int.Parse.
		JsonData adContent = JsonMapper.ToObject(json)["AdContent"];
		if (isHighly)
		{
			HighlyPromotionGameInfoList = Enumerable.Range(0, adContent.Count).Select(i => new HighlyPromotionGameInfo
			{
				gameName = adContent[i]["GameName"].ToString(),
				textureName = adContent[i]["GameTextureName"].ToString(),
				highlyGamePackageId = adContent[i]["GamePackageId"].ToString(),
				showWeight = int.Parse(adContent[i]["DisplayWeight"].ToString()),
			}).ToList();
			// The downloads start after the list is replaced, so the images land on the new
			// entries.
			DonwLoadHighlyPromotionInfos();
		}
		else
		{
			CommonPromotionGameInfoList = Enumerable.Range(0, adContent.Count).Select(i => new CommonPromotionGameInfo
			{
				gameName = adContent[i]["GameName"].ToString(),
				textureName = adContent[i]["GameTextureName"].ToString(),
				commonGamePackageId = adContent[i]["GamePackageId"].ToString(),
				showWeight = i,
			}).ToList();
			DonwLoadCommonPromotionInfos();
		}
	}

	public void DonwLoadHighlyPromotionInfos()
	{
		// One request per entry, so entries sharing a texture name ask for it more than once.
		foreach (HighlyPromotionGameInfo info in HighlyPromotionGameInfoList)
		{
			PlayFabManager.instance.DownLoadHighlyPromotionImageFromFileManagement(info.textureName);
		}
	}

	public void DonwLoadCommonPromotionInfos()
	{
		foreach (CommonPromotionGameInfo info in CommonPromotionGameInfoList)
		{
			PlayFabManager.instance.DownLoadCommonPromotionImageFromFileManagement(info.textureName);
		}
	}

	/// <summary>
	/// Keeps the image on each entry of that type with that texture name.
	/// </summary>
	public IEnumerator DowloadImageFromUrl(string url, string textureName, PromotionType type)
	{
		WWW www = new WWW(url);
		yield return www;
		// On an error the entries keep their current imageSprite.
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.LogError("Promotion image " + textureName + ": " + www.error);
			yield break;
		}
		// One sprite, pivoted at its centre, is shared by all matching entries.
		Sprite sprite = GameUtility.TextureToSprite(www.texture);
		// The cast lets both list types be searched through their common base.
		IEnumerable<PromotionGameInfo> infos = type == PromotionType.Highly ? (IEnumerable<PromotionGameInfo>)HighlyPromotionGameInfoList : CommonPromotionGameInfoList;
		foreach (PromotionGameInfo info in infos.Where(info => info.textureName == textureName))
		{
			info.imageSprite = sprite;
		}
	}
}

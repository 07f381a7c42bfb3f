using UnityEngine;
using UnityEngine.UI;

public class GameUtility
{
	static GameUtility instance;

	public static GameUtility GetInstance()
	{
		return instance ?? (instance = new GameUtility());
	}

	/// <summary>
	/// Searches the whole child tree, inactive children included.
	/// </summary>
	public static Transform FindDeepChild(GameObject parent, string name)
	{
		for (int i = 0; i < parent.transform.childCount; i++)
		{
			Transform child = parent.transform.GetChild(i);
			Transform found = child.name == name ? child : FindDeepChild(child.gameObject, name);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	public static T FindDeepChild<T>(GameObject parent, string name)
	{
		Transform child = FindDeepChild(parent, name);
		return child == null ? default(T) : child.GetComponent<T>();
	}

	public static Sprite TextureToSprite(Texture2D texture)
	{
		return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
	}

	/// <summary>
	/// Shows the text as a tip on the UI root that goes away after a moment.
	/// </summary>
	public void CreateDoMoveTips(string tips)
	{
		GameObject tipsObj = new GameObject("DoMoveTips");
		tipsObj.transform.parent = UIWindowManager.GetInstance().transform;
		tipsObj.AddComponent<Text>().text = tips;
		Object.Destroy(tipsObj, 1.5f);
	}
}

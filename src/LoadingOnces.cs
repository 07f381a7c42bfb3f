using UnityEngine;

/// <summary>
/// State kept between the menu and the levels.
/// </summary>
public class LoadingOnces : MonoBehaviour
{
	public static LoadingOnces Instance;

	/// <summary>
	/// Canvas width at the 750-unit design height; 0 until the screen is known.
	/// </summary>
	public float screenWidth = 0;

	public int currentLevel = 1;
	public bool isToNextLevel = false;
	public bool isRetryCurrentLevel = false;
	public bool isFirstAppShowHighRecommented = false;
	public bool isShowAdsFromSettlement = false;

	void Awake()
	{
		Instance = this;
	}

	void Update()
	{
		if (screenWidth == 0 && Screen.height > 0)
		{
			screenWidth = Screen.width * 750f / Screen.height;
		}
	}
}

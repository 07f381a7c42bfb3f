// Stand-in for the ad networks' SDK: it logs each ad it would show, and every video plays to its end.
using System;
using UnityEngine;

public enum ADType
{
	AD_QuitGame,
	AD_MoreGame,
}

public class SDK
{
	static SDK instance;

	public static SDK GetInstence()
	{
		return instance ?? (instance = new SDK());
	}

	public static void ShowAD(ADType type)
	{
		Debug.Log("Show ad " + type);
	}

	public void ShowADVideo(Action onFinished, Action onFailed)
	{
		Debug.Log("Show ad video");
		onFinished();
	}
}

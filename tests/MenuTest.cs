/*
 * Sets up each menu test as a fresh app run and wraps MenuHost. Start builds the scene and runs
 * ten frames, Do sends text commands in order, and Find looks objects up by name anywhere under
 * the scene root. Because this state is static and shared, the assembly attribute runs tests one
 * at a time.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using PlayFab;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a fresh app: no objects, empty PlayerPrefs, an empty PlayFab store and no
/// singletons left from an earlier test.
/// </summary>
public abstract class MenuTest
{
	protected readonly StringWriter Log = new StringWriter();

	protected MenuTest()
	{
		Host.Reset();
		PlayFabStore.Reset();
		// Nulls every static field typed as its own declaring class, skipping const and readonly
		// ones, across the game assembly.
		foreach (FieldInfo field in typeof(GameConst).Assembly.GetTypes()
			.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			.Where(f => f.FieldType == f.DeclaringType && !f.IsLiteral && !f.IsInitOnly))
			field.SetValue(null, null);
		GameConfig.realScreenWidth = 0;
		// Console output lands in Log, where tests look for ad lines.
		Console.SetOut(Log);
	}

	protected static void Start()
	{
		MenuHost.BuildScene();
		MenuHost.Frames(10);
	}

	protected static void Do(params string[] commands)
	{
		foreach (string command in commands) MenuHost.Command(command);
	}

	protected static GameObject Find(string name)
	{
		return GameUtility.FindDeepChild(MenuHost.Root, name).gameObject;
	}

	protected static T Find<T>(string name)
	{
		return GameUtility.FindDeepChild<T>(MenuHost.Root, name);
	}

	protected static UnityEngine.UI.Toggle[] LevelToggles()
	{
		Transform grid = Find("MapLevelGrid").transform;
		return Enumerable.Range(0, grid.childCount).Select(i => grid.GetChild(i).GetComponent<UnityEngine.UI.Toggle>()).ToArray();
	}

	protected static PlayFabStore.Player Me()
	{
		return PlayFabStore.Players.Single(p => p.CustomId == SystemInfo.deviceUniqueIdentifier);
	}
}

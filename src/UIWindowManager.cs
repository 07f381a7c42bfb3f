using System.Collections.Generic;
using UnityEngine;

public enum UIType
{
	UIParent,
	Loading,
	Setting,
	SelfProfile,
	ShopPlane,
	LeaderBoard,
}

public class UIBaseWindow : MonoBehaviour
{
	public virtual void OnWindowEnter()
	{
	}
}

public interface EventListener
{
	void RegisterEvent();
	void UnRegisterEvent();
}

/// <summary>
/// On the UI root: each window is the child named after its UIType.
/// </summary>
public class UIWindowManager : MonoBehaviour
{
	static UIWindowManager instance;

	public static UIWindowManager GetInstance()
	{
		return instance;
	}

	void Awake()
	{
		instance = this;
	}

	public UIBaseWindow GetWindow(UIType type)
	{
		return GameUtility.FindDeepChild<UIBaseWindow>(gameObject, type.ToString());
	}
}

/// <summary>
/// The stack of windows shown over the main menu (UIParent).
/// </summary>
public class UIMainController
{
	static UIMainController instance;

	readonly List<UIType> _windowStack = new List<UIType>();

	public static UIMainController GetInstance()
	{
		return instance ?? (instance = new UIMainController());
	}

	public void Push(UIType type)
	{
		UIBaseWindow window = UIWindowManager.GetInstance().GetWindow(type);
		window.gameObject.SetActive(true);
		_windowStack.Add(type);
		window.OnWindowEnter();
	}

	/// <summary>
	/// Hides every pushed window and enters the main menu again.
	/// </summary>
	public void Clear()
	{
		foreach (UIType type in _windowStack)
		{
			UIWindowManager.GetInstance().GetWindow(type).gameObject.SetActive(false);
		}
		_windowStack.Clear();
		UIWindowManager.GetInstance().GetWindow(UIType.UIParent).OnWindowEnter();
	}

	public UIType GetCurrentUIType()
	{
		return _windowStack.Count == 0 ? UIType.UIParent : _windowStack[_windowStack.Count - 1];
	}
}

/*
 * Adds a click callback to a button's onClick event.
 */
using UnityEngine.Events;
using UnityEngine.UI;

public static class EventTriggerListener
{
	public static void OnClickAddListener(Button button, UnityAction callBack)
	{
		button.onClick.AddListener(callBack);
	}
}

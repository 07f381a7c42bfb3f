// Stand-in for the Unity engine's UI and events: buttons, toggles, images, texts and the grid layout.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase { }

	public class UnityEvent : UnityEventBase
	{
		readonly List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { calls.Add(call); }
		public void RemoveListener(UnityAction call) { calls.Remove(call); }
		public void Invoke() { foreach (var c in calls.ToList()) c(); }
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { calls.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { calls.Remove(call); }
		public void Invoke(T0 arg0) { foreach (var c in calls.ToList()) c(arg0); }
	}
}

namespace UnityEngine.UI
{
	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		ToggleGroup groupField;
		bool on;

		public ToggleGroup group
		{
			get { return groupField; }
			set
			{
				groupField?.toggles.Remove(this);
				groupField = value;
				value?.toggles.Add(this);
			}
		}

		public bool isOn
		{
			get { return on; }
			set
			{
				// Turning off the only toggle that is on in a group is allowed here, unlike Unity,
				// whose ToggleGroup keeps one on unless allowSwitchOff is set.
				if (on == value) return;
				on = value;
				if (on && groupField != null)
					foreach (var t in groupField.toggles.Where(t => t != this).ToList()) t.isOn = false;
				onValueChanged.Invoke(on);
			}
		}
	}

	/// <summary>Keeps one toggle on at a time.</summary>
	public class ToggleGroup : MonoBehaviour
	{
		internal readonly List<Toggle> toggles = new List<Toggle>();
	}

	public class Image : MonoBehaviour
	{
		public Sprite sprite;
		/// <summary>
		/// Kept as assigned in this stub; Unity clamps fillAmount to the 0 to 1 range.
		/// </summary>
		public float fillAmount = 1;
	}

	public class Text : MonoBehaviour
	{
		public string text = "";
	}

	public class GridLayoutGroup : MonoBehaviour
	{
		public Vector2 cellSize = new Vector2(100, 100);
	}
}

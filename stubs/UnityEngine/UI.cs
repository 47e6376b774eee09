// Plain stand-in for Unity's UI: CanvasGroup, UnityEngine.UI widgets, UnityEngine.Events, UnityEngine.EventSystems.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public class CanvasGroup : Component
	{
		[field: SerializeField] public float alpha { get; set; } = 1f;
		[field: SerializeField] public bool interactable { get; set; } = true;
		[field: SerializeField] public bool blocksRaycasts { get; set; } = true;
		[field: SerializeField] public bool ignoreParentGroups { get; set; }
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	// Each listener runs on its own; an exception is printed and the next one still runs.
	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveAllListeners() { listeners.Clear(); }

		public void Invoke() {
			foreach (UnityAction call in listeners.ToArray()) {
				try { call(); } catch (Exception e) { Engine.LogException(e); }
			}
		}
	}

	public class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
		public void RemoveAllListeners() { listeners.Clear(); }

		public void Invoke(T0 arg0) {
			foreach (UnityAction<T0> call in listeners.ToArray()) {
				try { call(arg0); } catch (Exception e) { Engine.LogException(e); }
			}
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
	}

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
	}

	public enum EventTriggerType
	{
		PointerEnter,
		PointerExit,
		PointerDown,
		PointerUp,
		PointerClick
	}

	public class EventTrigger : MonoBehaviour
	{
		public class TriggerEvent : UnityEvent<BaseEventData>
		{
		}

		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}

		List<Entry> entries = new List<Entry>();

		public List<Entry> triggers { get { return entries; } set { entries = value; } }

		// The host's press: runs the PointerDown entries of an active, enabled trigger.
		public virtual void OnPointerDown(PointerEventData eventData) {
			if (!gameObject.activeInHierarchy || !enabled) return;
			foreach (Entry e in entries.ToArray())
				if (e.eventID == EventTriggerType.PointerDown) e.callback.Invoke(eventData);
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		[field: SerializeField] public Color color { get; set; } = Color.white;
	}

	public class Text : Graphic
	{
		[field: SerializeField] public string text { get; set; } = "";
	}

	public class Image : Graphic
	{
		[field: SerializeField] public Sprite sprite { get; set; }
		[field: SerializeField] public float fillAmount { get; set; } = 1f;
	}

	public class Selectable : MonoBehaviour
	{
		[field: SerializeField] public bool interactable { get; set; } = true;

		// Interactable: active, enabled, interactable, and no CanvasGroup on it or above it (up to one that
		// ignores parent groups) with interactable or blocksRaycasts off.
		public bool IsInteractable() {
			if (!gameObject.activeInHierarchy || !enabled || !interactable) return false;
			for (Transform t = transform; !ReferenceEquals(t, null); t = t.parent) {
				bool stop = false;
				foreach (CanvasGroup g in Engine.ComponentsOf<CanvasGroup>(t.gameObject)) {
					// Unity's Selectable looks only at a group's interactable flag, but here a
					// group with blocksRaycasts off also makes the control non-interactable.
					if (!g.interactable || !g.blocksRaycasts) return false;
					if (g.ignoreParentGroups) stop = true;
				}
				if (stop) break;
			}
			return true;
		}
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		ButtonClickedEvent clicked = new ButtonClickedEvent();

		public ButtonClickedEvent onClick { get { return clicked; } set { clicked = value; } }

		/// <summary>
		/// The event data is not read, so a press with any pointer button fires onClick, whereas
		/// Unity's Button reacts only to the left button.
		/// </summary>
		public virtual void OnPointerClick(PointerEventData eventData) {
			if (IsInteractable()) clicked.Invoke();
		}
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		[SerializeField] bool m_IsOn;
		[SerializeField] ToggleGroup m_Group;
		ToggleEvent changed = new ToggleEvent();

		public ToggleEvent onValueChanged { get { return changed; } set { changed = value; } }

		public ToggleGroup group {
			get { return m_Group; }
			set {
				if (m_Group != null) m_Group.toggles.Remove(this);
				m_Group = value;
				if (value != null && !value.toggles.Contains(this)) value.toggles.Add(this);
			}
		}

		// Turning one on in a group turns the group's other toggles off first, then fires its own change.
		public bool isOn {
			get { return m_IsOn; }
			set {
				bool change = m_IsOn != value;
				m_IsOn = value;
				if (value && m_Group != null)
					foreach (Toggle t in m_Group.toggles.ToArray())
						if (!ReferenceEquals(t, this) && t.isOn) t.isOn = false;
				if (change) changed.Invoke(value);
			}
		}

		// A toggle in a group that is already on stays on.
		public virtual void OnPointerClick(PointerEventData eventData) {
			if (!IsInteractable()) return;
			// Unity lets a grouped toggle switch itself off when its group allows switching off,
			// but this ToggleGroup has no such setting, so clicking a toggle that is on in a group
			// always does nothing.
			if (m_Group != null && m_IsOn) return;
			isOn = !m_IsOn;
		}
	}

	public class ToggleGroup : MonoBehaviour
	{
		internal readonly List<Toggle> toggles = new List<Toggle>();

		public IEnumerable<Toggle> ActiveToggles() { return toggles.Where(t => t != null && t.isOn).ToList(); }
	}
}

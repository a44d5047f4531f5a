// Stand-in for the Unity engine (not Unity's code): UnityEvents, the UI components and the event system.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	public abstract class UnityEventBase
	{
		/// <summary>
		/// Always gives 0 in this stub, unlike Unity, which counts the listeners set up in the
		/// Inspector.
		/// </summary>
		public int GetPersistentEventCount() { return 0; }
	}
	public class UnityEvent : UnityEventBase
	{
		readonly List<Action> listeners = new List<Action>();
		public void AddListener(Action call) { listeners.Add(call); }
		public void RemoveAllListeners() { listeners.Clear(); }
		public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
	}
	public class UnityEvent<T0> : UnityEventBase
	{
		readonly List<Action<T0>> listeners = new List<Action<T0>>();
		public void AddListener(Action<T0> call) { listeners.Add(call); }
		public void RemoveAllListeners() { listeners.Clear(); }
		public void Invoke(T0 arg) { foreach (var l in listeners.ToArray()) l(arg); }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1;
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
		public bool IsInteractable() { return interactable; }
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		// a click reaches the listeners only on an active, enabled and interactable button, as in Unity
		public void OnPointerClick(BaseEventData eventData)
		{
			if (isActiveAndEnabled && interactable) onClick.Invoke();
		}
	}

	public class InputField : Selectable
	{
		public class SubmitEvent : UnityEvent<string> { }
		public string text = "";
		public SubmitEvent onEndEdit = new SubmitEvent();
	}
}

namespace UnityEngine.EventSystems
{
	public class BaseEventData { }
	public class BaseInputModule : Behaviour { }
	public class TouchInputModule : BaseInputModule { }

	public class EventSystem : Behaviour
	{
		public static EventSystem current;
		public BaseInputModule currentInputModule;
		/// <summary>Set by the host or a test: whether the pointer (or a finger) is over a UI object.</summary>
		public bool pointerOverUI;
		public EventSystem() { current = this; }
		public bool IsPointerOverGameObject() { return pointerOverUI; }
		/// <summary>
		/// Both overloads give the host-set flag and the pointer id is ignored, whereas Unity asks
		/// the input module whether that pointer is over a UI object.
		/// </summary>
		public bool IsPointerOverGameObject(int pointerId) { return pointerOverUI; }
	}

	public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick }

	public class EventTrigger : Behaviour
	{
		public class TriggerEvent : UnityEvent<BaseEventData> { }
		public class Entry
		{
			public EventTriggerType eventID;
			public TriggerEvent callback = new TriggerEvent();
		}
		public List<Entry> triggers = new List<Entry>();

		void Execute(EventTriggerType id, BaseEventData data)
		{
			foreach (var e in triggers.ToArray()) if (e.eventID == id) e.callback.Invoke(data);
		}
		public void OnPointerEnter(BaseEventData data) { Execute(EventTriggerType.PointerEnter, data); }
		public void OnPointerExit(BaseEventData data) { Execute(EventTriggerType.PointerExit, data); }
		public void OnPointerDown(BaseEventData data) { Execute(EventTriggerType.PointerDown, data); }
		public void OnPointerUp(BaseEventData data) { Execute(EventTriggerType.PointerUp, data); }
	}
}

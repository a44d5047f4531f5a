/*
 * Wraps a RectTransform together with a shared UIContext to find, create and wire up UI elements
 * by path. The indexer, children and instantiate each return new adapters carrying the same
 * context, so a click-sound hook set once reaches every element found from the root adapter.
 * Failed lookups log a warning and still return an adapter or null rather than throwing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using Common.UI;

namespace Common.UI
{
	public class UIContext
	{
		public Action<object> audioClick;
	}

	public class UIAdapter
	{
		public UIContext context;
		public RectTransform transform;

		/// <summary>
		/// A missing path still yields an adapter, holding a null transform, on which onClick and
		/// the event helpers do nothing.
		/// </summary>
		public UIAdapter this[string path] {
			get {
				var element = transform.Find(path) as RectTransform;
				if(element == null) Debug.LogWarning("UIAdapter cannot find element " + path);
				return new UIAdapter { context = context, transform = element };
			}
		}
		public UIAdapter[] children() {
			var res = new UIAdapter[transform.childCount];
			for(var i = 0; i < res.Length; i++) {
				res[i] = new UIAdapter {
					context = context, 
					transform = transform.GetChild(i) as RectTransform
				};
			}
			return res;
		}
		public UIAdapter instantiate(GameObject prefab) {
			RectTransform newElement = GameObject.Instantiate(prefab).transform as RectTransform;
			// worldPositionStays false keeps the prefab's own local layout under the new parent.
			newElement.SetParent(transform, false);
			return new UIAdapter { context = context, transform = newElement };
		}
		public UIAdapter instantiate(string resourcePath) {
			var go = Resources.Load<GameObject>(resourcePath);
			if(go == null) Debug.LogError("Cannot find resource '" + resourcePath + "'");
			return instantiate(go);
		}
		public T getComponent<T>() {
			// Looks on the element first, then in its children.
			var res = transform.GetComponent<T>();
			if(res == null) {
				res = transform.GetComponentInChildren<T>();
			}
			if(res == null) {
				Debug.LogWarningFormat("UIAdapter {0} has no {1} component", transform.name, typeof(T).Name);
			}
			return res;
		}

		public Text text {
			get { return getComponent<Text>(); }
		}
		public Button button {
			get { return getComponent<Button>(); }
		}
		public Image image {
			get { return getComponent<Image>(); }
		}
		public RectTransform rootTransform {
			get {
				Transform t = transform;
				while(t.parent != null) {
					t = t.parent;
				}
				return (RectTransform)t;
			}
		}
		public Canvas canvas {
			get { return rootTransform.GetComponent<Canvas>(); }
		}
		public Vector2 canvasSize {
			get { return rootTransform.rect.size; }
		}
		public Rect rect {
			// Corners 0 and 2 are the bottom-left and top-right in world space, divided by the
			// canvas scale factor. At scaleFactor 2, corners (100,50) and (300,150) give Rect(50,
			// 25, 100, 50).
			get {
				var corners = new Vector3[4];
				transform.GetWorldCorners (corners);

			    var scale = 1 / canvas.scaleFactor;
			    return new Rect(corners [0].x * scale, corners[0].y * scale, (corners[2].x - corners[0].x) * scale, (corners[2].y - corners[0].y) * scale);
			}
		}

		public void hide() {
			transform.gameObject.SetActive(false);
		}
		public void show(bool show = true) {
			transform.gameObject.SetActive(show);
		}

		// Button.onClick and hover highlighting only work correctly if a Button component is present with the correct settings
		public void onClick(Action action, object audio = null) {
			if(transform == null) return;

			var button = this.button;
			if(button != null)
			{
				// Listeners are replaced, so calling onClick again swaps the handler. The click
				// sound plays before the action only when both the context hook and audio are set.
				button.onClick.RemoveAllListeners();
				button.onClick.AddListener(() => {
					if(context != null && context.audioClick != null && audio != null)
						context.audioClick(audio);
					action();
				});
			}
		}

		T needComponent<T>() where T : Component {
			if(transform == null) return null;
			if(transform.GetComponent<T>() == null)
				return transform.gameObject.AddComponent<T>();
			return transform.GetComponent<T>();
		}

		/// <summary>
		/// Unlike onClick, each call adds another trigger entry, so handlers accumulate; the
		/// EventTrigger component is added on first use.
		/// </summary>
		void addEventTrigger(EventTriggerType type, Action action) {
			var et = needComponent<EventTrigger>();
			if(et != null) {
				var e = new EventTrigger.Entry();
				e.eventID = type;
				e.callback.AddListener((eventData) => { action(); });
				et.triggers.Add(e);
			}
		}

		public void onEnter(Action action) {
			addEventTrigger(EventTriggerType.PointerEnter, action);
		}
		public void onExit(Action action) {
			addEventTrigger(EventTriggerType.PointerExit, action);
		}
		public void onDown(Action action) {
			addEventTrigger(EventTriggerType.PointerDown, action);
		}
		public void onUp(Action action) {
			addEventTrigger(EventTriggerType.PointerUp, action);
		}

		public void clear() {
			var i = transform.childCount;
			// Destroy takes effect at the end of the frame, so childCount and the indexes stay
			// valid while looping.
			while(i-- > 0) {
				GameObject.Destroy(transform.GetChild(i).gameObject);
			}
		}

		static Color dimmedColor = new Color(1, 1, 1, 0.5f);
		public bool _dimmed = true;
		/// <summary>
		/// true tints the image half transparent and false restores white; _dimmed only records the
		/// last value.
		/// </summary>
		public bool dimmed {
			set {
				_dimmed = value;
	            image.color = value ? dimmedColor : Color.white; 
			}
		}
	}
}

/*
 * Forwards Unity mouse events on this object's collider to UnityEvents assigned in the inspector.
 * Each event is skipped while the EventSystem reports the pointer over UI, so clicks on overlays
 * don't reach the scene object.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace Common.UI
{
	[AddComponentMenu("GalbeVel/Mouse Listeners")]
	public class MouseListeners : MonoBehaviour
	{
		public UnityEvent onClick;
		public UnityEvent onMouseDown;
		public UnityEvent onMouseUp;
		public UnityEvent onDownEnter;

		private void OnMouseUpAsButton()
		{
			if (!IsPointerOverGameObject())
			{
				onClick.Invoke();
			}
		}
		private void OnMouseDown()
		{
			if (!IsPointerOverGameObject())
			{
				onMouseDown.Invoke();
			}
		}
		private void OnMouseUp()
		{
			if (!IsPointerOverGameObject())
			{
				onMouseUp.Invoke();
			}
		}
		private void OnMouseEnter()
		{
			if (!IsPointerOverGameObject())
			{
				// Fires only when the pointer enters while a touch or the left mouse button is
				// held, that is, when dragging onto the object.
				if (Input.touchCount > 0 || Input.GetMouseButton(0))
				{
					onDownEnter.Invoke();
				}
			}
		}

		/// <summary>
		/// With a TouchInputModule each touch is checked by finger id; other input modules check
		/// the default pointer.
		/// </summary>
		private bool IsPointerOverGameObject()
		{
			// check if finger(s) are over UI
			if(EventSystem.current.currentInputModule is TouchInputModule) {
				for (int i = 0; i < Input.touchCount; i++)
				{
					Touch touch = Input.touches[i];
					if(EventSystem.current.IsPointerOverGameObject(touch.fingerId)) {
						return true;
					}
				}
			} else {
				return EventSystem.current.IsPointerOverGameObject();
			}

			return false;
		}
	}
}

// Stand-in for Unity's UnityEngine.EventSystems (EventSystem, event data, handler interfaces,
// EventTrigger): plain own code. There is no raycasting: the host routes taps to buttons by name,
// so the screen pointer is never over a UI object. The EventSystem only turns a drag of the
// pointer (Input) into drag events for the active drag handlers, so that a swipe pages a scroll
// snap.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

	public class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive() => isActiveAndEnabled;
	}

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public Vector2 position, pressPosition, delta;
		public bool dragging;

		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
	}

	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }
		public int pixelDragThreshold = 10;
		PointerEventData m_pointer;
		IBeginDragHandler[] m_dragged;

		void OnEnable() => current = this;
		void OnDisable() { if (current == this) current = null; }

		public bool IsPointerOverGameObject() => false;

		void Update()
		{
			Vector2 pos = Input.mousePosition;
			if (Input.GetMouseButtonDown(0))
				m_pointer = new PointerEventData(this) { position = pos, pressPosition = pos };
			if (m_pointer == null) return;
			m_pointer.delta = pos - m_pointer.position;
			m_pointer.position = pos;
			if (!m_pointer.dragging && Input.GetMouseButton(0) && (pos - m_pointer.pressPosition).magnitude >= pixelDragThreshold)
			{
				m_pointer.dragging = true;
				m_dragged = FindObjectsOfType<MonoBehaviour>().OfType<IBeginDragHandler>().ToArray();
				foreach (IBeginDragHandler h in m_dragged) h.OnBeginDrag(m_pointer);
			}
			if (m_pointer.dragging && m_pointer.delta != Vector2.zero)
				foreach (IDragHandler h in m_dragged.OfType<IDragHandler>()) h.OnDrag(m_pointer);
			if (!Input.GetMouseButton(0))
			{
				if (m_pointer.dragging)
					foreach (IEndDragHandler h in m_dragged.OfType<IEndDragHandler>()) h.OnEndDrag(m_pointer);
				m_pointer = null;
				m_dragged = null;
			}
		}
	}

	public class EventTrigger : MonoBehaviour
	{
		[Serializable]
		public class TriggerEvent : UnityEvent<BaseEventData> { }
	}
}

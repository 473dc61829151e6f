// Stand-in for the third-party plug-in UnityEngine.UI.Extensions.HorizontalScrollSnap (as the
// project's modified copy is called): plain own code, written from the callers. The pages are
// the children of the ScrollRect's content (or of this object's first child when no content is
// set); it keeps the current page, and a horizontal swipe over it moves one page.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
	[RequireComponent(typeof(ScrollRect))]
	public class HorizontalScrollSnap : MonoBehaviour, IBeginDragHandler, IEndDragHandler
	{
		int m_currentPage;

		public event Action OnDragBegin;
		public event Action OnDragEnd;
		public bool IsDragging { get; private set; }

		ScrollRect Scroll => GetComponent<ScrollRect>();
		Transform Pages
		{
			get
			{
				ScrollRect scroll = Scroll;
				if (scroll != null && scroll.content != null) return scroll.content;
				return transform.childCount > 0 ? transform.GetChild(0) : null;
			}
		}

		public int ScreenCount => Pages == null ? 0 : Pages.childCount;
		public int CurrentScreen() => m_currentPage;

		public void Initialize() => SnapToPage(m_currentPage);

		public void SnapToPage(int page)
		{
			m_currentPage = Mathf.Clamp(page, 0, Mathf.Max(0, ScreenCount - 1));
			ScrollRect scroll = Scroll;
			if (scroll != null) scroll.horizontalNormalizedPosition = ScreenCount > 1 ? (float)m_currentPage / (ScreenCount - 1) : 0f;
		}

		public void NextScreen() { if (m_currentPage < ScreenCount - 1) SnapToPage(m_currentPage + 1); }
		public void PreviousScreen() { if (m_currentPage > 0) SnapToPage(m_currentPage - 1); }

		public void OnBeginDrag(PointerEventData eventData)
		{
			ScrollRect scroll = Scroll;
			if (scroll != null && !scroll.enabled) return;
			IsDragging = true;
			OnDragBegin?.Invoke();
		}

		public void OnEndDrag(PointerEventData eventData)
		{
			if (!IsDragging) return;
			IsDragging = false;
			float dx = eventData.position.x - eventData.pressPosition.x;
			if (dx < 0) NextScreen();
			else if (dx > 0) PreviousScreen();
			OnDragEnd?.Invoke();
		}
	}
}

using UnityEngine;
using System.Collections;

/// <summary>
/// Keeps open popups on a stack; only the top one is shown, and the ones below reopen when it
/// closes.
/// </summary>
public class PopupManager : MonoBehaviour
{
	Stack m_popups;

	bool m_popupActing;

	void Start()
	{
		m_popups = new Stack();
	}

	public void OpenPopup(Popup popup, bool popSelf=false)
	{
		// Requests made while a popup is still animating are dropped, not queued.
		if (m_popupActing || !popup.ReadyToOpen)
			return;

		bool push = true;

		// check if there is another popup open
		if (m_popups.Count > 0)
		{
			// don't open the same popup twice
			if (popup == m_popups.Peek() as Popup)
				return;

			// The new popup is pushed later by ClosePreviousRoutine once the old one has finished
			// closing.
			push = false;

			// close previous popup
			ClosePreviousAndOpenNewPopup(popup);

			// popSelf drops the previous popup from the stack, so closing the new one won't bring
			// it back.
			if (popSelf)
			{
				m_popups.Pop();
			}
		}

		// don't push popup there is another open
		if (!push)
			return;

		PushPopup(popup);
	}

	void PushPopup(Popup popup)
	{
		// push popup to stack
		m_popups.Push(popup);

		// open popup
		popup.Open();
	}

	public void CloseTopPopup()
	{
		if (m_popups.Count <= 0 || m_popupActing)
			return;

		// close top popup
		Popup popup = m_popups.Peek() as Popup;

		popup.Close();
		// The popup leaves the stack right away even though its close animation is still playing.
		m_popups.Pop();

		// re-open previous popup
		if (m_popups.Count > 0)
			OpenPrevious();
	}

	void OpenPrevious()
	{
		Popup popup = m_popups.Peek() as Popup;

		StartCoroutine(OpenPreviousRoutine(popup));
	}

	public void ClearPopupStack()
	{
		ClosePrevious();

		// close all popups
		m_popups.Clear();
	}

	void ClosePrevious()
	{
		if (m_popups.Count <= 0)
			return;

		Popup popup = m_popups.Peek() as Popup;

		popup.Close();
	}

	void ClosePreviousAndOpenNewPopup(Popup newPopup)
	{
		if (m_popups.Count <= 0)
			return;

		Popup popup = m_popups.Peek() as Popup;

		popup.Close();

		StartCoroutine(ClosePreviousRoutine(newPopup));
	}

	IEnumerator OpenPreviousRoutine(Popup popup)
	{
		// Waits for the closing popup to release the acting flag before the one below reopens.
		while(m_popupActing)
			yield return null;

		popup.Open();
	}

	IEnumerator ClosePreviousRoutine(Popup popup)
	{
		while(m_popupActing)
			yield return null;

		PushPopup(popup);
	}

	public void SetPopupActing(bool state)
	{
		m_popupActing = state;
	}
}

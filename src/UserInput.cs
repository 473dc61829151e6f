/*
 * Turns the primary pointer into gesture events. OnDown fires on press. OnDelayedDown fires after
 * a short hold with no swipe. OnSwipe fires at most once per press, after a move past a DPI-scaled
 * distance. OnForcedUp fires on every release, and OnUp only on a release that comes before the
 * delayed down. Holding the pointer over UI does not count as down.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UserInput : SingletonBehaviour<UserInput>
{
	public static System.Action OnDown;
	public static System.Action OnDelayedDown;
	public static System.Action OnUp;
	public static System.Action OnForcedUp;
	public static System.Action<Vector3> OnSwipe;

	float m_downTimer;
	bool m_down;
	bool m_wasDown;
	bool m_wasDelayedDown;
	bool m_swiped;
	Vector3 m_downPos;

	float m_delayBeforeDelayedDown = 0.075f;

	bool m_inputEnabled = true;

	float m_swipeThreshold = 30;
	float m_referenceDPI = 96;

	void Start()
	{
		if (Screen.dpi > m_referenceDPI)
		{
			// Scales by whole multiples of 96 DPI: 300 DPI gives 3 × 30 = 90 pixels, and anything
			// below 192 DPI keeps the threshold at 30.
			m_swipeThreshold = Mathf.Max(m_swipeThreshold, (int)(Screen.dpi / m_referenceDPI) * m_swipeThreshold);
		}
	}

	public void SetInputEnabled(bool enabled)
	{
		m_inputEnabled = enabled;
	}

	void Update()
	{
		// Clearing the press state while disabled means that re-enabling starts fresh and fires no
		// leftover events.
		if (m_inputEnabled == false)
		{
			m_down = false;
			m_wasDown = false;
			m_wasDelayedDown = false;
			m_swiped = false;
			return;
		}
		m_down = (Input.GetMouseButton(0) && EventSystem.current.IsPointerOverGameObject() == false);

		// initial down
		if (m_down && m_wasDown == false)
		{
			m_downPos = Input.mousePosition;
			m_wasDown = true;

			if (OnDown != null)
			{
				OnDown();
			}

			m_downTimer = 0;
		}

		// while down
		if (m_down)
		{
			m_downTimer += Time.deltaTime;
			Vector3 dir = (m_downPos - Input.mousePosition).normalized;

			if ((m_downPos - Input.mousePosition).magnitude >= m_swipeThreshold && !m_swiped && OnSwipe != null)
			{
				OnSwipe(dir);

				m_swiped = true;
				// Returning skips the release check for this frame; m_swiped then blocks further
				// swipes and the delayed down until release.
				return;
			}
			else
			{
				if (m_downTimer >= m_delayBeforeDelayedDown && !m_swiped && !m_wasDelayedDown)
				{
					m_wasDelayedDown = true;
					if (OnDelayedDown != null)
					{
						OnDelayedDown();
					}
				}
			}
		}

		// any up
		if (Input.GetMouseButtonUp(0))
		{
			if (OnForcedUp != null)
			{
				OnForcedUp();
			}

			// A quick tap releases before the delayed down fires and gets OnUp, while a longer
			// hold gets only OnForcedUp.
			if (OnUp != null && !m_wasDelayedDown)
			{
				OnUp();
			}

			m_down = false;
			m_wasDown = false;
			m_wasDelayedDown = false;
			m_swiped = false;
		}
	}
}

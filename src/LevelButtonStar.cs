/*
 * Shows one of two star objects and hides the other.
 */
using UnityEngine;

public class LevelButtonStar : MonoBehaviour {
	public GameObject m_active, m_deactive;

	public void SetActive(bool active)
	{
		m_active.SetActive (active);
		// Opposite flag keeps both from showing together.
		m_deactive.SetActive (!active);
	}
}

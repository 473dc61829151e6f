/*
 * Opens the SpinnerPage singleton and switches the free-spin notification object on or off on
 * request.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpinnerOpenButton : MonoBehaviour
{
	public GameObject m_freeSpinNotification;

	// Methods

	public void SetNotificationEnabled(bool enabled)
	{
		m_freeSpinNotification.SetActive(enabled);
	}

	public void OpenSpinnerPage()
	{
		SingletonBehaviour<SpinnerPage>.Instance.Open();
	}
}

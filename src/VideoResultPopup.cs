/*
 * Popup that shows a video reward outcome. Both success forms open it and show either a fixed 150
 * or a given amount. The failed form only swaps panels and does not open it.
 */
using UnityEngine;
using UnityEngine.UI;

public class VideoResultPopup : Popup
{
	public GameObject m_contentSuccess;
	public GameObject m_contentFailed;
	public Text m_textAmount;

	public void InitializeSuccess()
	{
		Open();
		m_contentSuccess.SetActive(true);
		m_contentFailed.SetActive(false);

		m_textAmount.text = 150.ToString();
	}

	public void InitializeSuccessWithAmount(int amount)
	{
		Open();
		m_contentSuccess.SetActive(true);
		m_contentFailed.SetActive(false);

        m_textAmount.text = amount.ToString();
    }

	public void InitializeFailed()
	{
		m_contentSuccess.SetActive(false);
		m_contentFailed.SetActive(true);
	}
}

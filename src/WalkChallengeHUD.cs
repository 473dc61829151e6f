/*
 * Shows the level's play timer as text, refreshed every frame; SetActive reveals the content
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class WalkChallengeHUD : MonoBehaviour
{
	public GameObject m_content;
	public Text m_timeText;

	public void SetActive()
	{
		m_content.SetActive(true);
	}

	private void Update()
	{
		m_timeText.text = TimeFormat.GetTimeAsString(SingletonBehaviour<GameManager>.Instance.PlayTimer, true, true, true);
	}
}

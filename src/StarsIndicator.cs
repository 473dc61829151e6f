/*
 * Shows the saved star count against the maximum of three per story level, so 20 levels give 60.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarsIndicator : MonoBehaviour
{
	public Text m_currentStarsText;
	public Text m_maxStarsText;

	private void Start()
	{
		ShowMaxStars();
	}

	private void ShowMaxStars()
	{
		m_currentStarsText.text = SaveData.GetStarCount().ToString();
		m_maxStarsText.text = (LevelDefinitions.GetStoryLevelCount() * 3).ToString();
	}
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This should be attached to achievement and leaderboard UI buttons. 
/// This will asign the onClick callback automatically.
/// </summary>
[RequireComponent(typeof(Button))]
public class SocialButton : MonoBehaviour
{
	public enum Type
	{
		Achievements,
		Leaderboards,
		SpecificLeaderboard
	}

	public Type m_type;

	private void Start()
	{
		// The listener is added in code, so the button needs no onClick set in the inspector.
		GetComponent<Button>().onClick.AddListener(Open);
	}

	private void Open()
	{
		if (m_type == Type.Achievements)
			SingletonBehaviour<SocialManager>.Instance.ShowAchievementsUI();
		else if (m_type == Type.Leaderboards)
			SingletonBehaviour<SocialManager>.Instance.ShowLeaderboardUI();
		else if (m_type == Type.SpecificLeaderboard)
			SingletonBehaviour<SocialManager>.Instance.ShowLeaderboardUI(GameManager.CurrentLevel.LeaderID);
	}
}

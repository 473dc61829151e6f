using UnityEngine;

/// <summary>
/// Sits beside an Animation so that an event in its clip can reach code: the event calls
/// PlayEvent, which raises OnEventPlayed.
/// </summary>
public class AnimationEventProxy : MonoBehaviour
{
	public System.Action OnEventPlayed;

	public void PlayEvent()
	{
		if (OnEventPlayed != null)
			OnEventPlayed();
	}
}

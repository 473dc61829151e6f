/*
 * Plays a click sound when the button is clicked: the AudioManager's generic positive or negative
 * click for those types, or the custom clip list for Custom.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent( typeof( Button ) )]
public class ButtonClickAudio : MonoBehaviour
{
	public enum Type
	{
		Positive,
		Negative,
		Custom
	}

	/// <summary>
	/// Chooses which clip PlayClick sends to the AudioManager; m_customAudioToPlay is read only
	/// when this is Custom.
	/// </summary>
	public Type m_type = Type.Positive;

	public AudioClipDataList m_customAudioToPlay;

	[Range(0f, 1f)]
	public float m_volume = 1.0f;

	//Called on start
	private void Start()
	{

		//Register callback
		GetComponent<Button>().onClick.AddListener( PlayClick );
	}

	//The button was clicked, playing sound
	private void PlayClick()
	{
		if ( m_type == Type.Positive )
		{
			SingletonBehaviour<AudioManager>.Instance.PlaySFX( SingletonBehaviour<AudioManager>.Instance.GenericUIAudioClips.ButtonClickPositive, false );
		}
		else if ( m_type == Type.Negative )
		{
			SingletonBehaviour<AudioManager>.Instance.PlaySFX( SingletonBehaviour<AudioManager>.Instance.GenericUIAudioClips.ButtonClickNegative, false );
		}
		else if ( m_type == Type.Custom )
		{
			SingletonBehaviour<AudioManager>.Instance.PlaySFX( m_customAudioToPlay, false );
		}
	}
}

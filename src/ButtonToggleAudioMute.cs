/*
 * Toggles muting of either sound effects or music through the AudioManager and shows one of two
 * objects to match the saved mute state. SaveData is read both to pick the new state and to choose
 * the visuals.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ButtonToggleAudioMute : MonoBehaviour
{
	public enum Type { SFX, Music }
	public Type m_type;

	public GameObject m_contentEnabled;
	public GameObject m_contentDisabled;

	private void Start()
	{
		GetComponent<Button>().onClick.AddListener( Mute );
		UpdateVisuals();
	}

	private void Mute()
	{
		if ( m_type == Type.SFX )
		{
			SingletonBehaviour<AudioManager>.Instance.SetAudioSFXMuted( !SaveData.IsSFXMuted() );
		}
		else
		{
			SingletonBehaviour<AudioManager>.Instance.SetAudioMusicMuted( !SaveData.IsMusicMuted() );
		}

		UpdateVisuals();
	}

	private void UpdateVisuals()
	{
		// Both objects are hidden first so that exactly one ends up active: the disabled content
		// when muted, the enabled content otherwise.
		m_contentEnabled.SetActive( false );
		m_contentDisabled.SetActive( false );

		if ( m_type == Type.SFX )
		{
			if ( SaveData.IsSFXMuted() )
			{
				m_contentDisabled.SetActive( true );
			}
			else
			{
				m_contentEnabled.SetActive( true );
			}
		}
		else
		{
			if ( SaveData.IsMusicMuted() )
			{
				m_contentDisabled.SetActive( true );
			}
			else
			{
				m_contentEnabled.SetActive( true );
			}
		}
	}
}

/*
 * Plays a sound effect through the shared AudioManager when the button is pressed and another when
 * it is released, skipping either one whose clip data is not valid.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ButtonAudio : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	public AudioClipData m_downAudio = new AudioClipData();
	public AudioClipData m_upAudio = new AudioClipData();
	
	public void OnPointerDown( PointerEventData data )
	{
		if ( m_downAudio.IsValid )
			SingletonBehaviour<AudioManager>.Instance.PlaySFX( m_downAudio, false );
	}

	public void OnPointerUp( PointerEventData data )
	{
		if ( m_upAudio.IsValid )
			SingletonBehaviour<AudioManager>.Instance.PlaySFX( m_upAudio, false );
	}
}

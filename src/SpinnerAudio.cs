/*
 * Holds the spinner's sound clips and plays each through the AudioManager singleton's PlaySFX.
 */
using UnityEngine;

public class SpinnerAudio : MonoBehaviour
{
	//BINDINGS
	public AudioClipData m_spinningTick;
	public AudioClipData m_normalWin;
	public AudioClipData m_bigWin;

	public AudioClipData m_pageAppear;
	public AudioClipData m_pageDisappear;

	// Methods

	public void PlayTick()
	{
		SingletonBehaviour<AudioManager>.Instance.PlaySFX(m_spinningTick);
	}

	public void PlayWinAudio(bool bigWin)
	{
		// The big-win clip is chosen when Spinner lands on slot index 0 of either ring.
		if (bigWin)
			SingletonBehaviour<AudioManager>.Instance.PlaySFX(m_bigWin);
		else
			SingletonBehaviour<AudioManager>.Instance.PlaySFX(m_normalWin);
	}

	public void PlayAppear()
	{
		SingletonBehaviour<AudioManager>.Instance.PlaySFX(m_pageAppear);
	}

	public void PlayDisappear()
	{
		SingletonBehaviour<AudioManager>.Instance.PlaySFX(m_pageDisappear);
	}
}

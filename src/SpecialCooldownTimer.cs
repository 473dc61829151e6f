/*
 * Shows the dash cooldown as a slider that is visible only during play while the cooldown runs.
 * When the cooldown completes, it plays a ready sound and animation once. Players who bought the
 * dash never see it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpecialCooldownTimer : MonoBehaviour
{
	public GameObject m_content;
	public Slider m_timer;
	public Animation m_readyAnimation;

	private bool m_dashPurchased;
	private bool m_canAnimate;
	/// <summary>
	/// Starts at infinity so the ready check cannot fire on the first frame.
	/// </summary>
	private float m_lastTimer = Mathf.Infinity;
    public AudioClipData m_dashReadyAudio;

    private void Start()
	{
		m_canAnimate = true;

		if (SaveData.IsDashPurchased())
		{
			m_dashPurchased = true;
			m_content.SetActive(false);
		}
	}

	private void Update()
	{
		if (m_dashPurchased)
			return;

		float maxWaitTime = SingletonBehaviour<PlayerCharacter>.Instance.m_specialCooldown;
		float currentTimer = SingletonBehaviour<PlayerCharacter>.Instance.SpecialCooldownTimer;
		// Fill is the fraction of the cooldown that has passed: 1.5 of 3 seconds gives 0.5.
		m_timer.value = currentTimer / maxWaitTime;

		// The bar shows only while that fraction is under 1 and the game is in play.
		m_content.SetActive(m_timer.value < 1f && SingletonBehaviour<GameManager>.Instance.GameState == GameState.Ingame);

		// This triggers in the frame the timer passes the cooldown, however long that frame is.
		// m_canAnimate blocks retriggering until ReadySequence ends.
		if (currentTimer > maxWaitTime && m_lastTimer <= maxWaitTime && m_canAnimate)
		{
			m_canAnimate = false;
			AnimateReady();
		}
		m_lastTimer = currentTimer;
	}

	private void AnimateReady()
	{
		StartCoroutine(ReadySequence());
	}

	private IEnumerator ReadySequence()
	{
        // Outside play the ready effect is skipped and the trigger is only re-armed.
        if(SingletonBehaviour<GameManager>.Instance.GameState == GameState.Ingame)
        {
            SingletonBehaviour<AudioManager>.Instance.PlaySFX(m_dashReadyAudio, false);
            m_readyAnimation.gameObject.SetActive(true);
            m_readyAnimation.Play();
            while (m_readyAnimation.isPlaying)
                yield return null;
            m_readyAnimation.gameObject.SetActive(false);
            m_canAnimate = true;
        }
        else
        {
            m_canAnimate = true;
        }
    }
}

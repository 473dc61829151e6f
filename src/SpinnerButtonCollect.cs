using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the final amount and pays it out when the player collects.
/// </summary>
public class SpinnerButtonCollect : MonoBehaviour
{
	public Text m_prize;
	int m_prizeAmount;

	public ParticleSystem m_collectParticle;
	public AudioClipData m_collectAudio;

	// Methods
	public void Initialize(int prize)
	{
		m_prize.text = prize.ToString();
		m_prizeAmount = prize;
	}

	public void Collect()
	{
		// Add SC accounting log
		ResourceManager.AddSC(m_prizeAmount);

		// ADD SC Particle
		m_collectParticle.Play();

		// Play audio
		SingletonBehaviour<AudioManager>.Instance.PlaySFX(m_collectAudio);

		// Close page
		SingletonBehaviour<SpinnerPage>.Instance.Close();
	}
}

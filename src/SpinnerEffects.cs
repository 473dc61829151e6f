/*
 * Drives the win effects: a coin particle burst and a flash that colours a mesh along a gradient,
 * then hides it again.
 */
using UnityEngine;
using System.Collections;

public class SpinnerEffects : MonoBehaviour
{
	[Header("Flash")]
	public MeshRenderer m_flashMeshRenderer;
	public Gradient m_flashGradient;
	public float m_flashFadeTime;

	Coroutine m_flashRoutine;

	[Header("Particles")]
	public ParticleSystem m_coinParticle;

	public void SetFlashEnabled(bool enabled)
	{
		m_flashMeshRenderer.gameObject.SetActive(enabled);
	}

	public void Flash()
	{
		// Restarting stops any running flash, so a new flash begins from the start of the
		// gradient.
		if (m_flashRoutine != null)
			StopCoroutine(m_flashRoutine);

		m_flashRoutine = StartCoroutine(FlashSequence());
	}

	IEnumerator FlashSequence()
	{
		SetFlashEnabled(true);

		// flash for a second
		float flashTimeFromZeroToOne = 0;
		Color flashColor = new Color();
		while (flashTimeFromZeroToOne <= 1)
		{
			flashColor = m_flashGradient.Evaluate(flashTimeFromZeroToOne);
			m_flashMeshRenderer.material.color = flashColor;

			// Progress grows by deltaTime/m_flashFadeTime each frame, so a fade time of 0.5 ends
			// in about half a second.
			flashTimeFromZeroToOne += Time.deltaTime / m_flashFadeTime;

			yield return null;
		}

		SetFlashEnabled(false);
	}

	public void AnimateCoins()
	{
		m_coinParticle.Play();
	}
}

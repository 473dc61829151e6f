/*
 * Simulates a sprinkler's water stream. Ten times a second, a coroutine sphere-casts from the
 * nozzle. It kills the player if the cast hits them during play, and trims the water particles so
 * the stream ends where the cast hits. It also moves a splash object to that point. Stop ends this
 * loop, and after a delay plays the death animation, silences the audio and hides the listed
 * objects.
 */
using System.Collections;
using UnityEngine;

public class Sprinkler : MonoBehaviour
{
	private bool isAlive = true;

	public GameObject					m_nozzle1;
	public GameObject					m_streamSplash;
	
	public ParticleSystem				m_waterParticleSystem;
	private ParticleSystem.Particle[]	m_Particles;

	public PlayerCharacter.DeathCause	m_causeOfDeath;

	public Animation					m_sprinklerAnimation;
	public Animation					m_sprinklerHeadAnimation;
	public AnimationClip				m_sprinklerHeadAnimationClipDie;

	public AudioSource					m_sprinklerAudioSource;

	public GameObject[]					m_objectsToHideOnStop;

	public LayerMask					m_LayerMask;


	private IEnumerator Start()
	{
		while (isAlive == true)
		{
			RaycastHit rayCastHit;

			// A 2.1-radius sphere is cast up to 50 units along the nozzle's forward axis, masked
			// by m_LayerMask.
			if (Physics.SphereCast(m_nozzle1.transform.position, 2.1F, m_nozzle1.transform.forward, out rayCastHit, 50, m_LayerMask) == true)
			{
				// Hits on trigger colliders count as no obstacle and hide the splash.
				if (rayCastHit.collider != null && rayCastHit.collider.isTrigger == false)
				{
					if (rayCastHit.collider.tag == "Player" && SingletonBehaviour<GameManager>.Instance.GameState == GameState.Ingame)
						SingletonBehaviour<PlayerCharacter>.Instance.Die(m_causeOfDeath);
					
					Debug.DrawLine(m_nozzle1.transform.position, rayCastHit.point);

					// Copies the live particles so they can be edited and written back.
					ParticleSystem.Particle[] tempParticles = new ParticleSystem.Particle[m_waterParticleSystem.particleCount];
					m_waterParticleSystem.GetParticles(tempParticles);

					for (int i = 0; i < tempParticles.Length; ++i)
					{
						// Particles farther from the nozzle than the hit point are given zero
						// lifetime, speed and size, so no water shows past the obstacle.
						if (Vector3.Distance(m_nozzle1.transform.position, tempParticles[i].position) > Vector3.Distance(m_nozzle1.transform.position, rayCastHit.point))
						{
							tempParticles[i].remainingLifetime = 0;
							tempParticles[i].velocity = new Vector3(0, 0, 0);
							tempParticles[i].startSize = 0;
						}
					}

					m_waterParticleSystem.SetParticles(tempParticles, m_waterParticleSystem.particleCount);

					m_streamSplash.SetActive(true);
					m_streamSplash.transform.position = rayCastHit.point;
				}
				else
					m_streamSplash.SetActive(false);
			}
			
			yield return new WaitForSeconds(0.1F);
		}
	}


	public void Stop()
	{
		// Clearing the flag ends the raycast loop once its current 0.1-second wait finishes.
		isAlive = false;
		m_sprinklerAnimation.Stop();

		StartCoroutine(StopSequence());
	}


	private IEnumerator StopSequence()
	{
		// Waits 2.1 seconds before the head plays its death clip and the objects are hidden.
		yield return new WaitForSeconds(2.1F);

		m_sprinklerHeadAnimation.clip = m_sprinklerHeadAnimationClipDie;
		m_sprinklerHeadAnimation.Play();

		m_sprinklerAudioSource.Stop();

		foreach (GameObject go in m_objectsToHideOnStop)
			go.SetActive(false);
	}
}

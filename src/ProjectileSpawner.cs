/*
 * Spawns projectile prefabs at a spawn node, either from a repeating coroutine started by
 * Initialize (optionally from Start) or from direct calls. It plays the shoot sound only when the
 * clip data is valid. ShootDefault and ShootWithForce also call the matching method on the spawned
 * Projectile component, while Shoot only instantiates it.
 */
using System.Collections;
using UnityEngine;

public class ProjectileSpawner : MonoBehaviour 
{
	public bool m_initializeOnStart;
    public GameObject m_projectilePrefab;
	public Transform m_projectileSpawnNode;
	public float m_shootInterval;
	public AudioClipData m_shootAudio;

	Coroutine m_shootSequence;
	bool m_initialized;
	
	void Start () 
	{
		if (m_initializeOnStart)
		{
			Initialize();
		}
	}

	public void Initialize()
	{
		m_initialized = true;
		m_shootSequence = StartCoroutine(ShootSequence());
	}

	/// <summary>
	/// Only ends the repeating loop; the direct shooting methods still work afterwards.
	/// </summary>
	public void Stop()
	{
		if (m_shootSequence != null)
		{
	        StopCoroutine(m_shootSequence);
		}
    }

	IEnumerator ShootSequence()
	{
        // The first shot fires as soon as the loop starts, then once every m_shootInterval
        // seconds.
        while (true) 
		{
			if (m_initialized)
			{
	            Shoot();
			}

            yield return new WaitForSeconds(m_shootInterval);
        }
    }

    public void Shoot()
	{
        Instantiate(m_projectilePrefab, m_projectileSpawnNode.position, m_projectileSpawnNode.rotation);

		if (m_shootAudio.IsValid)
		{
			AudioManager.Instance.PlaySFX(m_shootAudio, m_projectileSpawnNode.position, false);
		}
    }

	public void ShootDefault()
	{
        var go = Instantiate(m_projectilePrefab, m_projectileSpawnNode.position, m_projectileSpawnNode.rotation);
        go.GetComponent<Projectile>().ShootDefault();

		if (m_shootAudio.IsValid)
		{
			AudioManager.Instance.PlaySFX(m_shootAudio, m_projectileSpawnNode.position, false);
		}
    }

	public void ShootWithForce(Vector3 force)
	{
        var go = Instantiate(m_projectilePrefab, m_projectileSpawnNode.position, m_projectileSpawnNode.rotation);
        go.GetComponent<Projectile>().ShootWithForce(force);

		if (m_shootAudio.IsValid)
		{
			AudioManager.Instance.PlaySFX(m_shootAudio, m_projectileSpawnNode.position, false);
		}
    }
}

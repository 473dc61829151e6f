/*
 * When the player enters its trigger, it plays a sound and a particle burst and launches a
 * spinning nail. It then registers the nail's collider with the boss manager as an obstacle and
 * destroys itself.
 */
using UnityEngine;

public class NailBucket : MonoBehaviour 
{
	public GameObject m_nailPrefab;
	public ParticleSystem m_explosionParticle;
	public AudioClipData m_hitAudio;
	
	PuzzleBoss004Manager m_bossManager;
	
	bool m_used;

	void OnTriggerEnter(Collider col)
	{
		if (col.tag == "Player")
		{
			Trigger();
		}
	}

	void Trigger()
	{
		// Blocks a second trigger, because Destroy only takes effect at the end of the frame.
		if (m_used)
		{
			return;
		}

		m_bossManager = FindObjectOfType<PuzzleBoss004Manager>();

		m_used = true;
		AudioManager.Instance.PlaySFX(m_hitAudio, transform.position);

		m_explosionParticle.Play();
		m_explosionParticle.transform.parent = null;

		var nail = Instantiate(m_nailPrefab, transform.position, Quaternion.identity);
		var rb = nail.GetComponent<Rigidbody>();

		rb.AddForce(Vector3.up * 40);
		rb.AddTorque(transform.forward * 100 + transform.right * 150 + transform.up * 75);

		m_bossManager.AddObstacle(nail.GetComponent<Collider>());

		Destroy(gameObject);
	}
}

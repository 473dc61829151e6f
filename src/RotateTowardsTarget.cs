/*
 * Eases this object's rotation toward m_target's rotation each frame, starting at Start or when
 * Initialize is called.
 */
using UnityEngine;

public class RotateTowardsTarget : MonoBehaviour
{
	public Transform					m_target;
	private bool						m_initialized;

	public bool							m_initializeOnStart = true;

	public float						m_speed = 15F;


	void Start()
	{
		if (m_initializeOnStart)
			m_initialized = true;
	}


	public void Initialize()
	{
		m_initialized = true;
	}

	
	void Update()
	{
		if (m_initialized == false)
			return;

		// The blend fraction is m_speed*deltaTime: 15*0.016 turns it about 24% of the remaining
		// angle per frame.
		transform.rotation = Quaternion.Lerp(transform.rotation, m_target.rotation, m_speed * Time.deltaTime);
	}
}

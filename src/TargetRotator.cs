/*
 * While active, turns this object each frame toward the direction from the player to the target,
 * using a Lerp factor of smoothDeltaTime times 3, which is about 5% of the remaining angle per
 * frame at 60 fps. SetTarget must be called before activation, because UpdateRotation reads
 * m_target.
 */
using UnityEngine;

public class TargetRotator : MonoBehaviour
{
	private Transform m_target;
	public Quaternion TargetRotation { get; private set; }
	private float m_rotateSpeed = 3.0f;
	private bool m_active = false;

	Vector3 dir;

	public void SetActive(bool active)
    {
		m_active = active;
	}

	public void SetTarget(Transform target)
    {
		m_target = target;
	}

	void Update()
    {
		if (!m_active)
        {
			return;
		}

		UpdateRotation ();
	}

	void UpdateRotation()
    {
		dir = m_target.position - SingletonBehaviour<PlayerCharacter>.Instance.transform.position;
		TargetRotation = Quaternion.LookRotation (dir);
		transform.rotation = Quaternion.Lerp (transform.rotation, TargetRotation, Time.smoothDeltaTime * m_rotateSpeed);
	}
}

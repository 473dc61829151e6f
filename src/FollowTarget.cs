using UnityEngine;

/// <summary>
/// Eases this object toward its target every frame, at m_speed: the position (plus m_offset) and,
/// when asked, the rotation.
/// </summary>
public class FollowTarget : MonoBehaviour
{
	public float m_speed;
	public Vector3 m_offset;

	Transform m_target;
	bool m_followRotation;
	bool m_followPosition;

	public void Initialize(float speed, Transform target, bool followRotation, bool followPosition)
	{
		m_speed = speed;
		m_target = target;
		m_followRotation = followRotation;
		m_followPosition = followPosition;
	}

	/// <summary>
	/// Runs after the target has moved in its own Update.
	/// </summary>
	void LateUpdate()
	{
		if (m_followPosition)
		{
			transform.position = Vector3.Lerp(transform.position, m_target.position + m_offset, Time.deltaTime * m_speed);
		}

		if (m_followRotation)
		{
			transform.rotation = Quaternion.Lerp(transform.rotation, m_target.rotation, Time.deltaTime * m_speed);
		}
	}
}

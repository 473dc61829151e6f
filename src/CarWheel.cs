/*
 * Models one wheel: a front wheel eases its steering parent toward a target yaw each frame, any
 * wheel can spin its tire mesh by a given angle, and ground contact comes from the collision
 * callbacks.
 */
using UnityEngine;

public class CarWheel : MonoBehaviour
{
	public enum Position
    {
		Front,
		Rear
	}

	public Position m_position;

	float m_targetRotation;
	float m_turnSpeed = 10.0f;

	public Transform m_rotateParent;
	Transform m_tireMesh;
	public bool IsGrounded { get; private set; }

	void Start()
    {
		m_tireMesh = GetComponentInChildren<MeshRenderer> ().transform;
		// 180 degrees is the straight-ahead yaw that the car's steering angles are offset from.
		SetTargetRotation (180f);
	}

	void Update()
    {
		if (m_position == Position.Rear)
			return;
		
		Vector3 targetEulerAngles = m_rotateParent.localEulerAngles;
		// The Lerp factor is m_turnSpeed times deltaTime, so at 60 fps each frame closes about a
		// sixth (10/60) of the gap to the target yaw.
		targetEulerAngles.y = Mathf.Lerp (targetEulerAngles.y, m_targetRotation, m_turnSpeed * Time.deltaTime);
		m_rotateParent.localEulerAngles = targetEulerAngles;
	}

	public void SetTargetRotation(float target)
    {
		m_targetRotation = target;
	}

	public void RotateThroughSpeed(float velocity)
    {
		Vector3 localAngle = m_tireMesh.localEulerAngles;
		localAngle.z += velocity;
		m_tireMesh.localEulerAngles = localAngle;
	}

	void OnCollisionEnter()
    {
		IsGrounded = true;
	}

	void OnCollisionStay()
    {
		IsGrounded = true;
	}

	void OnCollisionExit()
    {
		IsGrounded = false;
	}
}

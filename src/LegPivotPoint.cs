using UnityEngine;

/// <summary>
/// One foot of the walking character: the pivot the body turns around, and the ground under it,
/// found by a ray cast down from a little above the foot against m_groundMask.
/// </summary>
public class LegPivotPoint : MonoBehaviour
{
	public enum Side { Left, Right }

	/// <summary>
	/// None: nothing under the foot. Moving: ground with a Rigidbody, such as a moving platform.
	/// All: solid ground that stays put.
	/// </summary>
	public enum GroundType { None, Moving, All }

	public Side LegSide;
	public LayerMask m_groundMask;
	public ParticleSystem m_stepParticle;

	public float m_rayHeight = 1f;
	public float m_rayLength = 2f;

	RaycastHit m_groundHit;

	public Vector3 GetPivotPoint()
	{
		return transform.position;
	}

	public GroundType IntersectsGroundType()
	{
		if (!Physics.Raycast(transform.position + Vector3.up * m_rayHeight, Vector3.down, out m_groundHit, m_rayLength, m_groundMask))
			return GroundType.None;

		if (m_groundHit.rigidbody != null)
			return GroundType.Moving;

		return GroundType.All;
	}

	/// <summary>
	/// The moving ground found by the last IntersectsGroundType call.
	/// </summary>
	public Transform GetIntersectingMovingGroundObject()
	{
		return m_groundHit.rigidbody.transform;
	}

	/// <summary>
	/// The ground point under the given position; the position itself when there is no ground
	/// within reach.
	/// </summary>
	public Vector3 HitpointToGround(Vector3 position)
	{
		RaycastHit hit;
		if (Physics.Raycast(position + Vector3.up * m_rayHeight, Vector3.down, out hit, m_rayLength, m_groundMask))
			return hit.point;

		return position;
	}

	public void PlayStepParticle()
	{
		m_stepParticle.Play();
	}
}

/*
 * Starts this object's default animation clip part-way through.
 */
using UnityEngine;

public class SetAnimationStartTime : MonoBehaviour
{
	[Range(0, 1)]
	public float						m_offset;

	private Animation					m_anim;
	

	void Start()
	{
		m_anim = GetComponent<Animation>();
		AnimationState state = m_anim[m_anim.clip.name];
		// m_offset is a fraction of the clip, e.g. 0.5 of 2 seconds gives 1 second.
		float offsetTime = state.length * m_offset;

		state.time = offsetTime;
	}
}

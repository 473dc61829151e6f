/*
 * In Start, gives every clip on the object's Animation the same random playback speed, chosen
 * between the base speed minus the variation and the base speed plus the variation.
 */
using UnityEngine;

[DisallowMultipleComponent]
[RequireComponent(typeof(Animation))]
public class VariateAnimationSpeed : MonoBehaviour 
{
	public float m_variation = 0;

	public float m_baseSpeed = 1.0f;

	void Start () 
	{
		float randomSpeed = Random.Range( m_baseSpeed - m_variation, m_baseSpeed + m_variation );
		SetSpeed( randomSpeed );
	}
	
	public void SetSpeed(float speed)
	{
		Animation anim = GetComponent<Animation>();
		foreach ( AnimationState state in anim )
		{
			state.speed = speed;
		}
	}
}

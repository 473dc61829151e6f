using UnityEngine;

/// <summary>
/// Effect object placed as a child of a breakable object; Play sets off every particle system
/// under it.
/// </summary>
public class ExplosionEffect : MonoBehaviour
{
	public void Play()
	{
		ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>();
		for (int i = 0; i < particles.Length; i++)
		{
			particles[i].Play();
		}
	}
}

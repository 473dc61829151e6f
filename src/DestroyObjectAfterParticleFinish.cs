/*
 * Plays the attached particle system on start and destroys the whole object once it stops playing.
 */
using UnityEngine;

[DisallowMultipleComponent]
[RequireComponent(typeof(ParticleSystem))]
public class DestroyObjectAfterParticleFinish : MonoBehaviour 
{
	private ParticleSystem ps;
	
	
	void Start()
	{
		ps = GetComponent<ParticleSystem> ();
		ps.Play ();
	}
	
	
	void Update()
	{
		if (!ps.isPlaying) 
		{
            Destroy(gameObject);
		}
	}
}

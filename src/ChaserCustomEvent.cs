/*
 * Event targets for a chaser setup: PlayAudio plays one sound, and InitializeChaser activates the
 * chaser, starts its spline following, then deactivates this object.
 */
using UnityEngine;

public class ChaserCustomEvent : MonoBehaviour {

	public AudioClipData audioSet;

	public ChaserGeneric chaserGeneric;

	public void PlayAudio ()
	{
		SingletonBehaviour<AudioManager>.Instance.PlaySFX (audioSet, false);
	}

	public void InitializeChaser ()
	{
		// Activation has to come first, because the chaser's OnEnable fetches the SplineFollower
		// that InitializeFollow uses.
		chaserGeneric.gameObject.SetActive (true);
		chaserGeneric.InitializeFollow ();
		gameObject.SetActive (false);
	}
}

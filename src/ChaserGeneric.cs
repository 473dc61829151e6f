/*
 * Moves an enemy along a spline after the player. InitializeFollow turns on auto-following and
 * starts a looping sound. Each frame Update stops the chaser at level end; otherwise it moves at
 * followSpeed, or at 10 when the player is more than 16 units away. Reaching the spline end
 * crashes it unless stayAliveAtEnd is set, collecting enough items makes it explode, and each of
 * these reports one Defeat mission step. StopMovement and ContinueMovement pause and resume
 * following along with the death collider and animation.
 */
using UnityEngine;
using Dreamteck.Splines;

public class ChaserGeneric : MonoBehaviour
{
	SplineFollower	splineFollower;

	public float	followSpeed;
	public AudioClipData 	chaserFollowAudio;
	AudioSource 	chaserFollowAudioSource;

	public AudioClipData	chaserCrashAudio;

	AudioSource		chaserAudioSource;
	Rigidbody		chaserRigid;

	public TriggerEvent		crashTriggerEvent;

	/// <summary>
	/// Number of CollectItem calls that sets off Explode; collectableItemAmount counts the calls.
	/// </summary>
	public int collectableItemMaxAmount;
	public int collectableItemAmount;

	public bool	stayAliveAtEnd = false;

	public GameObject chaserEyes;
	public GameObject chaserDestroyedEyes;
	public Collider chaserDeathCollider;
	public ParticleSystem[] explosionParticles;
	public AudioClipData explosionAudioClip;
	public GameObject[] ObjectsTohideOnExplosion;

	public MissionSubType 	m_missionDefeatType;

	public AnimationClip	defaultFollowAnim;
	public AnimationClip	stopMovementAnim;
	public Animation		chaserAnimation;

	void OnEnable()
	{
		splineFollower = GetComponent<SplineFollower> ();
		// These subscriptions are paired with the removals in OnDisable, so a disabled or
		// destroyed chaser no longer receives end or revive callbacks.
		splineFollower.onEndReached += OnEndReached;
		GameManager.OnRevive += OnRevive;
	}

	void OnDisable()
	{
		splineFollower.onEndReached -= OnEndReached;
		GameManager.OnRevive -= OnRevive;
	}

	public void InitializeFollow()
	{
		chaserAudioSource = GetComponent<AudioSource> ();
		chaserRigid = GetComponent<Rigidbody> ();
		splineFollower.autoFollow = true;
		splineFollower.followSpeed = followSpeed;
		// Die and Explode act on the looping source that PlaySFX returns here.
		chaserAudioSource = SingletonBehaviour<AudioManager>.Instance.PlaySFX (chaserFollowAudio, gameObject.transform, true);
	}

	void Update()
	{
		if (SingletonBehaviour<GameManager>.Instance.GameState == GameState.LevelEnd)
		{
			splineFollower.followSpeed = 0.0f;
		}
		else
		{
			splineFollower.followSpeed = followSpeed;

			float distance = Vector3.Distance (SingletonBehaviour<PlayerCharacter>.Instance.transform.position, gameObject.transform.position);

			// With a followSpeed of 4, for example, a player 20 units away makes the chaser move
			// at 10 until the player is within 16 units again.
			if (distance > 16f)
			{
				splineFollower.followSpeed = 10f;
			}
			else
			{
				splineFollower.followSpeed = followSpeed;
			}
		}
	}

	void OnRevive()
	{
		splineFollower.SetResultPercent (-0.1f);
	}

	void OnEndReached()
	{
		if (!stayAliveAtEnd)
		{
			Die();
		}
	}

	void Die()
	{
		// Removing the SplineFollower and making the rigidbody non-kinematic hands the chaser over
		// to physics; the follow source is reused to play the crash clip once.
		Destroy (splineFollower);
		chaserRigid.isKinematic = false;
		chaserAudioSource.Stop();
		chaserAudioSource.loop = false;
		chaserAudioSource.clip = chaserCrashAudio.Clip;
		chaserAudioSource.Play ();

		crashTriggerEvent.Trigger ();

		// Reports one unit of Defeat progress for m_missionDefeatType, the same report Explode
		// makes.
		SingletonBehaviour<MissionManager>.Instance.ReportProgress (new MissionDefinition (MissionType.Defeat, m_missionDefeatType, 0, 1f), 1);
	}

	public void CollectItem ()
	{
		collectableItemAmount++;

		// Explodes once, on the item that reaches the threshold; later items do nothing.
		if (collectableItemAmount == collectableItemMaxAmount)
		{
			Explode();
		}
	}

	void Explode()
	{
		// Unlike Die, the explosion keeps the SplineFollower and only stops it; the chaser stops
		// being a threat because its death collider is turned off and the listed objects are
		// hidden.
		splineFollower.autoFollow = false;

		chaserAnimation.Stop ();

		for (int i=0; i < explosionParticles.Length; i++)
		{
			explosionParticles[i].Play ();
		}

		chaserDeathCollider.enabled = false;

		for (int i=0; i < ObjectsTohideOnExplosion.Length; i++)
		{
			ObjectsTohideOnExplosion[i].SetActive (false);
		}
		chaserAudioSource.Stop();

		SingletonBehaviour<AudioManager>.Instance.PlaySFX(explosionAudioClip, gameObject.transform.position, false);

		SingletonBehaviour<MissionManager>.Instance.ReportProgress (new MissionDefinition (MissionType.Defeat, m_missionDefeatType, 0, 1f), 1);
	}

	public void StopMovement ()
	{
		chaserDeathCollider.enabled = false;
		splineFollower.autoFollow = false;
		chaserAnimation.clip = stopMovementAnim;
		chaserAnimation.Play ();
	}

	public void ContinueMovement ()
	{
		chaserDeathCollider.enabled = true;
		splineFollower.autoFollow = true;
		chaserAnimation.clip = defaultFollowAnim;
		chaserAnimation.Play ();
	}
}

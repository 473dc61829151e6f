/*
 * Drives a car-shaped boss on a NavMesh: each frame, the agent's actual speed feeds the car's
 * wheels and engine sound. The EnemyFollower on the same object calls back here on hit and on
 * death. Colliders added through AddObstacle are handed to the follower as obstacles. On death it
 * plays effects, hides the car, restores normal music, reports mission progress and runs a timed
 * ending.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class PuzzleBoss004Manager : MonoBehaviour 
{
	public Car m_bossCar;

	EnemyFollower m_enemyFollower;
	public Animation m_bossAnimator;
	public AnimationClip m_bossDeathClip;

	public Animation m_goalAnimator;
	public AnimationClip m_goalLowerClip;
	public VariateAnimationSpeed m_goalAnimVariator;

	public GameObject m_rope;
	public Animation m_shakeAnimator;

	public ParticleSystem m_getHitParticle;
	public AudioClipData m_getHitAudio;
	public ParticleSystem m_deathParticle;
	public AudioClipData m_deathAudio;
	public AudioClipData m_normalMusic;

	public TriggerEventSimple m_endTrigger;

	NavMeshAgent m_agent;

	float m_speed;
	List<Collider> m_obstacles = new List<Collider>();
	
	void Start () 
	{
		m_agent = GetComponent<NavMeshAgent>();
		m_bossCar.Initialize();

		m_enemyFollower = GetComponent<EnemyFollower>();
		// Assignment replaces any callbacks already set on the follower.
		m_enemyFollower.OnGetHit = OnGetHit;
		m_enemyFollower.OnDeath = OnDeath;
	}

	void Update()
	{
		m_speed = m_agent.velocity.magnitude;

		m_bossCar.UpdateWheels(m_speed);
		m_bossCar.EngineAudio(m_speed);

		// Debug key: works in the Windows editor only.
		if (Application.platform == RuntimePlatform.WindowsEditor && Input.GetKeyDown(KeyCode.Y))
		{
			OnDeath();
		}
	}

	public void AddObstacle(Collider col)
	{
		m_obstacles.Add(col);
		// The follower receives a fresh array holding every obstacle added so far.
		m_enemyFollower.m_obstacles = m_obstacles.ToArray();
	}

	void OnGetHit()
	{
		AudioManager.Instance.PlaySFX(m_getHitAudio);
		m_getHitParticle.Play();
	}

	void OnDeath()
	{
		AudioManager.Instance.PlaySFX(m_deathAudio);
		m_getHitParticle.Play();
		m_deathParticle.Play();

		m_bossAnimator.Play(m_bossDeathClip.name);
		m_bossCar.gameObject.SetActive(false);
		m_shakeAnimator.Stop();

		AudioManager.Instance.PlayMusic(m_normalMusic);

		StartCoroutine(EndSequence());
		ReportMissionProgress();
	}

	/// <summary>
	/// The end trigger fires 1 second after death, the goal starts lowering 0.5 seconds later, and
	/// the rope is hidden 3 seconds after that, 4.5 seconds in total.
	/// </summary>
	IEnumerator EndSequence()
	{
		yield return new WaitForSeconds(1);
		m_endTrigger.Trigger();

		yield return new WaitForSeconds(0.5f);

		m_goalAnimVariator.SetSpeed(1);
		m_goalAnimator.Play(m_goalLowerClip.name);

		yield return new WaitForSeconds(3);
		m_rope.SetActive(false);
	}

	void ReportMissionProgress()
	{
		MissionManager.Instance.ReportProgress(new MissionDefinition(MissionType.Defeat, MissionSubType.Defeat_Boss), 1);
	}
}

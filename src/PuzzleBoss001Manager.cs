/*
 * Runs a boss stage. A trigger on the weight starts the hammer sequence, which halts the boss and
 * swings the hammer, and the hammer animation's event checks whether the boss stands inside the
 * hit sphere. A hit squishes the boss and slides it back to the start point at a higher speed.
 * Once enough resets complete, the goal is lowered, the after-win colliders are switched on, the
 * music changes and mission progress is reported. The rope line is redrawn between its two nodes
 * every frame.
 */
using System.Collections;
using UnityEngine;

public class PuzzleBoss001Manager : MonoBehaviour
{
	[Header("Hammer parameters:")]
	public Animation m_hammerAnimator;
	public AnimationClip m_hammerHitClip;
	public AnimationClip m_hammerRechargeClip; 
	public TriggerEvent m_hammerTrigger;
	public GenericAnimationProxy m_hammerAnimProxy;

	public Transform m_hitAreaCenter;
	public float m_hitAreaRadius;

	[Header("Rope parameters:")]
	public LineRenderer m_ropeRenderer;
	public Transform m_ropeStartNode;
	public Transform m_ropeEndNode;

	[Header("Weight parameters:")]
	public OnCollisionProxy m_weightDropTrigger;
	public OnCollisionProxy m_weightCollision;
	public Rigidbody m_weightRigidbody;
	public Animation m_weightAnimator;

	public Transform m_startPos;
	public EnemyFollower m_bossAI;
	public EnemyBossController m_bossController;
	public GenericAnimationProxy m_startAnimProxy;
	public GameObject[] m_showObjectsOnStartChase;
	public GameObject[] m_hideObjectsOnStartChase;
	public Collider m_bossDeathCollider;
	
	[Header("Boss parameters:")]
	public float m_speedIncreaseOnHit = 0.1f;
	int m_hitsNeeded = 3;
	/// <summary>
	/// Set while the boss is being reset, so the hammer sequence does not restart the walk at the
	/// old speed.
	/// </summary>
	bool m_bossHit = false;
	/// <summary>
	/// Boss speed saved before the hammer halts it; both the resume speed and the post-hit speed
	/// build on it.
	/// </summary>
	float m_prevSpeed;

	[Header("Goal parameters:")]
	public Animation m_goalAnimator;
	public VariateAnimationSpeed m_goalAnimVariator;
	public AnimationClip m_goalLowerDown;
	public GameObject m_goalGameObject;

	[Header("Misc:")]
	public AudioClipData m_musicAfterWin;
	public Collider[] m_collidersToEnableAfterWin;

	void Start()
	{
		for (int i = 0; i < m_collidersToEnableAfterWin.Length; i++)
		{
			m_collidersToEnableAfterWin[i].enabled = false;
		}
	}

	void OnEnable()
	{
		m_weightDropTrigger.OnTrigger += StartHammerSequence;
		m_weightCollision.OnCollision += OnPlayerHitWeight;
		m_startAnimProxy.OnAction01 += StartChase;
		m_hammerAnimProxy.OnAction01 += CheckBossDeath;
	}
	
	void OnDisable()
	{
		m_weightDropTrigger.OnTrigger -= StartHammerSequence;
		m_weightCollision.OnCollision -= OnPlayerHitWeight;
		m_startAnimProxy.OnAction01 -= StartChase;
		m_hammerAnimProxy.OnAction01 -= CheckBossDeath;
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(m_hitAreaCenter.position, m_hitAreaRadius);
	}

	void Update () 
	{
		SetRopePoints();

		// Debug key: works in the Windows editor only.
		if (Application.platform == RuntimePlatform.WindowsEditor && Input.GetKeyDown(KeyCode.Z))
		{
			m_bossAI.gameObject.SetActive(true);
			StartCoroutine(BossReset());
		}
	}

	public void StartChase()
	{
		for (int i = 0; i < m_showObjectsOnStartChase.Length; i++)
		{
			m_showObjectsOnStartChase[i].SetActive(true);
		}

		for (int i = 0; i < m_hideObjectsOnStartChase.Length; i++)
		{
			m_hideObjectsOnStartChase[i].SetActive(false);
		}

		m_bossController.Walk();
	}

	void SetRopePoints()
	{
		m_ropeRenderer.SetPosition(0, m_ropeStartNode.position);

		// Only the first and last rope points follow the nodes; any middle points keep their set
		// positions.
		int lastIndex = m_ropeRenderer.positionCount - 1;
		m_ropeRenderer.SetPosition(lastIndex, m_ropeEndNode.position);
	}

	void OnPlayerHitWeight (Collision col)
	{
		// Pushes the weight along world x with an impulse of 70 whenever the proxy reports a
		// collision.
		m_weightRigidbody.AddForce(Vector3.right * 70, ForceMode.Impulse);
	}

	void StartHammerSequence(Collider col)
	{
		StartCoroutine(HammerSequence());
	}

	void CheckBossDeath()
	{
		// The boss counts as hit when its distance to the hit area centre is within the radius
		// drawn by OnDrawGizmos.
		if ((m_bossController.transform.position - m_hitAreaCenter.position).magnitude <= m_hitAreaRadius)
		{
			m_bossController.Squish();
			StartCoroutine(BossReset());
			m_bossAI.GetHit();
		}
	}

	IEnumerator BossReset()
	{
		float duration = 1;
		float t = 0;
		m_bossHit = true;

		yield return new WaitForSeconds(1);

		Vector3 targetPos;
		// Each frame moves the fraction t of the remaining distance, so the boss eases in and
		// reaches the start as t nears 1.
		while (t <= 1)
		{
			targetPos = Vector3.Lerp(m_bossAI.transform.position, m_startPos.position, t);
			m_bossAI.transform.position = targetPos;

			t += Time.deltaTime / duration;
			yield return null;
		}

		m_hitsNeeded--;
		m_bossController.Walk();
		// With a saved speed of 2 and the default increase of 0.1, the boss resumes at 2.1.
		m_bossAI.SetSpeed(m_prevSpeed + m_speedIncreaseOnHit);

		// From the starting value of 3, the second completed reset leaves 1 and starts the finish.
		if (m_hitsNeeded <= 1)
		{
			m_hitsNeeded = 0;
			StartCoroutine(FinishSequence());
		}
	}

	IEnumerator FinishSequence()
	{
		m_goalAnimator.CrossFade(m_goalLowerDown.name, 0.5f);
		m_goalAnimVariator.SetSpeed(1);

		for (int i = 0; i < m_collidersToEnableAfterWin.Length; i++)
		{
			m_collidersToEnableAfterWin[i].enabled = true;
		}

		m_bossDeathCollider.enabled = false;

		AudioManager.Instance.PlayMusic(m_musicAfterWin);

		ReportMissionProgress();
		yield return new WaitForSeconds(2);
		// After the two-second wait, unparenting keeps the goal where it is if its former parent
		// moves afterwards.
		m_goalGameObject.transform.parent = null;
	}

	void FinishLevel()
	{
		GameManager.Instance.OnLevelCompleted();
	}

	void ReportMissionProgress()
	{
		MissionManager.Instance.ReportProgress(new MissionDefinition(MissionType.Defeat, MissionSubType.Defeat_Boss), 1);
	}

	IEnumerator HammerSequence()
	{
		m_prevSpeed = m_bossAI.GetSpeed();
		m_bossAI.SetSpeed(0);
		m_bossController.Shake();

		m_hammerAnimator.Play(m_hammerHitClip.name);
		m_hammerTrigger.Trigger();

		yield return new WaitForSeconds(3);

		// The weight, hammer and boss are reset only while hits remain. The weight stays kinematic
		// while its animation returns it, then falls freely again after 3 seconds.
		if (m_hitsNeeded > 0)
		{
			m_weightRigidbody.isKinematic = true;
			m_weightAnimator.Play();
	
			m_hammerAnimator.Play(m_hammerRechargeClip.name);
	
			if (!m_bossHit)
			{
				m_bossController.Walk();
				m_bossAI.SetSpeed(m_prevSpeed);
			}
	
			yield return new WaitForSeconds(3);
	
			m_weightRigidbody.isKinematic = false;
			m_bossHit = false;
		}
	}
}

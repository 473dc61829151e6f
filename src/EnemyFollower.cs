/*
 * Moves an enemy with a NavMeshAgent toward the player or another target. Update chooses the
 * destination and speed each frame, and the UpdatePath coroutine sends that destination to the
 * agent every 0.3 seconds. The enemy can return home when the target is out of range and can speed
 * up when the target is far away. Optional hitpoint data turns hits into a pause or into death.
 * Idle and follow audio and animations switch on whether the agent is moving, and on revive the
 * enemy returns to a saved position.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections;
using UnityEngine.Events;
using UnityEngine.EventSystems;

[RequireComponent(typeof(NavMeshAgent))]
public class EnemyFollower : MonoBehaviour {
    public System.Action OnGetHit;
    public System.Action OnDeath;

    [Header("Initialization")]
    public bool m_initializeOnStart = true;
    public bool m_useRevive = true;

    [Tooltip("If not set, Target is Player")]
    public Transform m_chaseTarget;
    [Header("Chase Parameters")]
    public float m_speed = 1f;

    [Header("Distance Parameters")]
    public bool m_useDistanceChasing = true;
    public float m_chaseDistance = 5f;

    [Header("Speed Up Parameters")]
    public bool m_useSpeedUp;
    public float m_speedUpDistance = 10f;
    public float m_speedMultiplier = 2f;
    /// <summary>
    /// This is the base speed that SpeedUp multiplies. Start copies it from m_speed.
    /// </summary>
    float m_origSpeed;

    [Header("Hitpoint Parameters (optional)")]
    public HitpointData m_hitpointData;
    public bool m_destroyObstaclesOnCollect;
    public Collider[] m_obstacles;
    public float m_delayOnHit = 2f;
    public GameObject[] m_disableObjectsOnDeath;

    [Header("Audio Parameters (optional)")]
    public AudioClipData m_idleAudio;
    public AudioClipData m_followerAudio;

    AudioSource m_idleAudioSource;
    AudioSource m_followerAudioSource;

    [Header("Animation Parameters (optional)")]
    public Animation m_animParent;
    public AnimationClip m_clipIdle;
    public AnimationClip m_clipFollow;
    public AnimationClip m_clipGetHit;
    public AnimationClip m_clipDie;

    [Header("Custom Events (optional)")]
    public EventTrigger.TriggerEvent m_customEventOnDeath;

    Transform m_moveTarget;
    NavMeshAgent m_agent;

    Vector3 m_origPosition;
    /// <summary>
    /// Chase, the external-target coroutine and ResetTargetToOrigin write this field. Only
    /// UpdatePath pushes it to the agent.
    /// </summary>
    Vector3 m_destination;

    Vector3 m_revivePosition;
    Quaternion m_reviveRotation;

    bool m_active;
    bool m_isDead;

    float m_pathUpdateInterval = 0.3f;
    /// <summary>
    /// The revive point is saved only while the player is farther away than this distance.
    /// </summary>
    float m_maxDistanceToPlayerToSaveRevivePoint = 15f;

    float m_moveCheckInterval = 0.1f;
    float m_moveCheckTimer;

    Coroutine m_externalTargetRoutine;

    public bool IsMoving { private set; get; }
    public bool IsChasing { private set; get; }

    /// <summary>
    /// Start must run before InitializeChase, because it fetches m_agent and m_moveTarget. The
    /// agent stays disabled until chasing is initialized.
    /// </summary>
    private void Start() {
        m_moveTarget = SingletonBehaviour<PlayerCharacter>.Instance.transform;

        if (m_chaseTarget) {
            m_moveTarget = m_chaseTarget;
        }

        m_agent = GetComponent<NavMeshAgent>();
        m_agent.enabled = false;

        m_origPosition = transform.position;
        m_destination = m_moveTarget.position;

        m_origSpeed = m_speed;

        if (m_initializeOnStart) {
            InitializeChase();
        }
    }

    private void OnEnable() {
        GameManager.OnRevive += OnRevive;
    }

    private void OnDisable() {
        GameManager.OnRevive -= OnRevive;
    }

    private void OnDrawGizmos() {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, m_chaseDistance);

        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, m_speedUpDistance);

        Gizmos.color = Color.cyan;
        Gizmos.DrawWireSphere(transform.position, m_maxDistanceToPlayerToSaveRevivePoint);
    }

    /// <summary>
    /// If hitpoint data uses speed values, the speed of the current hitpoint entry replaces
    /// m_speed. The revive point starts at the current transform.
    /// </summary>
    public void InitializeChase() {
        m_agent.enabled = true;
        m_active = true;

        SetSpeed(m_speed);

        m_revivePosition = transform.position;
        m_reviveRotation = transform.rotation;

        if (m_idleAudio.IsValid) {
            m_idleAudioSource = SingletonBehaviour<AudioManager>.Instance.PlaySFX(m_idleAudio, transform, true);
        }

        // The follower source is created only once and stopped right away, so UpdateAudio starts
        // it only when the enemy moves.
        if (m_followerAudio.IsValid && m_followerAudioSource == null) {
            m_followerAudioSource = SingletonBehaviour<AudioManager>.Instance.PlaySFX(m_followerAudio, transform, true);
            m_followerAudioSource.Stop();
        }

        CrossFadeAnimation(m_clipIdle);

        if (m_hitpointData) {
            m_hitpointData.Initialize();

            if (m_hitpointData.UseSpeedValues) {
                SetSpeed(m_hitpointData.GetCurrentHitpointData().Speed);
            }
        }

        m_destination = m_moveTarget.position;
        StartCoroutine(UpdatePath());

        IsChasing = true;
    }

    private void Update() {
        // The agent is enabled each frame only while the enemy is active and the game is in the
        // Ingame state, so pausing or ending the game freezes it. This check still runs after
        // death.
        m_agent.enabled = m_active && SingletonBehaviour<GameManager>.Instance.GameState == GameState.Ingame;

        // A speed of at least 0.1 counts as moving. This flag drives both the audio and the
        // animation switching.
        IsMoving = (m_agent.velocity.magnitude >= 0.1f);

        // Once dead, the enemy skips audio, revive saving and chasing.
        if (m_isDead) {
            return;
        }

        UpdateAudio();

        SaveRevivePosition();

        if (!m_active) {
            return;
        }

        Chase();
        SpeedUp();

        MoveCheck();
    }

    /// <summary>
    /// Any earlier external-target routine is stopped first, so only one copies a position into
    /// m_destination. The target also becomes m_moveTarget, so Chase and SpeedUp measure their
    /// distances to it.
    /// </summary>
    public void SetTargetExternally(Transform target) {
        if(m_externalTargetRoutine != null ) {
            StopCoroutine(m_externalTargetRoutine);
        }

        m_externalTargetRoutine = StartCoroutine(ExternalTarget(target));
        m_moveTarget = target;
    }

    /// <summary>
    /// The routine is stopped and the destination is set to the start position, but m_moveTarget is
    /// left unchanged.
    /// </summary>
    public void ResetTargetToOrigin() {
        if (m_externalTargetRoutine != null) {
            StopCoroutine(m_externalTargetRoutine);
        }

        m_destination = m_origPosition;
    }

    /// <summary>
    /// Copies the target's position every frame until the routine is stopped.
    /// </summary>
    private IEnumerator ExternalTarget(Transform target) {
        while (true) {
            m_destination = target.position;
            yield return null;
        }
    }

    private void SaveRevivePosition() {
        float distanceToPlayer = (SingletonBehaviour<PlayerCharacter>.Instance.transform.position - transform.position).magnitude;

        if(distanceToPlayer > m_maxDistanceToPlayerToSaveRevivePoint) {
            m_revivePosition = transform.position;
            m_reviveRotation = transform.rotation;
        }
    }

    /// <summary>
    /// Without distance chasing, the enemy always follows the target. With it, for example with a
    /// chase distance of 5, a target 6 units away sends the enemy back to its start position, and a
    /// target 4 units away is followed.
    /// </summary>
    private void Chase() {
        if(!m_useDistanceChasing) {
            m_destination = m_moveTarget.position;
            return;
        }

        float distance = (m_moveTarget.position - transform.position).magnitude;

        if(distance > m_chaseDistance) {
            m_destination = m_origPosition;
        } else {
            m_destination = m_moveTarget.position;
        }
    }

    /// <summary>
    /// For example, with a base speed of 1 and a multiplier of 2, a target more than 10 units away
    /// gives speed 2. Otherwise the speed is 1. This overwrites whatever speed was set before,
    /// every frame.
    /// </summary>
    private void SpeedUp() {
        if(!m_useSpeedUp) {
            return;
        }

        float distance = (m_moveTarget.position - transform.position).magnitude;

        if(distance > m_speedUpDistance) {
            SetSpeed(m_origSpeed * m_speedMultiplier);
        } else {
            SetSpeed(m_origSpeed);
        }
    }

    /// <summary>
    /// The timer also grows while the enemy is not chasing, so the first check after chasing
    /// resumes happens on the next frame. When no idle clip exists and the enemy is not moving, the
    /// animation is stopped.
    /// </summary>
    private void MoveCheck() {
        m_moveCheckTimer += Time.deltaTime;

        if(!IsChasing){
            return;
        }

        if (m_moveCheckTimer >= m_moveCheckInterval) {
            m_moveCheckTimer = 0;
            if (IsMoving) {
                CrossFadeAnimation(m_clipFollow);
            } else if(m_clipIdle) {
                CrossFadeAnimation(m_clipIdle);
            } else if(m_animParent) {
                m_animParent.Stop();
            }
        }
    }

    private void UpdateAudio() {
        if (IsMoving) {
            if(m_followerAudioSource && !m_followerAudioSource.isPlaying) {
                m_followerAudioSource.Play();
            }

            if(m_idleAudioSource) {
                m_idleAudioSource.Stop();
            }
        } else {
            if (m_idleAudioSource && !m_idleAudioSource.isPlaying) {
                m_idleAudioSource.Play();
            }

            if (m_followerAudioSource) {
                m_followerAudioSource.Stop();
            }
        }
    }

    /// <summary>
    /// With m_useRevive off, the enemy stays where it is when the player revives.
    /// </summary>
    private void OnRevive() {
        if(!m_useRevive) {
            return;
        }

        transform.position = m_revivePosition;
        transform.rotation = m_reviveRotation;
    }

    /// <summary>
    /// Without hitpoint data, any hit kills the enemy. Otherwise, hits on dead data are ignored.
    /// Death comes only when CurrentHitpoint falls below zero after the hit; a result of exactly
    /// zero plays the hit sequence.
    /// </summary>
    public void GetHit() {
        if(!m_hitpointData) {
            StartCoroutine(DieSequence());
            return;
        }

        if (m_hitpointData.IsDead) {
            return;
        }

        m_hitpointData.GetHit();

        if (m_hitpointData.CurrentHitpoint < 0) {
            StartCoroutine(DieSequence());
        } else {
            StartCoroutine(GetHitSequence());
        }
    }

    /// <summary>
    /// A null clip is skipped, so optional clips can be left empty. m_animParent must be set
    /// whenever any clip is assigned.
    /// </summary>
    private void CrossFadeAnimation(AnimationClip anim) {
        if (anim) {
            m_animParent.CrossFade(anim.name, 0.1f);
        }
    }

    public void SetActive(bool active) {
        m_active = active;
    }

    private void SetNewSpeedValues(float speed) {
        m_origSpeed = speed;
        m_speed = speed;
    }

    /// <summary>
    /// This is reached only when hitpoint data exists, so the data is not null-checked here.
    /// </summary>
    private IEnumerator GetHitSequence() {
        IsChasing = false;
        m_active = false;
        SetSpeed(0);
        CrossFadeAnimation(m_clipGetHit);

        if(OnGetHit != null) {
            OnGetHit.Invoke();
        }

        yield return new WaitForSeconds(m_delayOnHit);

        // A hit that killed the enemy during the delay leaves it stopped.
        if (m_isDead) {
            yield break;
        }

        if(m_hitpointData.UseSpeedValues) {
            SetSpeed(m_hitpointData.GetCurrentHitpointData().Speed);
        } else {
            // Without speed values, m_speed is restored, and it may differ from the speed set by
            // SpeedUp before the hit.
            SetSpeed(m_speed);
        }

        CrossFadeAnimation(m_clipIdle);

        IsChasing = true;
        m_active = true;
    }

    private IEnumerator DieSequence() {
        IsChasing = false;
        m_active = false;

        // Setting m_isDead makes Update skip everything except the agent toggle and the IsMoving
        // check from then on. Every element of m_disableObjectsOnDeath must be non-null.
        m_isDead = true;
        if (m_idleAudioSource) {
            m_idleAudioSource.Stop();
        }

        if (m_followerAudioSource) {
            m_followerAudioSource.Stop();
        }

        for (int i = 0; i < m_disableObjectsOnDeath.Length; i++) {
            m_disableObjectsOnDeath[i].SetActive(false);
        }

        SetSpeed(0);
        CrossFadeAnimation(m_clipDie);

        if(OnDeath != null) {
            OnDeath.Invoke();
        }

        // The custom event fires one second after death. It receives a PointerEventData built from
        // the current EventSystem because TriggerEvent expects an event-data argument.
        yield return new WaitForSeconds(1f);

        if(m_customEventOnDeath != null) {
            PointerEventData data = new PointerEventData(EventSystem.current);
            m_customEventOnDeath.Invoke(data);
        }
    }

    /// <summary>
    /// Obstacles are matched by reference. The matched collider is disabled so it cannot hit again,
    /// and only the first match is handled.
    /// </summary>
    private void OnTriggerEnter(Collider col) {
        for (int i = 0; i < m_obstacles.Length; i++) {
            if (m_obstacles[i] == col) {
                GetHit();
                col.enabled = false;

                if (m_destroyObstaclesOnCollect) {
                    Destroy(m_obstacles[i].gameObject);
                }
                return;
            }
        }
    }

    private IEnumerator UpdatePath() {
        while (true) {
            // The destination is skipped while the agent is disabled, for example when the game is
            // not Ingame, and sent again on the next tick.
            if (m_agent.isActiveAndEnabled) {
                m_agent.SetDestination(m_destination);
            }
            yield return new WaitForSeconds(m_pathUpdateInterval);
        }
    }

    public void SetSpeed(float speed) {
        m_agent.speed = speed;
    }

    public float GetSpeed() {
        return m_agent.speed;
    }
}

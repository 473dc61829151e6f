/*
 * Runs a boss fight in which each hit either glides the boss back to a stored start pose or, once
 * its hitpoints fall below zero, plays the win sequence. BossGetHit is the entry point: it turns
 * the trap off, disables the death collider and starts one of two coroutines. LerpBossToOrigin
 * turns the collider back on when it ends, while FinishSequence keeps it off. Update makes the
 * cheese objects pickable only while the trap flag is false.
 */
using System.Collections;
using UnityEngine;

public class PuzzleBoss002Manager : MonoBehaviour
{
    [Header("Boss parameters")]
    public EnemyFollower m_bossAI;
    public Transform m_origin;
    private Vector3 m_origPosition;
    private Quaternion m_origRotation;
    public Transform m_animParent;
    public Collider m_bossDeathCollider;

    [Header("Goal parameters")]
    public Animation m_goalAnimator;
    public VariateAnimationSpeed m_goalAnimVariator;
    public AnimationClip m_goalLowerDown;
    public GameObject m_goalGameObject;

    [Header("Misc")]
    public AudioClipData m_musicAfterWin;
    public CameraEventSequence m_endSequence;
    public GameObject m_rope;
    bool m_trapIsActive;

    public CarriableObject[] m_cheeseObjects;

    #region Unity Methods
    void Start()
    {
        // The origin pose is captured once here, so the glide aims at where m_origin stood at
        // Start, not where it is later.
        m_origPosition  = m_origin.position;
        m_origRotation  = m_origin.rotation;
    }
    #endregion

    #region Public
    public void BossGetHit()
    {
        m_bossAI.GetHit();
        m_bossAI.ResetTargetToOrigin();
        SetTrapActive(false);
        m_bossDeathCollider.enabled = false;
        
        // A hitpoint count of exactly zero still takes the return path. Only a negative count ends
        // the fight.
        if (m_bossAI.m_hitpointData.CurrentHitpoint >= 0)
            StartCoroutine(LerpBossToOrigin());
        else
            StartCoroutine(FinishSequence());
    }

    public void SetTrapActive(bool active)
    {
        m_trapIsActive = active;
    }

    #endregion
    #region Update Methods
    void Update()
    {
        for (int i = 0; i < m_cheeseObjects.Length; ++i) {
            if (m_cheeseObjects[i] != null) {
                m_cheeseObjects[i].SetPickable(!m_trapIsActive);
            }
        }
    }

    #endregion
    #region Coroutines
    IEnumerator LerpBossToOrigin()
    {

        m_bossAI.SetSpeed(0);   // Stop the movement
        m_bossAI.ResetTargetToOrigin();
        yield return new WaitForSeconds(2f);

        float time      = 3.0f;
        float t         = 0;
        Transform bossT = m_bossAI.transform;

        // t grows by deltaTime / 3 each frame, so the loop lasts about three seconds. Each frame
        // moves the boss the fraction t of its remaining distance, so it closes in faster as t
        // nears 1.
        while (t < 1) {
            bossT.position      = Vector3.Lerp(bossT.position, m_origPosition, t);
            bossT.rotation      = Quaternion.Lerp(bossT.rotation, m_origRotation, t);

            Vector3 newEuler    = new Vector3(0f, 180f, 0f);
            m_animParent.localEulerAngles = Vector3.Lerp(m_animParent.localEulerAngles, newEuler, t);

            t             += (Time.deltaTime / time);
            yield return null;
        }

        // The death collider stays off through the 2 second wait and the glide, and only comes
        // back here.
        m_bossDeathCollider.enabled = true;
    }

    IEnumerator FinishSequence()
    {
        // Boss death actions
        SingletonBehaviour<PlayerCharacter>.Instance.StopForceMove();
        // Input stays off until the end of this coroutine, about 4.5 seconds of waits.
        SingletonBehaviour<UserInput>.Instance.SetInputEnabled(false);
        yield return new WaitForSeconds(1f);

        m_endSequence.Activate();
        yield return new WaitForSeconds(0.5f);

        m_goalAnimator.Play(m_goalLowerDown.name);
        m_goalAnimVariator.SetSpeed(1f);

        m_bossDeathCollider.enabled = false;
        SingletonBehaviour<AudioManager>.Instance.PlayMusic(m_musicAfterWin);
        ReportMissionProgress();

        yield return new WaitForSeconds(3f);

        m_rope.SetActive(false);
        m_goalGameObject.transform.parent = null;
        SingletonBehaviour<UserInput>.Instance.SetInputEnabled(true);
    }

    void ReportMissionProgress()
    {
        MissionManager.Instance.ReportProgress(new MissionDefinition(MissionType.Defeat, MissionSubType.Defeat_Boss, 0, 1), 1);
    }

    #endregion
}

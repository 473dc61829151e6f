/*
 * Runs the level's finish sequence. On start it makes the listed rigidbodies kinematic and, if any
 * friend objects are assigned, leaves exactly one of them active. While enabled, Trigger listens
 * to the animation proxy's event. The first Trigger releases the rigidbodies with an explosion
 * force and starts a two-second wait, after which FinishLevel plays the optional win effects,
 * reports mission progress and tells the GameManager the level is complete. The public PlaySound
 * and PlayFireworks methods each play one clip, some also a particle system, and are not called
 * anywhere in this file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Handles the end of the level.
/// </summary>
public class LevelGoal : MonoBehaviour
{
    /// <summary>
    /// One-way latch set by the first Trigger so later calls return early; nothing in this file
    /// clears it.
    /// </summary>
    private bool m_activated;

    /// <summary>
    /// Held kinematic from Start until Trigger, so they stay in place until the goal is reached.
    /// </summary>
    public Rigidbody[] m_physicObjects;
    /// <summary>
    /// Its OnEventPlayed event calls Trigger for as long as this component is enabled.
    /// </summary>
    public AnimationEventProxy m_animProxy;

    [Header("Goal Sequence:")]
    public Animation m_goalSequenceAnimation;
    public AudioClipData m_goalWhohooClip;
    public AudioClipData m_goalPlayerChargeClip;
    public AudioClipData m_goalBreakClip;
    public AudioClipData m_goalFireworks01Clip;
    public AudioClipData m_goalFireworks02Clip;
    public AudioClipData m_goalFireworks03Clip;
    public ParticleSystem m_DustParticle01;
    public ParticleSystem m_goalFireworksParticle01;
    public ParticleSystem m_goalFireworksParticle02;
    public ParticleSystem m_goalFireworksParticle03;

    public Animation m_goalWinAnimation;
    public GameObject m_heartParticles;
    public GameObject[] m_friends; // one friend is shown at random

    private void Start()
    {
        Debug.Log("dev debug LevelGoal::start method exectued...");

        // A null element would throw here and stop the rest of Start, so friend selection would
        // not run.
        for (int i = 0; i < m_physicObjects.Length; i++)
        {
            m_physicObjects[i].isKinematic = true;
        }
        // Guarded because Random.Range(0, 0) returns 0 and indexing an empty array would throw.
        if (m_friends.Length != 0)
        {
            SelectFriends();
        }
    }

    private void SelectFriends()
    {
        Debug.Log("dev debug LevelGoal::SelectFriends method exectued, this.m_friends.length=" + this.m_friends.Length);
        // Every friend is switched off first, so only the chosen one stays active whatever the
        // scene had enabled.
        for (int i = 0; i < this.m_friends.Length; i++)
        {
            this.m_friends[i].SetActive(false);
        }

        // The int overload excludes the upper bound, so with 3 friends the index is 0, 1 or 2.
        int rndFriendIndex = UnityEngine.Random.Range(0, this.m_friends.Length);
        this.m_friends[rndFriendIndex].SetActive(true);
    }

    private void OnEnable()
    {
        Debug.Log("dev debug LevelGoal::OnEnable method exectued");
        // Subscribing here and removing the handler in OnDisable keeps handlers from stacking when
        // the object is toggled.
        m_animProxy.OnEventPlayed += Trigger;
    }

    private void OnDisable()
    {
        Debug.Log("dev debug LevelGoal::OnDisable method exectued");
        m_animProxy.OnEventPlayed -= Trigger;
    }

    private void FinishLevel()
    {
        Debug.Log("dev debug LevelGoal::FinishLevel method exectued");
        // These null checks make the win animation and the heart particles optional.
        if (m_goalWinAnimation != null)
        {
            m_goalWinAnimation.Play();
        }
        if (m_heartParticles != null)
        {
            m_heartParticles.SetActive(true);
        }

        // Mission progress is reported before the GameManager is told the level is complete.
        ReportMissionProgress();
        GameManager.Instance.OnLevelCompleted();
    }

    public void Trigger()
    {
        Debug.Log("dev debug LevelGoal::Trigger method exectued");
        if (m_activated)
        {
            return;
        }

        m_activated = true;
        for (int i = 0; i < m_physicObjects.Length; i++)
        {
            m_physicObjects[i].isKinematic = false;
            // Force 250 and radius 20, centred 3 units in front of the goal; bodies farther than
            // 20 units from that point get no push.
            m_physicObjects[i].AddExplosionForce(250f, transform.position + transform.forward.normalized * 3f, 20f);
        }

        // Unity stops the coroutine if this GameObject is deactivated before the 2 seconds pass,
        // and FinishLevel then does not run.
        StartCoroutine(EndSequence());
    }

    private IEnumerator EndSequence()
    {
        Debug.Log("dev debug LevelGoal::EndSequence method exectued");
        yield return new WaitForSeconds(2f);
        FinishLevel();
    }

    private void ReportMissionProgress()
    {
        Debug.Log("dev debug LevelGoal::ReportMissionProgress method exectued");
        // Adds one unit of progress toward FinishLevel missions.
        MissionManager.Instance.ReportProgress(new MissionDefinition(MissionType.FinishLevel, MissionSubType.None, 0, 1f), 1);
    }

    public void PlaySoundWohoo()
    {
        Debug.Log("dev debug LevelGoal::PlaySoundWohoo method exectued");
        // Uses the overload without a position, unlike the other clips in this file, which play at
        // the goal's position.
        AudioManager.Instance.PlaySFX(m_goalWhohooClip, false);
    }

    public void PlaySoundBreakCage()
    {
        Debug.Log("dev debug LevelGoal::PlaySoundBreakCage method exectued");
        AudioManager.Instance.PlaySFX(m_goalBreakClip, transform.position, false);

        // Play Cage Destory Particle Effect
        PlayDustParticle();
    }

    public void PlaySoundPlayerCharge()
    {
        Debug.Log("dev debug LevelGoal::PlaySoundPlayerCharge method exectued");
        AudioManager.Instance.PlaySFX(m_goalPlayerChargeClip, transform.position, false);
    }

    public void PlayFireworks01()
    {
        Debug.Log("dev debug LevelGoal::PlayFireworks01 method exectued");
        AudioManager.Instance.PlaySFX(m_goalFireworks01Clip, transform.position, false);
        m_goalFireworksParticle01.Play();
    }

    public void PlayFireworks02()
    {
        Debug.Log("dev debug LevelGoal::PlayFireworks02 method exectued");
        AudioManager.Instance.PlaySFX(m_goalFireworks02Clip, transform.position, false);
        m_goalFireworksParticle02.Play();
    }

    public void PlayFireworks03()
    {
        Debug.Log("dev debug LevelGoal::PlayFireworks03 method exectued");
        AudioManager.Instance.PlaySFX(m_goalFireworks03Clip, transform.position, false);
        m_goalFireworksParticle03.Play();
    }

    public void PlayDustParticle()
    {
        Debug.Log("dev debug LevelGoal::PlayDustParticle method exectued");
        // Play Cage Destory Particle Effect
        m_DustParticle01.Play();
    }
}

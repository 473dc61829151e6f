/*
 * Makes a physics prop react to collisions. Start stores the starting pose and waits 0.2 s before
 * enabling reactions and, where MissionManager allows, creating a mission star above the prop.
 * Every accepted collision hides or shows the configured objects. A player hit also unparents the
 * configured parts, reports mission progress, fires the custom events, plays a sound and pushes
 * the prop away from the player. Other hits only play a sound, and report progress when they are
 * faster than 3. The flag m_canAct gates all reactions and also serves as the sound cooldown. When
 * m_rewindOnRevive is set, the revive event restores the stored pose and the hidden and shown
 * objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Each physic object should be on its own layer and hit only the ground layer.
/// Lays the foundation for badge activation.
/// </summary>
[RequireComponent(typeof(Collider))]
[RequireComponent(typeof(Rigidbody))]
public class PhysicObject : MonoBehaviour
{
    /// <summary>
    /// Decides whether OnRevive is subscribed to GameManager.OnRevive while this component is
    /// enabled.
    /// </summary>
    public bool m_rewindOnRevive;

    [Space(20.0f)]
    [Header("Requires a non-trigger collider and a rigidbody. Activates on Player-collision.")]
    [Space(20.0f)]
    public GameObject[] m_objectsToHideOnCollision;
    public GameObject[] m_objectsToShowOnCollision;
    [Space(20.0f)]
    public AudioClipDataList m_collisionAudio;

    public MissionSubType m_missionObjectType;
    public Transform m_missionStarParent;
    /// <summary>
    /// Star returned by MissionManager; it stays null when this object is not valid for a star, and
    /// mission progress is then never reported.
    /// </summary>
    private GameObject m_missionStar;

    public Transform[] m_unparentTransformsOnCollision;

    public EventTrigger.TriggerEvent m_customEventsOnCollision;

    private Rigidbody m_rb;

    /// <summary>
    /// False during the first 0.2 s and during each sound cooldown; OnCollisionEnter ignores every
    /// collision while it is false.
    /// </summary>
    private bool m_canAct;

    private Vector3 m_startPos;
    private Quaternion m_startRot;

    public float m_impactMultiplier = 1.0f;

    public float m_minDelayBetweenAudioClips = 0.5f;

    /// <summary>
    /// Latch that lets ReportMissionProgress act at most once; OnRevive does not clear it.
    /// </summary>
    private bool m_activated;
    public float m_missionStarOffset = 3;

    private IEnumerator Start()
    {
        m_rb = GetComponent<Rigidbody>();

        // The pose is captured before the delay, so a revive restores where the object stood when
        // the scene started.
        m_startPos = transform.position;
        m_startRot = transform.rotation;

        // Safety delay for scenes with lots of physics
        yield return new WaitForSeconds(0.2f);

        m_canAct = true;
        Initialize();
    }

    private void OnEnable()
    {
        if (m_rewindOnRevive)
        {
            GameManager.OnRevive += OnRevive;
        }
    }

    private void OnDisable()
    {
        if (m_rewindOnRevive)
        {
            GameManager.OnRevive -= OnRevive;
        }
    }

    private void Initialize()
    {
        if (MissionManager.Instance.IsValidForMissionStar(MissionType.Physics, m_missionObjectType))
        {
            CreateMissionStar();
        }
    }

    private void CreateMissionStar()
    {
        m_missionStar = MissionManager.Instance.CreateMissionStar(MissionType.Physics, m_missionObjectType);
        m_missionStar.transform.position = transform.position;
        // The star is raised straight up from the object's position, e.g. an object at y = 1 with
        // an offset of 3 puts the star at y = 4.
        m_missionStar.transform.position += new Vector3(0, m_missionStarOffset, 0);

        // Parent the star to other object if it has a valid reference... ex.: a fence that will be destroyed with the main object; else to this object's parent.
        if (m_missionStarParent == null)
        {
            m_missionStarParent = transform.parent;
        }
        m_missionStar.transform.parent = m_missionStarParent;
    }

    private void OnRevive()
    {
        transform.position = m_startPos;
        transform.rotation = m_startRot;
        // Only linear velocity is cleared here; angular velocity is left as it was.
        m_rb.velocity *= 0;

        // Reverses TriggerCollision so the objects look as they did before the hit.
        for (int i = 0; i < m_objectsToHideOnCollision.Length; i++)
        {
            m_objectsToHideOnCollision[i].SetActive(true);
        }

        for (int i = 0; i < m_objectsToShowOnCollision.Length; i++)
        {
            m_objectsToShowOnCollision[i].SetActive(false);
        }
    }

    private void OnCollisionEnter(Collision col)
    {
        if(!m_canAct)
        {
            return;
        }

        // The hide and show swap runs for any collision, not only a collision with the player.
        TriggerCollision();

        if (col.collider.tag == "Player")
        {
            Collide(col);
        }
        else
        {
            PlayRandomAudioClip(col);
        }

        // A relative speed above 3 counts as a hit for the mission, so light touches do not; the
        // latch in ReportMissionProgress stops double reporting after a player hit.
        if (col.relativeVelocity.magnitude > 3)
        {
            ReportMissionProgress();
        }
    }

    private void TriggerCollision()
    {
        for (int i = 0; i < m_objectsToHideOnCollision.Length; i++)
        {
            m_objectsToHideOnCollision[i].SetActive(false);
        }

        for (int i = 0; i < m_objectsToShowOnCollision.Length; i++)
        {
            m_objectsToShowOnCollision[i].SetActive(true);
        }
    }

    private void PlayRandomAudioClip(Collision col, bool ignoreVelocity = false)
    {
        // No sound is played and no cooldown starts when there are no clip sets, or while m_canAct
        // is false.
        if (m_collisionAudio == null || m_collisionAudio.Sets.Length <= 0 || !m_canAct)
        {
            return;
        }

        float velocity = 100;
        if (!ignoreVelocity)
        {
            velocity = col.relativeVelocity.magnitude;
        }

        PlayAudioClip(velocity);
    }

    private void PlayAudioClip(float velocity)
    {
        AudioManager.Instance.PlaySFX(m_collisionAudio.GetRandomClipSet(), transform.position, false);
        // Just a dubble check as it can be a race condition with the graph editor event system
        if (gameObject.activeInHierarchy)
        {
            // Unity will not start a coroutine on an inactive object, so the cooldown is skipped
            // when the object has already been switched off.
            StartCoroutine(AudioDelay());
        }
    }
    
    private IEnumerator AudioDelay()
    {
        // While this cooldown runs, every collision reaction is blocked, not only sound, e.g. for
        // 0.5 s at the default delay.
        m_canAct = false;
        yield return new WaitForSeconds(m_minDelayBetweenAudioClips);
        m_canAct = true;
    }

    private void Collide(Collision col)
    {
        m_canAct = true;

        // Unparent assigned parts
        for (int i = 0; i < m_unparentTransformsOnCollision.Length; i++)
        {
            // Detached parts move to the scene root and stop following this body.
            m_unparentTransformsOnCollision[i].parent = null;
        }

        ReportMissionProgress();

        StartCustomEvents();

        PlayRandomAudioClip(col, true);

        AddImpulse();
    }

    private void AddImpulse()
    {
        // The direction runs from the player to this object and is normalised, so the impulse's
        // size is exactly m_impactMultiplier and the resulting speed change depends on the
        // rigidbody's mass.
        Vector3 dir = (transform.position - PlayerCharacter.Instance.transform.position).normalized;
        m_rb.AddForce(dir * m_impactMultiplier, ForceMode.Impulse);
    }

    private void ReportMissionProgress()
    {
        if (m_activated)
        {
            return;
        }

        // Progress is counted only when a star exists, but the latch is set in both cases.
        if (m_missionStar != null)
        {
            m_missionStar.GetComponent<MissionStar>().Hide();
            MissionManager.Instance.ReportProgress(new MissionDefinition(MissionType.Physics, m_missionObjectType, 0, 1f), 1);
        }

        m_activated = true;
    }

    private void StartCustomEvents()
    {
        if (m_customEventsOnCollision == null)
        {
            return;
        }

        // TriggerEvent needs event data, so a new PointerEventData is built on the current
        // EventSystem.
        PointerEventData pointerEventData = new PointerEventData(EventSystem.current);
        m_customEventsOnCollision.Invoke(pointerEventData);
    }
}

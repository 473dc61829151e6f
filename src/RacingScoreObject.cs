/*
 * Awards race points once when the player runs into this object, then either knocks it away with
 * physics or bursts it with an explosion effect. Every collision or trigger enter goes through
 * Trigger, which always tries a throttled collision sound but continues only for the player, and
 * only the first time. On that first hit it hides the listed objects, adds points, plays the score
 * sound and UI animation, fires the custom events, then calls Hit or Break by m_type.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RacingScoreObject : MonoBehaviour
{
    /// <summary>
    /// Invoked only from Break, so listeners hear of it only for Type.Destroy objects.
    /// </summary>
    public System.Action OnDestroy;

    public enum Type
    {
        Physics,
        Destroy,
    }

    public Type m_type;
    public int m_points;
    public AudioClipData m_scoreAudio;
    public GameObject[] m_objectsToHideOnCollision;
    public AudioClipDataList m_collisionAudio;

    Rigidbody m_rb;
    float m_audioTimer;
    [Header("Only used for Type Physics")]
    public float m_impactMultiplier = 1.0f;
    float m_minDelayBetweenAudioClips = 0.5f;

    [Header("Only used for Type Destroy")]
    public ExplosionEffect m_explosionEffectPrefab;
    /// <summary>
    /// Created in Start and parented to this object, so it moves with it until Break.
    /// </summary>
    ExplosionEffect m_explosionEffect;

    [Header("Custom Events (optional)")]
    public EventTrigger.TriggerEvent m_customEvents;

    bool m_activated = false;

    float m_destroyAfterSeconds = 5f; // Audio + FX + "make disappear"

    // Use this for initialization
    void Start()
    {
        // Starting at infinity lets the first collision sound play without waiting out the delay.
        m_audioTimer = Mathf.Infinity;

        if (m_type == Type.Destroy) {
            InitializeDestroy();
        }
        else if (m_type == Type.Physics) {
            InitializePhysics();
        }
    }

    void InitializeDestroy()
    {
        GameObject gObj = Instantiate(m_explosionEffectPrefab.gameObject, transform.position, Quaternion.identity);
        gObj.transform.parent = gameObject.transform;
        m_explosionEffect = gObj.GetComponent<ExplosionEffect>();
    }

    void InitializePhysics()
    {
        m_rb = GetComponent<Rigidbody>();
    }

    void OnCollisionEnter(Collision col)
    {
        Trigger(col.gameObject);
    }

    void OnTriggerEnter(Collider col)
    {
        Trigger(col.gameObject);
    }

    void Trigger(GameObject colObject)
    {
        PlayRandomAudioClip();

        // Activate only once per round if trigger was colliding with player
        if (colObject.tag != "Player")
            return;

        if (m_activated)
            return;

        // Instead of calling Deactivate here we hide them by concept
        // Otherwise Trigger might be called multiple times causing several points and custom events/audio
        foreach (GameObject gObj in m_objectsToHideOnCollision) {
            gObj.SetActive(false);
        }

        m_activated = true;

        AddPoints();
        SingletonBehaviour<AudioManager>.Instance.PlaySFX(m_scoreAudio, false);
        SingletonBehaviour<IngameUIManager>.Instance.DeathCauseEffect.AnimateRacingObject(m_points);
        StartCustomEvents();

        if (m_type == Type.Physics) {
            Hit();
        }
        else if (m_type == Type.Destroy) {
            Break();
        }
    }

    void AddPoints()
    {
        SingletonBehaviour<GameManager>.Instance.AddPoints(m_points);
    }

    void Hit()
    {
        // The push points from the player to this object. Its impulse strength equals
        // m_impactMultiplier, because the direction is normalized.
        Vector3 direction = (transform.position - SingletonBehaviour<PlayerCharacter>.Instance.transform.position).normalized;
        m_rb.AddForce(direction * m_impactMultiplier, ForceMode.Impulse);

        // The object is removed m_destroyAfterSeconds later, whether or not it has come to rest.
        Destroy(gameObject, m_destroyAfterSeconds);
    }

    void Break()
    {
        m_explosionEffect.Play();

        if (OnDestroy != null)
            OnDestroy();

        // The explosion is unparented so it keeps playing after this object is disabled below.
        m_explosionEffect.transform.parent = null;
        // Disabling also stops Update and further triggers.
        gameObject.SetActive(false);
    }

    private void Update()
    {
        // Unscaled time keeps the audio throttle counting even when the time scale is slowed or
        // paused.
        m_audioTimer += Time.unscaledDeltaTime;
    }

    private void PlayRandomAudioClip()
    {
        if (m_collisionAudio == null)
            return;

        if (m_collisionAudio.Sets.Length <= 0)
            return;

        // A clip that comes sooner than m_minDelayBetweenAudioClips (0.5 s) after the last one is
        // dropped, not queued.
        if (m_audioTimer < m_minDelayBetweenAudioClips)
            return;

        if (SingletonBehaviour<GameManager>.Instance.GameState != GameState.Ingame)
            return;

        m_audioTimer = 0;

        SingletonBehaviour<AudioManager>.Instance.PlaySFX(m_collisionAudio.GetRandomClipSet(), transform.position, false);
    }

    private void StartCustomEvents()
    {
        if (m_customEvents == null)
            return;

        // TriggerEvent takes an event data argument, so a new PointerEventData for the current
        // EventSystem is passed.
        PointerEventData pointerEvent = new PointerEventData(EventSystem.current);
        m_customEvents.Invoke(pointerEvent);
    }
}

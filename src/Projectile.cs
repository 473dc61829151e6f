/*
 * Pushes a rigidbody with an impulse and a random spin, and then a constant acceleration until its
 * first collision. After that it damps the velocity, turns gravity on, and can disable a
 * DeathObject and invoke inspector events.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using EventTrigger = UnityEngine.EventSystems.EventTrigger;

[RequireComponent(typeof(Collider))]
[RequireComponent(typeof(Rigidbody))]
public class Projectile : MonoBehaviour
{
    public bool m_shootOnStart = true;
    public bool m_destroyAfter = true;

    public float m_destroyAfterSeconds = 10f;
    public float m_shootingForce;
    public float m_shootingUpForce;
    public Vector3 m_constantForce;
    public float m_angularVelocity;
    [Range(0f,1f)]
    public float m_multiplyVelocityOnCollision = 1f;

    [Header("Optional: Disable DeathObject on Collision:")]
    public DeathObject m_disableDeathObjectOnCollision;
    [Header("Optional: Custom events on Collision:")]
    public EventTrigger.TriggerEvent m_customEvents;

    private Rigidbody m_rb;
    private bool m_collided;

    void Awake ()
    {
        m_rb = GetComponent<Rigidbody>();
    }

    /// <summary>
    /// Start runs after Awake has cached the rigidbody; with m_shootOnStart false, a caller
    /// launches it through ShootWithForce.
    /// </summary>
    void Start ()
    {
        if (m_shootOnStart)
            ShootDefault();
    }

    void StartCustomEvents()
    {
        if (m_customEvents == null)
            return;

        // The events expect a BaseEventData argument, so a fresh PointerEventData is passed.
        var e = new PointerEventData(EventSystem.current);

        m_customEvents.Invoke(e);
    }

    public void ShootDefault()
    {
        m_rb.AddForce(transform.forward * m_shootingForce + Vector3.up * m_shootingUpForce, ForceMode.Impulse);

        // Each axis gets an independent spin within plus or minus m_angularVelocity.
        float x = Random.Range(-m_angularVelocity, m_angularVelocity);
        float y = Random.Range(-m_angularVelocity, m_angularVelocity);
        float z = Random.Range(-m_angularVelocity, m_angularVelocity);
        
        m_rb.angularVelocity = new Vector3(x, y, z);
        
        if (m_destroyAfter)
            Destroy(gameObject, m_destroyAfterSeconds);
    }

    public void ShootWithForce(Vector3 force)
    {
        m_rb.AddForce(force, ForceMode.Impulse);

        float x = Random.Range(-m_angularVelocity, m_angularVelocity);
        float y = Random.Range(-m_angularVelocity, m_angularVelocity);
        float z = Random.Range(-m_angularVelocity, m_angularVelocity);

        m_rb.angularVelocity = new Vector3(x, y, z);

        if (m_destroyAfter)
            Destroy(gameObject, m_destroyAfterSeconds);
    }

    void FixedUpdate ()
    {
        // The constant force stops for good after the first collision.
        if (m_collided)
            return;
        
        m_rb.AddForce(m_constantForce, ForceMode.Acceleration);
    }

    void OnCollisionEnter(Collision col)
    {
        // The damping happens once, but the DeathObject disable, gravity and custom events run on
        // every collision.
        if (!m_collided) m_rb.velocity *= m_multiplyVelocityOnCollision;
        m_collided = true;

        if (m_disableDeathObjectOnCollision)
            m_disableDeathObjectOnCollision.Disable();

        if (m_rb)
            m_rb.useGravity = true;

        StartCustomEvents();
    }
}

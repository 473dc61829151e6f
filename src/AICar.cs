/*
 * Drives an opponent car along a looped list of waypoints with a NavMeshAgent. StartRace waits the
 * start delay and then targets the first waypoint; until then Update only feeds speed to the
 * engine audio. After that, each frame moves to the next target within 5 units, sets agent speed
 * from the distance to the player car, and updates the wheels from Rigidbody speed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.AI;
using UnityEngine.UI;

public class AICar : MonoBehaviour
{
    public AIWaypoint[] m_waypoints;
    public float m_delayBeforeStart;
    public float m_slowDownRadius;

    /// <summary>
    /// Agent speed read in Start; once racing, Update rescales from it every frame, overwriting
    /// other speed changes.
    /// </summary>
    float m_origSpeed;

    private Rigidbody m_rb;
    private Car m_car;

    private NavMeshAgent m_agent;

    AIWaypoint m_waypointTarget;
    private int m_currentWaypointIndex;

    void Start()
    {
        m_agent = GetComponent<NavMeshAgent>();
        m_origSpeed = m_agent.speed;

        m_rb = GetComponent<Rigidbody>();
        m_car = GetComponentInChildren<Car>();
        m_car.Initialize();
    }

    public void StartRace()
    {
        StartCoroutine(StartRoutine());
    }

    IEnumerator StartRoutine()
    {
        yield return new WaitForSeconds(m_delayBeforeStart);

        SetWaypoint(m_waypoints[0]);
    }

    void Update()
    {
        float speed = m_rb.velocity.magnitude;

        m_car.EngineAudio(speed);

        if (m_waypointTarget == null)
        {
            // Returning here also skips UpdateWheels until the first waypoint is set.
            return;
        }

        if (m_waypointTarget.DistanceToWaypoint(transform.position) < 5f)
        {
            NextWaypoint();
        }

        // Speed drops to 60% when the player is at least the radius away, e.g. 10 becomes 6, and
        // is restored inside it.
        if ((transform.position - PlayerCar.Instance.transform.position).magnitude >= m_slowDownRadius)
        {
            m_agent.speed = m_origSpeed * 0.6f;
        }
        else
        {
            m_agent.speed = m_origSpeed;
        }

        m_car.UpdateWheels(speed);
        
    }

    /// <summary>
    /// Sets the new waypoint for the AI.
    /// </summary>
    /// <param name="wp"></param>
    private void SetWaypoint(AIWaypoint wp)
    {
        m_waypointTarget = wp;
        m_agent.SetDestination(wp.Destination);
    }

    private void NextWaypoint()
    {
        int max = m_waypoints.Length;
        m_currentWaypointIndex++;
        // Wraps past the last entry, so with 4 waypoints index 3 goes to 0 and the route loops.
        m_currentWaypointIndex %= max;
        SetWaypoint(m_waypoints[m_currentWaypointIndex]);
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player")
        {
            Vector3 force = transform.forward * 300f;

            m_rb.AddForce(force, ForceMode.Acceleration);

            // Slow Player
            PlayerCar.Instance.MultiplyVelocity(0.85f);
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, m_slowDownRadius);
    }
}

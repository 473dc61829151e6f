using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class AIWaypoint : MonoBehaviour
{ 
    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawSphere(transform.position, 2f);
    }

    /// <summary>
    /// Currently the waypoint position with no offset.
    /// </summary>
    public Vector3 Destination
    {
        get
        {
            // Get any offset here and return it. 
            return transform.position;
        }
    }

    /// <summary>
    /// Returns the distance from the target position to the waypoint.
    /// </summary>
    public float DistanceToWaypoint(Vector3 target)
    {
        return (target - this.transform.position).magnitude;
    }
}

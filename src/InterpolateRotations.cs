/*
 * Turns its object toward TargetRotation each frame while active, closing a fraction of the gap
 * set by smoothed frame time times the rotate speed. CameraManager sets the target directly or
 * through setups. When the manager's camera type is SmoothRotation, the target is itself
 * recomputed each frame from where the object sits between two nodes.
 */
using UnityEngine;

public class InterpolateRotations : MonoBehaviour
{
    public Quaternion TargetRotation { get; private set; }

    Transform m_startNode;
    Transform m_endNode;

    bool m_active;

    float m_rotateSpeed = 1;

    // Use this for initialization
    void Awake()
    {
        // Starting with the current rotation means a freshly enabled interpolator does not turn
        // until a new target is set.
        TargetRotation = transform.rotation;
    }

    public void Initialize(Transform start, Transform end)
    {
        m_startNode = start;
        m_endNode = end;
    }

    public void SetActive(bool active)
    {
        m_active = active;
    }

    // Update is called once per frame
    void Update()
    {
        if (!m_active)
        {
            return;
        }

        UpdateRotation();

        if (SingletonBehaviour<CameraManager>.Instance.CurrentCameraType == CameraSetup.CameraType.SmoothRotation)
        {
            TargetRotation = GetNewRotation();
        }
    }

    public void SetNewRotationTarget(Quaternion target)
    {
        TargetRotation = target;
    }

    public void ResetAxis(bool resetX, bool resetY, bool resetZ)
    {
        Vector3 rotation = transform.eulerAngles;
        if (resetX) { rotation.x = 0; }
        if (resetY) { rotation.y = 0; }
        if (resetZ) { rotation.z = 0; }
        transform.eulerAngles = rotation;
    }

    public void SetSpeed(float speed)
    {
        m_rotateSpeed = speed;
    }

    void UpdateRotation()
    {
        // Example: speed 1 at 60 fps gives a factor near 0.017, so each frame covers about 1.7% of
        // the remaining angle.
        transform.rotation = Quaternion.Lerp(transform.rotation, TargetRotation, Time.smoothDeltaTime * m_rotateSpeed);
    }

    Quaternion GetNewRotation() // Used for smooth rotation setup
    {
        // Set rotation based on distance to each node
        float distToStart = Vector3.Distance(transform.position, m_startNode.position);
        float distToEnd = Vector3.Distance(transform.position, m_endNode.position);
        float dist = Vector3.Distance(m_startNode.position, m_endNode.position);

        // t is the share of the path covered, e.g. 3 from start and 1 from end gives 0.75; the
        // checks below force 1 or 0 once the object is farther from one node than the nodes are
        // apart.
        float t = distToStart / (distToStart + distToEnd);
        if (distToStart > dist && distToEnd < dist)
        {
            t = 1;
        }
        else if (distToEnd > dist && distToStart < dist)
        {
            t = 0;
        }
        Quaternion rotation = Quaternion.Lerp(m_startNode.rotation, m_endNode.rotation, t);

        return rotation;
    }
}

/*
 * Holds the two nodes and rotate speed that CameraManager passes to InterpolateRotations.
 */
using UnityEngine;

public class CameraSetup_SmoothRotation : CameraSetup
{
    public Transform m_startNode;
    public Transform m_endNode;
    public float m_rotateSpeed = 1;

    // Use this for initialization
    void Start()
    {
        Type = CameraType.SmoothRotation;
    }
}

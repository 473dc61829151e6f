/*
 * Marks a LookAt setup whose camera is disabled at start and only supplies the world pose the
 * manager's camera moves to.
 */
using UnityEngine;

public class CameraSetup_LookAt : CameraSetup
{
    public Camera m_camera;

    // Use this for initialization
    void Start()
    {
        m_camera.enabled = false;
        Type = CameraType.LookAt;
    }

    public PositionRotationPair GetCameraTransformData()
    { return new PositionRotationPair(m_camera.transform.position, m_camera.transform.rotation); }
}

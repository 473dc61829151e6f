/*
 * Supplies the rotation that the camera follower turns toward for a NewYRotation setup.
 */
using UnityEngine;

public class CameraSetup_NewYRotation : CameraSetup
{
    public Transform m_takeRotationFrom;

    // Use this for initialization
    void Start()
    {
        Type = CameraType.NewYRotation;
    }

    public Quaternion GetTargetRotation()
    { return m_takeRotationFrom.rotation; }
}

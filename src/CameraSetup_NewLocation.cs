/*
 * Supplies a new player pose and a disabled camera's pose for a NewLocation setup; CameraManager
 * moves the player and follower to the first and the local static target to the second.
 */
using UnityEngine;

public class CameraSetup_NewLocation : CameraSetup
{
    public Camera m_newCamera;
    public Transform m_newPlayerPos;

    // Use this for initialization
    void Start()
    {
        m_newCamera.enabled = false;
        Type = CameraType.NewLocation;
    }

    public PositionRotationPair GetCameraTransformData()
    { return new PositionRotationPair(m_newCamera.transform.position, m_newCamera.transform.rotation); }

    public PositionRotationPair GetPlayerPosData()
    { return new PositionRotationPair(m_newPlayerPos.position, m_newPlayerPos.rotation); }
}

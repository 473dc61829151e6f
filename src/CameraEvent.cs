/*
 * Holds a camera used only as a viewpoint, kept disabled. Activate hands that camera's position
 * and rotation to CameraManager as the target, along with m_speed.
 */
using UnityEngine;

[System.Serializable()]
public class CameraEvent : MonoBehaviour
{
    public Camera m_camera;
    public float m_duration;

    public float m_speed = 30f;

    public virtual void Start()
    {
        m_camera.enabled = false;
    }

    public void Activate()
    {
        PositionRotationPair targetData = new PositionRotationPair();
        targetData.Position = m_camera.transform.position;
        targetData.Rotation = m_camera.transform.rotation;

        CameraManager.Instance.SetTargetData(targetData);

        CameraManager.Instance.SetCameraSpeed(m_speed);
    }

    public PositionRotationPair GetCameraWorldData()
    {
        return new PositionRotationPair(m_camera.transform.position, m_camera.transform.rotation);
    }

}

/*
 * Zooms the attached camera from two-finger pinches or, otherwise, the mouse scroll wheel,
 * changing both orthographic size and field of view so either projection mode responds, each
 * clamped to its inspector range. The wheel path also shifts the global shadow distance within 80
 * to 135.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class PinchZoom : MonoBehaviour
{
    public float m_zoomSpeed;
    public float m_wheelSpeedMultiplier;

    public Vector2 m_perspectiveFOVMinMax;
    public Vector2 m_orthoSizeMinMax;

    private Vector2 m_shadowDistanceMinMax = new Vector2(80, 135);

    private Camera m_camera;
    // Use this for initialization
    void Start()
    {
        m_camera = GetComponent<Camera>();
    }

    // Update is called once per frame
    void Update()
    {
        // Pinch handling is skipped in the Windows editor, where the wheel path runs even with two
        // touches.
        if (Input.touchCount == 2 && Application.platform != RuntimePlatform.WindowsEditor)
        {
            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);

            Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
            Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

            float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
            float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

            // Positive when the fingers move closer, which grows size and field of view to zoom
            // out; spreading them shrinks both.
            float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;

            m_camera.orthographicSize += deltaMagnitudeDiff * m_zoomSpeed;
            m_camera.orthographicSize = Mathf.Clamp(m_camera.orthographicSize, m_orthoSizeMinMax.x, m_orthoSizeMinMax.y);

            m_camera.fieldOfView += deltaMagnitudeDiff * m_zoomSpeed;
            m_camera.fieldOfView = Mathf.Clamp(m_camera.fieldOfView, m_perspectiveFOVMinMax.x, m_perspectiveFOVMinMax.y);
        }
        else
        {
            // Negated so scrolling forward gives a negative delta and zooms in.
            var zoomDelta = -Input.GetAxis("Mouse ScrollWheel");
            QualitySettings.shadowDistance += zoomDelta * 100.0f;
            QualitySettings.shadowDistance = Mathf.Clamp(QualitySettings.shadowDistance, m_shadowDistanceMinMax.x, m_shadowDistanceMinMax.y);

            m_camera.orthographicSize += zoomDelta * m_zoomSpeed * m_wheelSpeedMultiplier;
            m_camera.orthographicSize = Mathf.Clamp(m_camera.orthographicSize, m_orthoSizeMinMax.x, m_orthoSizeMinMax.y);

            // Field of view moves three times as fast as orthographic size for the same wheel
            // input.
            m_camera.fieldOfView += zoomDelta * m_zoomSpeed * (m_wheelSpeedMultiplier * 3);
            m_camera.fieldOfView = Mathf.Clamp(m_camera.fieldOfView, m_perspectiveFOVMinMax.x, m_perspectiveFOVMinMax.y);
        }
    }
}

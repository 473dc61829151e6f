/*
 * In Awake, creates a disabled camera at the IngameCamera's current pose so the base class can
 * report the starting view. Start is left empty, so the base Start does not run.
 */
using UnityEngine;

public class CameraEventInitial : CameraEvent
{
    public override void Start()
    {

    }

    void Awake ()
    {
        // Get ingame camera
        Camera displayCam = FindObjectOfType<IngameCamera>().GetComponent<Camera>();

        GameObject go = new GameObject("InitialCameraNode");
        m_camera = go.AddComponent<Camera>();

        go.transform.position = displayCam.transform.position;
        go.transform.rotation = displayCam.transform.rotation;

        m_camera.enabled = false;
    }
}

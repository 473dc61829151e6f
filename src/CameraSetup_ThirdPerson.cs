/*
 * Once CameraManager activates it, each frame copies the follow target's rotation into the
 * rotation interpolator's target, then clears the follower's X and Z angles, leaving only yaw.
 */
using UnityEngine;

public class CameraSetup_ThirdPerson : CameraSetup
{
    public Transform m_followTarget;
    public float m_rotateSpeed;

    bool m_active;

    // Use this for initialization
    void Start()
    {
        Type = CameraType.ThirdPerson;
    }

    public void SetActive(bool active)
    { m_active = active; }

    void Update()
    {
        if (!m_active)
        {
            return;
        }

        SingletonBehaviour<CameraManager>.Instance.RotationInterpolator.SetNewRotationTarget(m_followTarget.rotation);
        SingletonBehaviour<CameraManager>.Instance.RotationInterpolator.ResetAxis(true, false, true);
    }
}

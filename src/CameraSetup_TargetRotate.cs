/*
 * A NewDefault setup that also names the transform TargetRotator turns the follower toward.
 */
using UnityEngine;

public class CameraSetup_TargetRotate : CameraSetup_NewDefault
{
    public Transform m_target;

    // Use this for initialization
    public override void Start()
    {
        base.Start();
        Type = CameraType.TargetRotation;
    }
}

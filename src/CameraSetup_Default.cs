using UnityEngine;

/// <summary>
/// Marks a setup that restores the starting camera pose.
/// </summary>
public class CameraSetup_Default : CameraSetup
{

    // Use this for initialization
    void Start()
    {
        Type = CameraType.Default;
    }
}

/*
 * Base component for camera setups: each subclass sets Type in its Start, and
 * CameraManager.EndCutscene switches on it to choose an initializer.
 */
using UnityEngine;

public class CameraSetup : MonoBehaviour
{
    public enum CameraType
    {
        Default,
        NewLocation,
        LookAt,
        SmoothRotation,
        LevelEnd,
        NewYRotation,
        NewDefault,
        ThirdPerson,
        TargetRotation,
    }

    public CameraType Type { get; set; }
}

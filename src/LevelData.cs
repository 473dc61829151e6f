using UnityEngine;

/// <summary>
/// Script class to hold level information that must be accessed frequently and would normally lead to a long inspector.
/// </summary>
public class LevelData : SingletonBehaviour<LevelData>
{
    [Header("Level-specific Audio:")]
    public AudioClipData BackgroundTrack;
    public AudioClipData BackgroundAmbient;
    public AudioClipData LevelStartClip;

    [Header("Level-specific Camera Values:")]
    public CameraEventSequence StartCameraEventSequence;
    public float StartCameraSpeed = 1;

    [Header("Level-specific Rotation Values:")]
    public float RotationSpeedMinimum = 230;

    [Header("Level-specific Time Values:")]
    public float TimeScale = 1;
}

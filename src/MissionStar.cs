using UnityEngine;

/// <summary>
/// Mission star object, positioned on game objects that should be destroyed to complete missions.
/// </summary>
public class MissionStar : MonoBehaviour
{
    public MissionType MissionType { get; private set; }
    public MissionSubType MissionSubType { get; private set; }

    public void SetMission(MissionType type, MissionSubType subType)
    {
        MissionType = type;
        MissionSubType = subType;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private void LateUpdate()
    {
        // Turns toward the camera every frame after movement, so the star always faces the view.
        transform.LookAt(CameraManager.Instance.Camera.transform);
    }
}

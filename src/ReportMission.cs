/*
 * Reports m_count progress to MissionManager for a mission definition built from the configured
 * type and subtype.
 */
using UnityEngine;

public class ReportMission : MonoBehaviour 
{
    public MissionType m_missionType;
    public MissionSubType m_missionSubType;
    public int m_count;

    public void ReportProgress()
    {
        MissionManager.Instance.ReportProgress(new MissionDefinition(m_missionType, m_missionSubType, 0, 1f), m_count);
    }
}

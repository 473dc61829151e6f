/*
 * Reports progress of 100.0 on an achievement's platform-specific ID, either from the configured
 * m_id or statically.
 */
using UnityEngine;

public class ReportAchievement : MonoBehaviour 
{
    public AchievementID.ID m_id;

    public void ReportProgress()
    {
        DoReport(m_id);
    }

    public static void DoReport(AchievementID.ID id)
    {
        SocialManager.ReportProgress(AchievementID.GetPlatformSpecificID(id), 100.0);
    }
}

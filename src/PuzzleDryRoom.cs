using UnityEngine;

/// <summary>
/// Reports the mission once three rolls with identifier 55 have entered the trigger.
/// </summary>
public class PuzzleDryRoom : MonoBehaviour
{
    int m_paperRollsDropped   = 0;
    int m_triggerID           = 55;
    int m_paperRollsNeeded    = 3;
	
	private void OnTriggerEnter(Collider col)
	{
        TriggerableObject triggerable = col.GetComponent<TriggerableObject>();
		if (triggerable == null)
			return;

        if (triggerable.m_identifierIndex.Equals(m_triggerID)){
            ReportMissionProgress();
		}
	}

    void ReportMissionProgress(){
        m_paperRollsDropped++;
        // Because of >=, every roll after the third reports progress again.
        if (m_paperRollsDropped >= m_paperRollsNeeded){
            MissionManager.Instance.ReportProgress(new MissionDefinition(MissionType.Custom, MissionSubType.Custom_DryRoom, 0, 1), 1);
        }
    }
	
}

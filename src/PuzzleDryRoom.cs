/*
 * Counts distinct objects carrying identifier m_triggerID that enter this trigger, and reports a
 * custom mission step when the third one arrives. Re-entries add nothing because of the HashSet. A
 * fourth roll raises the count to 4 and reports nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class PuzzleDryRoom : MonoBehaviour
{
    int m_paperRollsDropped   = 0;
    int m_triggerID           = 55;
    int m_paperRollsNeeded    = 3;
    HashSet<TriggerableObject> m_paperRollsIn = new HashSet<TriggerableObject>();
	
	private void OnTriggerEnter(Collider col)
	{
        TriggerableObject triggerable = col.GetComponent<TriggerableObject>();
		if (triggerable == null)
			return;

        // Each roll counts once, however often it enters.
        if (triggerable.m_identifierIndex.Equals(m_triggerID) && m_paperRollsIn.Add(triggerable)){
            ReportMissionProgress();
		}
	}

    void ReportMissionProgress(){
        m_paperRollsDropped++;
        // Reported once, when the third roll is in.
        if (m_paperRollsDropped == m_paperRollsNeeded){
            MissionManager.Instance.ReportProgress(new MissionDefinition(MissionType.Custom, MissionSubType.Custom_DryRoom, 0, 1), 1);
        }
    }
	
}

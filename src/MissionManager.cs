/*
 * Tracks progress on the current level's missions during play. Awake pairs each level mission with
 * a working copy whose Count starts at 0, and reads saved completion for it. Gameplay calls
 * ReportProgress, which finds the pair by type and subtype and adds to the copy's count. Once the
 * target is reached it saves completion, hides matching mission stars and raises OnMissionUpdated.
 * SaveStars turns the number of completed missions into the level's star count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MissionManager : SingletonBehaviour<MissionManager>
{
    /// <summary>
    /// InitialMission holds the level's target count; CurrentMission is a separate copy whose Count
    /// is the progress so far.
    /// </summary>
    public class MissionPair
    {
        public MissionDefinition InitialMission;
        public MissionDefinition CurrentMission;
        public bool Completed;
    }
    
    public List<MissionPair> CurrentMissions { get; private set; }

    public static Action<MissionPair,bool> OnMissionUpdated;

    public GameObject m_missionStarPrefab;

    private List<MissionStar> m_missionStars = new List<MissionStar>();
    
    public override void Awake()
    {
        Debug.Log("wq debug MissionManager::Awake method executed...");
        base.Awake();
        
        CurrentMissions = new List<MissionPair>();
        
        // With no current level, or null Missions, the list stays empty and every later report is
        // ignored.
        if (GameManager.CurrentLevel == null)
            return;

        MissionDefinition[] missions = GameManager.CurrentLevel.Missions;
        
        Debug.Log("wq debug MissionManager::Awake method, missions length=" + (missions != null ? missions.Length : 0));
        if (missions == null)
            return;

        for (int i = 0; i < missions.Length; i++)
        {
            MissionPair pair = new MissionPair();

            pair.InitialMission = missions[i];

            // A copy keeps the level's target intact while Count is reset. The copy goes through
            // the constructor, which rebuilds text, sprite and flags from type and subtype; the
            // level's IconScaleFactor is not passed on.
            pair.CurrentMission = GetDuplicateMissionDefinition(missions[i]);
            pair.CurrentMission.Count = 0;
            // A mission completed on an earlier run starts as completed, so UpdateMission ignores
            // further progress on it.
            pair.Completed = SaveData.IsMissionCompleted(GameManager.CurrentLevel, pair.CurrentMission);
            
            CurrentMissions.Add(pair);
        }
    }

    public MissionDefinition GetDuplicateMissionDefinition(MissionDefinition def)
    {
        Debug.Log("wq debug MissionManager::GetDuplicateMissionDefinition method executed...");
        return new MissionDefinition(def.Type, def.SubType, def.Count);
    }

    public void ReportProgress(MissionDefinition mDef, int addCount = 1)
    {
        Debug.Log("wq debug MissionManager::ReportProgress method executed, mDef=" + mDef + ", addCount=" + addCount);
        
        // Matching uses only type and subtype, so the count in mDef is ignored. When two missions
        // share both, only the first is ever updated.
        if (GetCurrentMissionPair(mDef) == null)
            return;
        
        UpdateMission(GetCurrentMissionPair(mDef), addCount);
    }

    public void SaveStars()
    {
        Debug.Log("wq debug MissionManager::SaveStars method executed");
        int missionStars = 0;
        for (int i = 0; i < CurrentMissions.Count; i++)
        {
            if (CurrentMissions[i].Completed || 
                SaveData.IsMissionCompleted(GameManager.CurrentLevel, CurrentMissions[i].CurrentMission))
                missionStars++;
        }

        // Saved only when not lower than the stored value, so replays never reduce stars. For
        // example, with 2 stored and 1 completed this run, nothing is written.
        int currentSave = SaveData.GetLevelSaveData(GameManager.CurrentLevel).StarsAchieved;
        
        if (missionStars >= currentSave)
            SaveData.SaveLevelData(GameManager.CurrentLevel, missionStars);
    }

    
    private void UpdateMission(MissionPair mDef, int addCount = 1)
    {
        Debug.Log("wq debug MissionManager::UpdateMission method executed, mDef=" + mDef + ", addCount=" + addCount);
        
        if (mDef.Completed)
            return;
        
        mDef.CurrentMission.Count += addCount; 
        // For example, a target of 3 reached by three reports of 1 completes on the third. A
        // target of 0 completes on the first report.
        mDef.Completed = mDef.CurrentMission.Count >= mDef.InitialMission.Count;
        
        if (mDef.Completed)
            SaveData.SaveLevelMissionCompleted(GameManager.CurrentLevel, mDef.InitialMission);
        
        UpdateStars();

        if (OnMissionUpdated != null)
        {
            bool missionWasNotCompleted = mDef.CurrentMission.Type != MissionType.None;
            OnMissionUpdated(mDef, missionWasNotCompleted);
        }

    }


    private MissionPair GetCurrentMissionPair(MissionDefinition mDef)
    {
        Debug.Log("wq debug MissionManager::GetCurrentMissionPair method executed, mDef=" + mDef);
        
        for (int i = 0; i < CurrentMissions.Count; i++)
        {
            MissionDefinition initialDef = CurrentMissions[i].InitialMission;
            // Compares against InitialMission, while IsValidForMissionStar compares against
            // CurrentMission; both carry the same type and subtype.
            if (initialDef.Type == mDef.Type && initialDef.SubType == mDef.SubType)
            {
                return CurrentMissions[i];
            }
        }
        return null;
    }
    // Returns true if parameter exists in the current missions and it's not yet counted for
    public bool IsValidForMissionStar(MissionType mType, MissionSubType subType)
    {
        Debug.Log("wq debug MissionManager::IsValidForMissionStar method executed...");
        
        for (int i = 0; i < CurrentMissions.Count; i++)
        {
            MissionPair def = CurrentMissions[i];

            if (def.CurrentMission.Type == mType && def.CurrentMission.SubType == subType)
                return !def.Completed;
        }
        return false;
    }
    public GameObject CreateMissionStar(MissionType mType, MissionSubType sType)
    {
        Debug.Log("wq debug MissionManager::CreateMissionStar method executed...");
        
        // Spawned at this manager's position with the prefab's own rotation. The prefab needs a
        // MissionStar component, and registering the star lets UpdateStars hide it later.
        GameObject go = Instantiate(m_missionStarPrefab, transform.position, m_missionStarPrefab.transform.rotation);
        MissionStar star = go.GetComponent<MissionStar>();
        star.SetMission(mType, sType);
        m_missionStars.Add(star);
        return go;
    }


    private void UpdateStars()
    {
        Debug.Log("wq debug MissionManager::UpdateStars method executed...");
        // Checks every pair against every star, hiding each star whose type and subtype match a
        // completed mission. Stars are never removed from the list, so hidden ones are checked
        // again.
        for (int i = 0; i < CurrentMissions.Count; i++)
        {
            MissionPair def = CurrentMissions[i];

            for (int j = 0; j < m_missionStars.Count; j++)
            {
                MissionStar star = m_missionStars[j];
                
                if (def.CurrentMission.Type == star.MissionType && def.CurrentMission.SubType == star.MissionSubType && def.Completed)
                    star.Hide();
            }
        }
    }
}

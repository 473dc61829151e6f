/*
 * Drives one story episode's page in level selection. On start it resolves the episode definition,
 * then ReInitialize chooses a locked, levels-unlocked or boss-unlocked layout from the parent
 * LevelSelection's lock check. Level buttons are bound to the episode's levels in order.
 * GoToPrewarm stores the chosen level and swaps to the mission panel, and Play loads that stored
 * level. A locked page shows a soft-currency price derived from missing stars, which UnlockViaSC
 * charges.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ALVORIA;
using UnityEngine;
using UnityEngine.UI;

public class EpisodePage : MonoBehaviour
{
    public EpisodeDefinitions.StoryEpisodeID m_episode;
    public GameObject m_levelsParent;
    public GameObject m_missionsParent;
    public GameObject m_levelContent;
    public GameObject m_prewarmContent;
    public GameObject m_unlockableContent;
    public GameObject m_lockedContent;
    public Animation m_idleAnimator;
    public Animation m_pageSwitchAnimator;
    public Text[] m_episodeTopics;
    public Text m_prewarmTopic;
    public Text m_currentStarsText;
    public Text m_requiredStarsText;
    public Text m_priceText;
    public AudioClipData m_unlockWithSCAudio;
    
    /// <summary>
    /// Soft-currency cost to unlock the episode. Only SetRequiredStars sets it, so it stays zero
    /// until a locked page has been initialized.
    /// </summary>
    private int m_unlockPrice;
    private EpisodeDefinition m_epDef;
    public LevelButton[] LevelButtons { get; private set; }
    private MissionUIItem[] m_missionItems;
    /// <summary>
    /// Level picked by GoToPrewarm. Play reads it, so calling Play before any GoToPrewarm leaves it
    /// with no level to load.
    /// </summary>
    private LevelDefinition m_currentLevelDef;
    private LevelSelection m_levelSelection;

    void Start() {
        Debug.Log("wq debug EpisodePage::Start method executed...");
        // Mission items are gathered from active children only, while the level buttons below also
        // include inactive ones. m_epDef must be resolved before ReInitialize runs, because
        // ReInitialize reads it.
        m_missionItems = m_missionsParent.GetComponentsInChildren<MissionUIItem>();
        m_levelSelection = GetComponentInParent<LevelSelection>();
        LevelButtons = m_levelsParent.GetComponentsInChildren<LevelButton>(true);
        m_epDef = EpisodeDefinitions.GetStoryEpisodeDefinition(m_episode);
        ReInitialize();
    }

    public void SetIdleAnimation(bool animate) {
        if (animate) {
            m_idleAnimator.Play();
        }
        else {
            // Rewind the idle clip to its first frame and sample it, so the page snaps back to its
            // start pose before the animation stops.
            m_idleAnimator[m_idleAnimator.GetClip("EpisodeIdle01").name].time = 0;
            m_idleAnimator.Sample();
            m_idleAnimator.Stop();
        }
    }

    public void ReInitialize() {
        Debug.Log("wq debug EpisodePage::ReInitialize method executed..., this.m_epDef.Name=" + this.m_epDef.Name);
        SetEpisodeTopic(m_epDef.Name);


        // Both episode kinds use the same lock check; an episode of any other type only gets its
        // topic set.
        if (m_epDef.Type == EpisodeDefinition.EpisodeType.Levels) {
            if (m_levelSelection.IsEpisodeLocked(m_epDef)) {
                InitializeLockedState();
            }
            else {
                InitializeLevelsUnlockedState();
            }
        }
        else if (m_epDef.Type == EpisodeDefinition.EpisodeType.Boss) {
            if (m_levelSelection.IsEpisodeLocked(m_epDef)) {
                InitializeLockedState();
            }
            else {
                InitializeBossUnlockedState();
            }
        }
    }

    public void UnlockViaSC() {
        if (ResourceManager.HasEnoughSC(m_unlockPrice)) {
            // The unlock is saved before the parent rechecks locks, so the recheck already sees
            // it. The price is deducted afterwards.
            SaveData.SaveEpisodeLocked(m_epDef, false);
            GetComponentInParent<LevelSelection>().CheckLocks();
            ResourceManager.DeductSC(m_unlockPrice);
            SingletonBehaviour<AudioManager>.Instance.PlaySFX(m_unlockWithSCAudio, false);
        }
        else {
            // When currency is short, the player is sent to the store, and the main menu's main
            // page is hidden if a main menu exists.
            SingletonBehaviour<InAppPurchasePage>.Instance.OpenStore();
            if (SingletonBehaviour<MainMenu>.Instance) {
                SingletonBehaviour<MainMenu>.Instance.HideMainPage(false);
            }
        }
    }
    

    public void InitializeLevelsUnlockedState() {
        SetContentUnlocked();
        
        List<LevelDefinition> lvlDefs = LevelDefinitions.GetLevelDefinitionsFromEpisode(m_epDef);
        // The first level is always saved as unlocked, so an opened episode has a playable entry.
        // This needs at least one level, and the button array must be at least as long as the
        // level list.
        SaveData.SaveLevelLocked(lvlDefs[0], false);
        for (int i = 0; i < lvlDefs.Count; i++) {
            LevelDefinition lvlDef = lvlDefs[i];
            LevelButtons[i].name = "LevelButton_" + lvlDef.Scene + "";
            LevelButtons[i].Initialize(lvlDef);
        }
    }

    private void InitializeBossUnlockedState() {
        SetContentUnlocked();
        List<LevelDefinition> lvlDefs = LevelDefinitions.GetLevelDefinitionsFromEpisode(m_epDef);
        // Boss episodes bind only their first level to the first button.
        SaveData.SaveLevelLocked(lvlDefs[0], false);
        LevelDefinition lvlDef = lvlDefs[0];
        LevelButtons[0].name = "LevelButton_" + lvlDef.Scene + "";
        LevelButtons[0].Initialize(lvlDef);
    }

    public void InitializeLockedState() {
        // Buttons are still bound on a locked page, then the star and price texts are filled. The
        // panels switch 0.02 seconds later through a delayed action.
        List<LevelDefinition> lvlDefs = LevelDefinitions.GetLevelDefinitionsFromEpisode(m_epDef);
        for (int i = 0; i < lvlDefs.Count; i++) {
            LevelDefinition lvlDef = lvlDefs[i];
            LevelButtons[i].name = "LevelButton_" + lvlDef.Scene + "";
            LevelButtons[i].Initialize(lvlDef);
        }

        SetRequiredStars();

        StartCoroutine(CoroutineExtensions.DelayAction(() => {
            SetContentLocked();
        }, 0.02f));
    }

    private void SetEpisodeTopic(string topic) {
        for (int i = 0; i < m_episodeTopics.Length; i++) {
            m_episodeTopics[i].text = topic;
        }
    }

    public void Play() {
        GameManager.CurrentLevel = m_currentLevelDef;
        SceneController.LoadSceneWithLoadingScreen(m_currentLevelDef.Scene);
    }

    private void SetContentUnlocked() {
        m_levelContent.SetActive(true);
        m_lockedContent.SetActive(false);
        m_unlockableContent.SetActive(false);
    }

    private void SetContentLocked() {
        m_levelContent.SetActive(false);
        m_lockedContent.SetActive(false);
        m_unlockableContent.SetActive(false);
        
        // All panels are hidden first. If the previous episode is still locked, only the locked
        // panel shows; otherwise the unlockable panel with the star requirement and price shows.
        bool prevEpisodeLocked = EpisodeDefinitions.IsPreviousStoryEpisodeLocked(m_epDef);
        if (prevEpisodeLocked) {
            m_lockedContent.SetActive(true);
        }
        else {
            m_unlockableContent.SetActive(true);
        }
    }

    private void InitializeMissions(LevelDefinition lvlDef) {
        // Items are filled by index, so there must be at least as many mission items as missions.
        // Any surplus items keep their previous state.
        for (int i = 0; i < lvlDef.Missions.Length; i++) {
            MissionDefinition missionDef = lvlDef.Missions[i];
            bool completed = SaveData.IsMissionCompleted(lvlDef, missionDef);
            m_missionItems[i].Initialize(missionDef, completed);
        }
    }

    private void SetRequiredStars() {
        int starCount = SaveData.GetStarCount();
        int reqStars = m_epDef.StarsRequired;
        // Each missing star costs 25: requiring 30 stars with 22 earned gives (30 - 22) * 25 =
        // 200.
        m_unlockPrice = (reqStars - starCount) * 25;
        m_currentStarsText.text = starCount.ToString();
        m_requiredStarsText.text = reqStars.ToString();
        m_priceText.text = m_unlockPrice.ToString();
    }

    private bool HasEnoughStars() {
        int starCount = SaveData.GetStarCount();
        int reqStars = m_epDef.StarsRequired;
        return starCount >= reqStars;
    }

    public void GoToPrewarm(LevelDefinition lvlDef) {
        // Scrolling between episodes is turned off while the mission panel is up; ClosePrewarm
        // restores it along with the arrows.
        LevelSelection.InPrewarm = true;
        m_levelSelection.HideArrows();
        m_levelSelection.SaveCurrentEpisode();
        
        m_currentLevelDef = lvlDef;
        
        SingletonBehaviour<MainMenu>.Instance.LevelSelection.SetScrollRectEnabled(false);
        m_prewarmTopic.text = "Level " + m_currentLevelDef.Index + " - Missions";
        InitializeMissions(m_currentLevelDef);
        
        StartCoroutine(PageSwitchRoutine(true));
    }

    public void ClosePrewarm() {
        LevelSelection.InPrewarm = false;
        m_levelSelection.UpdateArrows();
        SingletonBehaviour<MainMenu>.Instance.LevelSelection.SetScrollRectEnabled(true);
        StartCoroutine(PageSwitchRoutine(false));
    }

    private IEnumerator PageSwitchRoutine(bool goToPrewarm) {
        m_pageSwitchAnimator.Play();
        // The panels swap 0.1 seconds after the switch animation starts rather than at once.
        yield return new WaitForSeconds(0.1f);
        m_levelContent.SetActive(!goToPrewarm);
        m_prewarmContent.SetActive(goToPrewarm);
    }
}

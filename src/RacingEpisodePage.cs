/*
 * Drives one racing episode page in the menu. Start finds the parent RacingMenu and the episode
 * definition, then ReInitialize asks the menu whether the episode is locked and builds either the
 * playable view or the locked view. Both views bind the level button to the episode's first level,
 * which Play later loads. UnlockViaSC saves the unlock, has the menu re-initialize every page and
 * deducts the price, or opens the store when the balance is too low.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class RacingEpisodePage : MonoBehaviour 
{
    private LevelDefinition m_currentLevelDef;
    private RacingMenu m_racingMenu;

    public EpisodeDefinitions.RacingEpisodeID m_episode;

    public GameObject m_levelContent;
    public GameObject m_unlockableContent;
    public GameObject m_lockedContent;

    public Animation m_idleAnimator;

    public Text[] m_episodeTopics;

    public LevelButton m_lvlBtn;

    public Text m_currentStarsText;
    public Text m_requiredStarsText;
    public Text m_priceText;

    public AudioClipData m_unlockWithSCAudio;

    private int m_unlockPrice;

    private EpisodeDefinition m_epDef;

    void Start()
    {
        m_racingMenu = GetComponentInParent<RacingMenu>();
        m_epDef = EpisodeDefinitions.GetRacingEpisodeDefinition(m_episode);

        // ReInitialize uses m_racingMenu and m_epDef, so it can only run after these two lookups.
        ReInitialize();
    }

    public void ReInitialize()
    {
        SetEpisodeTopic(m_epDef.Name);

        if (m_racingMenu.IsEpisodeLocked( m_epDef ))
        {
            InitializeLockedState();
        }
        else
        {
            InitializeLevelsUnlockedState();
        }

        // This is read after the branch, so Play uses the level the button was just initialized
        // with.
        m_currentLevelDef = m_lvlBtn.LevelDefinition;
    }

    public void UnlockViaSC()
    {
        if (ResourceManager.HasEnoughSC( m_unlockPrice ))
        {
            SaveData.SaveEpisodeLocked( m_epDef, false );
            // CheckLocks re-runs ReInitialize on every page, so this page switches to its unlocked
            // view right away.
            m_racingMenu.CheckLocks();
            ResourceManager.DeductSC( m_unlockPrice );
            SingletonBehaviour<AudioManager>.Instance.PlaySFX( m_unlockWithSCAudio, false );
        }
        else
        {
            SingletonBehaviour<InAppPurchasePage>.Instance.OpenStore();
        }
    }

    public void InitializeLevelsUnlockedState()
    {
        SetContentUnlocked();

        List<LevelDefinition> levelDefs = LevelDefinitions.GetLevelDefinitionsFromEpisode( m_epDef );
        // Showing an unlocked episode also saves its first level as unlocked, so that level is
        // playable the first time the episode appears.
        SaveData.SaveLevelLocked( levelDefs[0], false );

        LevelDefinition def = levelDefs[0];
        
        m_lvlBtn.name       = "LevelButton_" + def.Scene;  
        m_lvlBtn.Initialize( def );
    }

    public void InitializeLockedState()
    {
        List<LevelDefinition> levelDefs = LevelDefinitions.GetLevelDefinitionsFromEpisode( m_epDef );
        
        LevelDefinition def = levelDefs[0];
        m_lvlBtn.name       = "LevelButton_" + def.Scene;  
        
        m_lvlBtn.Initialize( def );

        SetRequiredStars();

        StartCoroutine( CoroutineExtensions.DelayAction( delegate
        {    
            SetContentLocked();
        }, 0.02f) );
    }

    private void SetEpisodeTopic(string topic)
    {
        for (int i = 0; i < m_episodeTopics.Length; i++)
        {
            m_episodeTopics[i].text = topic;
        }
    }

    public void Play()
    {
        GameManager.CurrentLevel = m_currentLevelDef;
        SceneController.LoadSceneWithLoadingScreen( m_currentLevelDef.Scene );
    }

    private void SetContentUnlocked()
    {
        m_levelContent.SetActive(true);
        m_lockedContent.SetActive(false);
        m_unlockableContent.SetActive( false );
    }

    private void SetContentLocked()
    {
        m_levelContent.SetActive(false);
        m_lockedContent.SetActive(false);
        m_unlockableContent.SetActive( false );

        // Only one of the two ends up visible: the plain locked content while the previous racing
        // episode is still locked, otherwise the content that offers an unlock.
        bool previousEpisodeLocked = EpisodeDefinitions.IsPreviousRacingEpisodeLocked( m_epDef );

        if (previousEpisodeLocked)
        {
            m_lockedContent.SetActive( true );
        }
        else
        {
            m_unlockableContent.SetActive( true );
        }
    }

    private void SetRequiredStars()
    {
        int currentCount = SaveData.GetStarCount();
        int required = m_epDef.StarsRequired;

        // Each star still needed costs 25 SC; 30 required with 22 collected gives 8 × 25 = 200.
        // IsEpisodeLocked returns true only when the star count is below the requirement, so the
        // price is positive when this runs from ReInitialize.
        m_unlockPrice = ( required - currentCount ) * 25;

        m_currentStarsText.text = currentCount.ToString();
        m_requiredStarsText.text = required.ToString();

        m_priceText.text = m_unlockPrice.ToString();
    }

    private bool HasEnoughStars()
    {
        int currentCount = SaveData.GetStarCount();
        int required = m_epDef.StarsRequired;
        return currentCount >= required;
    }
}

/*
 * Runs a horizontally snapping list of episode screens with left and right arrows. Start snaps to
 * the last saved screen. When returning from a finished level, it scrolls to the episode holding
 * MainMenu.NextLevel if needed and plays that button's unlock. Every page change hides the arrows
 * and rebuilds them after a short delay through UpdateArrows, which also saves the current screen,
 * toggles the racing button and the episode idle animations. The static InPrewarm flag blocks
 * forward navigation and arrow updates, and the static NextLevelWasUnlockedAlready and
 * ReturningWithoutCompletion flags carry results between scenes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class LevelSelection : MonoBehaviour
{
    public GameObject m_arrowLeft;
    public GameObject m_arrowRight;

    public HorizontalScrollSnap ScrollSnap { get; private set; }
    public ScrollRect ScrollRect { get; private set; }
    /// <summary>
    /// Static, so it outlives scene loads; Awake resets it to false each time this screen loads.
    /// </summary>
    public static bool InPrewarm { get; set; }

    /// <summary>
    /// Handle of the pending delayed arrow update, kept so that a new page change can cancel it and
    /// restart the 0.3 s wait.
    /// </summary>
    private Coroutine m_changePageRoutine;
    private EpisodePage[] m_epPages;

    public static bool NextLevelWasUnlockedAlready;
    public static bool ReturningWithoutCompletion;

    public AudioClipData m_levelUnlockAudio;

    private MainPage m_mainPage;

    private void Awake()
    {
        Debug.Log("wq debug LevelSelection::Awake method executed...");

        InPrewarm = false;
        m_mainPage = FindObjectOfType<MainPage>();
        ScrollRect = GetComponent<ScrollRect>();
        ScrollSnap = GetComponent<HorizontalScrollSnap>();
    }

    private IEnumerator Start()
    {
        Debug.Log("wq debug LevelSelection::Start method executed...");

        // Cached once here; CheckLocks, HideArrows and UpdateArrows iterate this array.
        m_epPages = GetComponentsInChildren<EpisodePage>();
        yield return null;
        yield return null;

        // The saved value is a screen index written by SaveCurrentEpisode, so it round-trips
        // unchanged.
        ScrollSnap.SnapToPage(SaveData.GetLastSelectedEpisode());
        UpdateArrows();



        // Stops after the snap when no level has been played yet or when the player left the level
        // through ReturnToMenus.
        if (GameManager.CurrentLevel == null || ReturningWithoutCompletion)
        {
            yield break;
        }
        yield return new WaitForSeconds(0.01f);
        LevelButton nextLevelButton = FindNextLevelButton();
        // Also true when no button was found, because the helper returns false for null. The
        // screen then advances one page after 0.5 s, and the arrows are rebuilt at 0.75 s after
        // the scroll has begun.
        if (!IsLevelInSameEpisodeAsCurrentLevel(nextLevelButton))
        {
            StartCoroutine(CoroutineExtensions.DelayAction(() =>
            {
                ScrollSnap.NextScreen();
            }, 0.5f));
            StartCoroutine(CoroutineExtensions.DelayAction(() =>
            {
                UpdateArrows();
            }, 0.75f));
        }
        EpisodeDefinition episodeDef = null;
        if (nextLevelButton != null)
        {
            episodeDef = EpisodeDefinitions.GetStoryEpisodeDefinition(nextLevelButton.EpisodePage.m_episode);
        }
        // The unlock plays only when the button exists, its episode is unlocked in save data, and
        // the level was not already marked as unlocked.
        if (nextLevelButton == null || SaveData.GetEpisodeSaveData(episodeDef).Locked || NextLevelWasUnlockedAlready)
        {
            yield break;
        }

        nextLevelButton.StartUnlockSequence();

    }

    /// <summary>
    /// The saved lock is overridden once the total stars reach the episode's requirement. For
    /// example, 12 stars against 10 required saves the episode as unlocked and returns false.
    /// Nothing here ever locks an episode again.
    /// </summary>
    public bool IsEpisodeLocked(EpisodeDefinition ep)
    {
        Debug.Log("wq debug LevelSelection::IsEpisodeLocked method executed, ep=" + ep);

        bool locked = SaveData.GetEpisodeSaveData(ep).Locked;

        int starCount = SaveData.GetStarCount();
        int starsRequired = ep.StarsRequired;
        if (starCount >= starsRequired)
        {
            SaveData.SaveEpisodeLocked(ep, false);
            locked = false;
        }
        return locked;
    }

    /// <summary>
    /// Collects the buttons of every active EpisodePage in the scene and returns the first whose
    /// definition equals MainMenu.NextLevel, or null with a warning.
    /// </summary>
    private LevelButton FindNextLevelButton()
    {
        Debug.Log("wq debug LevelSelection::FindNextLevelButton method executed");

        List<LevelButton> lvlButtons = new List<LevelButton>();
        List<EpisodePage> epPages = FindObjectsOfType<EpisodePage>().ToList();
        for (int i = 0; i < epPages.Count; ++i)
        {
            EpisodePage epPage = epPages[i];
            for (int j = 0; j < epPage.LevelButtons.Length; ++j)
            {
                LevelButton lvlButton = epPage.LevelButtons[j];
                lvlButtons.Add(lvlButton);
            }
        }
        for (int i = 0; i < lvlButtons.Count; ++i)
        {
            if (lvlButtons[i].LevelDefinition == MainMenu.NextLevel)
            {
                return lvlButtons[i];
            }
        }

        Debug.LogWarning("Didn't find NextLevelButton!");
        return null;
    }

    private bool IsLevelInSameEpisodeAsCurrentLevel(LevelButton lvlButton)
    {
        Debug.Log("wq debug LevelSelection::IsLevelInSameEpisodeAsCurrentLevel method executed");

        // Reads GameManager.CurrentLevel, which Start has already checked for null before calling
        // this.
        return lvlButton != null && EpisodeDefinitions.GetStoryEpisodeDefinition(lvlButton.EpisodePage.m_episode) == GameManager.CurrentLevel.Episode;
    }

    /// <summary>
    /// Re-initializes every page cached in Start, so Start must have run first.
    /// </summary>
    public void CheckLocks()
    {
        Debug.Log("wq debug LevelSelection::CheckLocks method executed");

        for (int i = 0; i < m_epPages.Length; ++i)
        {
            m_epPages[i].ReInitialize();
        }
    }

    private void OnEnable()
    {
        Debug.Log("wq debug LevelSelection::OnEnable method executed");

        ScrollSnap.OnDragBegin += HideArrows;
        ScrollSnap.OnDragEnd += DelayedUpdateArrows;
    }

    private void OnDisable()
    {
        Debug.Log("wq debug LevelSelection::OnDisable method executed");

        ScrollSnap.OnDragBegin -= HideArrows;
        ScrollSnap.OnDragEnd -= DelayedUpdateArrows;
    }

    /// <summary>
    /// Forward paging is ignored during prewarm; PreviousPage has no such check.
    /// </summary>
    public void NextPage()
    {
        Debug.Log("wq debug LevelSelection::NextPage method executed, LevelSelection.InPrewarm=" + LevelSelection.InPrewarm);

        if (LevelSelection.InPrewarm)
        {
            return;
        }

        ScrollSnap.NextScreen();
        HideArrows();
        DelayedUpdateArrows();
    }

    public void PreviousPage()
    {
        Debug.Log("wq debug LevelSelection::PreviousPage method executed");

        ScrollSnap.PreviousScreen();
        HideArrows();
        DelayedUpdateArrows();
    }

    public void HideArrows()
    {
        Debug.Log("wq debug LevelSelection::HideArrows method executed");

        m_arrowRight.SetActive(false);
        m_arrowLeft.SetActive(false);

        if (!LevelSelection.InPrewarm)
        {
            for (var i = 0; i < m_epPages.Length; ++i)
            {
                m_epPages[i].SetIdleAnimation(false);
            }
        }
    }

    /// <summary>
    /// Restarts the 0.3 s timer, so rapid page changes rebuild the arrows only once, after the last
    /// one.
    /// </summary>
    private void DelayedUpdateArrows()
    {
        Debug.Log("wq debug LevelSelection::DelayedUpdateArrows method executed");

        if (m_changePageRoutine != null)
        {
            StopCoroutine(m_changePageRoutine);
        }
        m_changePageRoutine = StartCoroutine(CoroutineExtensions.DelayAction(UpdateArrows, 0.3f));
    }

    /// <summary>
    /// With four screens, screen 3 hides the right arrow and screen 0 hides both arrows and the
    /// racing button. The current screen index is saved on every non-prewarm update.
    /// </summary>
    public void UpdateArrows()
    {
        Debug.Log("wq debug LevelSelection::UpdateArrows method executed");

        if (!InPrewarm)
        {
            m_arrowLeft.SetActive(true);
            bool lastScreen = ScrollSnap.CurrentScreen() >= ScrollSnap.ScreenCount - 1;
            m_arrowRight.SetActive(!lastScreen);

            if (ScrollSnap.CurrentScreen() <= 0)
            {
                m_mainPage.SetRacingButton(false);

                m_arrowRight.SetActive(false);
                m_arrowLeft.SetActive(false);
            }
            else
            {
                m_mainPage.SetRacingButton(true);
            }

            SaveCurrentEpisode();
        }

        // Screen indices are one ahead of m_epPages indices, so screen 2 animates m_epPages[1] and
        // screen 0 animates none.
        for (var i = 0; i < m_epPages.Length; ++i)
        {
            if (ScrollSnap.CurrentScreen() - 1 == i)
            {
                m_epPages[i].SetIdleAnimation(true); //make the maincharacter appear on the right episode when moving backwards
            }
            else
            {
                m_epPages[i].SetIdleAnimation(false);
            }
        }
    }

    public void SaveCurrentEpisode()
    {
        Debug.Log("wq debug LevelSelection::SaveCurrentEpisode method executed");

        SaveData.SaveLastSelectedEpisode(ScrollSnap.CurrentScreen());
    }

    /// <summary>
    /// Disabling scrolling hides the arrows and stops idle animations outside prewarm; enabling it
    /// rebuilds them immediately.
    /// </summary>
    public void SetScrollRectEnabled(bool enabled)
    {
        Debug.Log("wq debug LevelSelection::SetScrollRectEnabled method executed, enabled=" + enabled);

        ScrollRect.enabled = enabled;
        if (enabled)
        {
            UpdateArrows();
        }
        else
        {
            HideArrows();
        }
    }
}

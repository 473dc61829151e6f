/*
 * Drives the in-game UI through the phases of a run, switching HUD objects and forwarding to page
 * components, with most steps branching on GameManager.GameMode between Walking and Racing.
 * OnStartPrewarm, OnStartGame, OnLevelCompleted and OnLevelFailed are the entry points for the
 * phases; failure runs through the WaitAndFail coroutine, which ends by opening either the revive
 * page or the game-over page and setting the game state. Restart, ReturnToMenus and LoadNextLevel
 * each run the ad check before loading a scene. Character selection turns the world and UI cameras
 * off, and a static event subscribed in OnEnable turns them back on.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class IngameUIManager : SingletonBehaviour<IngameUIManager>
{
    public GameObject m_tapToStart;

    public GameOverPage GameOverPage;
    public RevivePage RevivePage;
    public CutsceneUI CutsceneUI;
    public DeathCauseEffect DeathCauseEffect;
    public IngameCurrencyHUD IngameCurrencyHUD;
    public IngameMissionsPage IngameMissionsPage;
    public PausePage PausePage;
    public RacingHUD RacingHUD;
    public RacingPrewarm RacingPrewarm;
    public VideoResultPopup VideoResult;
    public GameObject m_dashTutorial;
    public WalkChallengeHUD WalkChallengeHUD;
    public GameObject m_dashMeterContent;

    public GameObject m_racingInput;

    public GameObject m_pauseButton;

    private Camera m_uiCamera;

    /// <summary>
    /// Yielding once defers the rest of Start to the next frame. The static
    /// ReturningWithoutCompletion flag is cleared on entering a level because ReturnToMenus sets
    /// it, and LevelSelection reads it to decide whether to play the next-level unlock.
    /// </summary>
    private IEnumerator Start()
    {
        Debug.Log("wq debug IngameUIManager::start method executed...");

        yield return null;

        LevelSelection.ReturningWithoutCompletion = false;
        LevelDefinitions.Initialize();

        // The camera on this same object; OpenCharacterSelectionPage and
        // CloseCharacterSelectionPage toggle it, so it must be cached before either runs.
        m_uiCamera = GetComponent<Camera>();

        // Walking mode hides the racing HUD for the whole run; racing mode shows it only once
        // OnStartGame runs.
        if (GameManager.GameMode == GameMode.Walking)
        {
            RacingHUD.SetActive(false);
        }
    }

    /// <summary>
    /// The static event brings the cameras back when the character page closes; OnDisable removes
    /// the same handler so the event does not keep calling a disabled manager.
    /// </summary>
    private void OnEnable()
    {
        CharacterSelectionPage.OnPageClosed += CloseCharacterSelectionPage;
    }

    private void OnDisable()
    {
        CharacterSelectionPage.OnPageClosed -= CloseCharacterSelectionPage;
    }

    public void OnStartIntro()
    {
        m_tapToStart.SetActive(false);
    }

    /// <summary>
    /// Walking shows the tap-to-start prompt, which OnStartIntro and OnStartGame hide again; racing
    /// hands the pre-race phase to RacingPrewarm.
    /// </summary>
    public void OnStartPrewarm()
    {
        Debug.Log("wq debug IngameUIManager::OnStartPrewarm method executed...");

        if (GameManager.GameMode == GameMode.Walking)
        {
            m_tapToStart.SetActive(true);
            Text[] txts = m_tapToStart.GetComponentsInChildren<Text>();
            for (int i = 0; i < txts.Length; i++)
            {
                Debug.Log("wq debug IngameUIManager::OnStartPrewarm name=" + txts[i].name + ", txt=" + txts[i].text);
            }
        }
        else
        {
            RacingPrewarm.Initialize();
        }
    }

    public void OnStartGame()
    {
        IngameMissionsPage.Close();
        m_tapToStart.SetActive(false);

        if (GameManager.GameMode == GameMode.Racing)
        {
            m_racingInput.SetActive(true);
            RacingPrewarm.StartGame();
            RacingHUD.SetActive(true);
        }
    }

    /// <summary>
    /// Both modes end with the game-over page and the currency HUD. Walking reveals every mission
    /// item; racing first turns off race input and tells the racing HUD.
    /// </summary>
    public void OnLevelCompleted()
    {
        m_dashMeterContent.SetActive(false);

        if (GameManager.GameMode == GameMode.Walking)
        {
            IngameMissionsPage.ShowAllMissionItems();
        }
        else if (GameManager.GameMode == GameMode.Racing)
        {
            m_racingInput.SetActive(false);
            RacingHUD.OnGameOver();
        }
        
        GameOverPage.OnLevelCompleted();
        IngameCurrencyHUD.OnGameOver();
        IngameCurrencyHUD.ShowCurrencyButton();
    }

    /// <summary>
    /// Failure handling is moved into a coroutine so that its frame waits and timed delay do not
    /// block the caller.
    /// </summary>
    public void OnLevelFailed(PlayerCharacter.DeathCause cause)
    {
        StartCoroutine(WaitAndFail(cause));
    }

    /// <summary>
    /// Each frame the pause button is shown only while the state is Ingame, so it disappears by
    /// itself once WaitAndFail switches to WaitingForRevive or LevelEnd.
    /// </summary>
    private void Update()
    {
        bool showPause = SingletonBehaviour<GameManager>.Instance.GameState == GameState.Ingame;
        m_pauseButton.SetActive(showPause);
    }

    /// <summary>
    /// Two end-of-frame waits, the death animation, then one second before choosing. TryCount 3
    /// opens the revive page and sets WaitingForRevive; TryCount 4 shows the game-over page and
    /// sets LevelEnd.
    /// </summary>
    IEnumerator WaitAndFail(PlayerCharacter.DeathCause cause)
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame(); // UI was not updating this frame so iwaits until two frames passed

        DeathCauseEffect.Animate(cause);
        yield return new WaitForSeconds(1f);

        if (SingletonBehaviour<GameManager>.Instance.TryCount <= 3)
        {
            RevivePage.Open();
            SingletonBehaviour<GameManager>.Instance.SetGameState(GameState.WaitingForRevive);
        }
        else
        {
            ShowGameover();
            SingletonBehaviour<GameManager>.Instance.SetGameState(GameState.LevelEnd);
        }
    }

    /// <summary>
    /// Unlike the completed path, this opens the missions page before revealing its items, then
    /// shows the failed variant of the game-over page.
    /// </summary>
    public void ShowGameover()
    {
        m_dashMeterContent.SetActive(false);

        IngameMissionsPage.Open();
        IngameMissionsPage.ShowAllMissionItems();
        GameOverPage.OnLevelFailed();
        IngameCurrencyHUD.OnGameOver();
        IngameCurrencyHUD.ShowCurrencyButton();
    }

    public void Restart()
    {
        CheckAdRequirement();
        SceneController.RestartWithLoadingScreen();
    }

    public void StartCutscene(bool letterbox)
    {
        if (letterbox)
        {
            CutsceneUI.Appear();
        }
    }

    public void EndCutscene(bool letterbox)
    {
        if (letterbox)
        {
            CutsceneUI.Disappear();
        }
    }

    public void CollectSC()
    {
        IngameCurrencyHUD.CollectSC();
    }

    public void OpenIAPStore()
    {
        SingletonBehaviour<InAppPurchasePage>.Instance.OpenStore();
    }

    /// <summary>
    /// Input is disabled before the pause page opens; the missions page shows its paused state only
    /// in walking mode.
    /// </summary>
    public void ShowPause()
    {
        SingletonBehaviour<UserInput>.Instance.SetInputEnabled(false);
        PausePage.Open();
        if (GameManager.GameMode == GameMode.Walking)
        {
            IngameMissionsPage.ShowPaused();
        }
    }

    /// <summary>
    /// Input comes back through a coroutine 0.1 s after the pause page resumes, not in the same
    /// call.
    /// </summary>
    public void ClosePause()
    {
        PausePage.Resume();
        IngameMissionsPage.HidePaused();

        StartCoroutine(CoroutineExtensions.DelayAction(() =>
        {
            SingletonBehaviour<UserInput>.Instance.SetInputEnabled(true);
        }, .1f));
    }

    /// <summary>
    /// Setting ReturningWithoutCompletion makes LevelSelection.Start stop before scrolling to or
    /// unlocking the next level; LoadNextLevel loads the same main menu without setting it.
    /// </summary>
    public void ReturnToMenus()
    {
        LevelSelection.ReturningWithoutCompletion = true;
        CheckAdRequirement();
        SceneController.LoadMainMenu();
    }

    /// <summary>
    /// Both cameras stay off while the character page is open; CloseCharacterSelectionPage, reached
    /// only through the OnPageClosed event, turns them back on.
    /// </summary>
    public void OpenCharacterSelectionPage()
    {
        SingletonBehaviour<CameraManager>.Instance.SetCameraEnabled(false);
        m_uiCamera.enabled = false;
        SingletonBehaviour<CharacterSelectionPage>.Instance.Open();
    }

    private void CloseCharacterSelectionPage()
    {
        SingletonBehaviour<CameraManager>.Instance.SetCameraEnabled(true);
        m_uiCamera.enabled = true;
    }

    public void LoadNextLevel()
    {
        CheckAdRequirement();
        SceneController.LoadMainMenu();
    }

    /// <summary>
    /// Called before every scene change in this class; a skippable ad plays only when AdManager
    /// reports one is due.
    /// </summary>
    private void CheckAdRequirement()
    {
        if (AdManager.ShouldShowSkippableVideoAd())
        {
            AdManager.ShowSkippableVideoAd();
        }
    }

    public void OnRewardedSuccess()
    {
        VideoResult.InitializeSuccess();
    }

    public void OnRewardedFailed()
    {
        VideoResult.InitializeFailed();
    }

    public void SetFinalRacingStats(float time, int rank, int pScore)
    {
        GameOverPage.SetFinalRacingStats(time, rank, pScore);
    }

    public void SetDashTutorial(bool enabled)
    {
        Debug.Log("wq debug IngameUIManager::SetDashTutorial method executed..., enabled=" + enabled.ToString());

        m_dashTutorial.SetActive(enabled);
    }
}

/*
 * Shows the end-of-level popup. Open takes a screenshot and branches on game mode. Walking mode
 * goes straight to the end content with every button hidden and then checks ads. Racing mode first
 * shows the racing page, and OpenRacingEnd later animates it away and reveals the end content with
 * menu and restart. OnLevelCompleted and OnLevelFailed call Open first and then enable the buttons
 * for their outcome. Update maps the Escape key onto whichever of menu or next level is currently
 * visible.
 */
using ALVORIA;
using ALVORIA.CrossPromotion;
using UnityEngine;
using UnityEngine.UI;

public class GameOverPage : Popup
{
    public GameObject m_endContent;
    public GameObject m_racingContent;
    public GameObject m_nextLevelButton;
    public GameObject m_restartButtonBig;
    public GameObject m_restartButtonSmall;
    public GameObject m_buttonMenu;
    public CrossPromotionDisplay m_crossPromoSquare;
    public GameObject m_rewardedAdButton;
    public Color m_completedTextColor;
    public Color m_failedTextColor;
    public Animation m_racingAnimator;
    public AnimationClip m_racingAppear;
    public AnimationClip m_racingDisappear;
    public Image m_screenshotImage;
    public GameOverRacingPage m_racingPage;
    private IngameMissionsPage m_ingameMissionsPage;

    public override void Start() {
        Debug.Log("wq debug GameOverPage::Start method...");
        base.Start();
        m_ingameMissionsPage = FindObjectOfType<IngameMissionsPage>();
    }

    private void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            PressedBackButton();
        }

        
    }

    private void PressedBackButton() {
        Debug.Log("wq debug GameOverPage::PressedBackButton method executed...");
        // Escape goes to the menu when the menu button is visible, otherwise to the next level
        // when that button is visible. It does nothing while character selection is active or the
        // store content is showing.
        if (m_buttonMenu.activeSelf && !SingletonBehaviour<CharacterSelectionPage>.Instance.m_active && !SingletonBehaviour<InAppPurchasePage>.Instance.m_content.activeSelf) {
            SingletonBehaviour<IngameUIManager>.Instance.ReturnToMenus();
        }
        else if (m_nextLevelButton.activeSelf && !SingletonBehaviour<CharacterSelectionPage>.Instance.m_active && !SingletonBehaviour<InAppPurchasePage>.Instance.m_content.activeSelf) {
            SingletonBehaviour<IngameUIManager>.Instance.LoadNextLevel();
        }
    }

    public override void Open() {
        Debug.Log("wq debug GameOverPage::Open method...");
        
        // The screenshot is taken as the page opens, then the layout is chosen by game mode. Modes
        // other than walking and racing get neither layout.
        base.Open();
        SingletonBehaviour<ShareToServices>.Instance.TakeScreenshot();

        if (GameManager.GameMode == GameMode.Walking) {
            OpenEnd();
        }
        else if (GameManager.GameMode == GameMode.Racing) {
            OpenRacing();
        }
    }

    public void SetFinalRacingStats(float time, int rank, int pScore) {
        Debug.Log("wq debug GameOverPage::SetFinalRacingStats method, time="+time + ", rank=" + rank + ",pScore=" + pScore);
        m_racingPage.SetFinalStats(time, rank, pScore);
    }

    private void OpenEnd() {
        Debug.Log("wq debug GameOverPage::OpenEnd method...");
        // Time scale is reset to 1 on each entry path, so the page runs at normal game speed.
        Time.timeScale = 1;
        m_racingContent.SetActive(false);
        m_endContent.SetActive(true);
        // Every end button starts hidden here, including the second Button under the end content,
        // which must exist. OnLevelCompleted or OnLevelFailed then turn on their own buttons after
        // Open returns.
        m_endContent.GetComponentsInChildren<Button>()[1].gameObject.SetActive(false);
        m_buttonMenu.SetActive(false);
        m_nextLevelButton.SetActive(false);
        m_restartButtonBig.SetActive(false);
        m_restartButtonSmall.SetActive(false);
        m_rewardedAdButton.SetActive(false);
        FindObjectOfType<IngameCurrencyHUD>().Show();
        
        CheckAds();
    }

    public void OpenRacingEnd() {
        Debug.Log("wq debug GameOverPage::OpenRacingEnd method...");
        Time.timeScale = 1;
        m_buttonMenu.SetActive(true);
        m_nextLevelButton.SetActive(false);
        m_restartButtonBig.SetActive(true);
        m_restartButtonSmall.SetActive(false);
        m_rewardedAdButton.SetActive(false);
        // The racing panel plays its disappear clip and is swapped for the end content 0.1 seconds
        // later.
        m_racingAnimator.Play(m_racingDisappear.name);
        StartCoroutine(CoroutineExtensions.DelayAction(() => {
            m_racingContent.SetActive(false);
            m_endContent.SetActive(true);
            m_endContent.GetComponentsInChildren<Button>()[1].gameObject.SetActive(false);
            FindObjectOfType<IngameCurrencyHUD>().Show();
        }, 0.1f));
    }

    private void CheckAds() {
        Debug.Log("wq debug GameOverPage::CheckAds method...");
        // A rewarded level-end ad takes priority over cross-promotion. Its button appears only
        // when the placement is ready, but the cross-promo counter is reset either way.
        if (AdManager.ShouldShowRewardedLevelEnd()) {
            if (AdManager.IsPlacementReady(AdManager.AdPlacement.LevelEnd)) {
                m_rewardedAdButton.SetActive(true);
            }

            GameManager.GameplaysSinceLastCrossPromoSquare = 0;
        }
        else if (AdManager.ShouldShowCrossPromo()) {
            m_crossPromoSquare.Open();
        }
    }

    private void OpenRacing() {
        Debug.Log("wq debug GameOverPage::OpenRacing method...");
        Time.timeScale = 1;
        m_racingContent.SetActive(true);
        m_endContent.SetActive(false);
        
        // Racing mode shows the racing results page first; OpenRacingEnd later moves on to the end
        // content.
        m_racingPage.Activate();
    }

    public void OnLevelCompleted() {
        Debug.Log("wq debug GameOverPage::OnLevelCompleted method...");
        // Open runs first because it may hide the buttons; a completed level then shows next level
        // and the small restart button.
        Open();
        m_ingameMissionsPage.SetTopic("LEVEL COMPLETED!", m_completedTextColor);
        m_nextLevelButton.SetActive(true);
        m_restartButtonSmall.SetActive(true);
    }

    public void OnLevelFailed() {
        Debug.Log("wq debug GameOverPage::OnLevelFailed method...");
        Open();
        m_ingameMissionsPage.SetTopic("LEVEL FAILED!", m_failedTextColor);
        m_buttonMenu.SetActive(true);
        m_restartButtonBig.SetActive(true);
    }

    public void SetScreenshot(Sprite image) {
        Debug.Log("wq debug GameOverPage::SetScreenshot method...");
        m_screenshotImage.sprite = image;
    }
}

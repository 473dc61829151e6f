/*
 * Drives an in-game store screen that renders through its own camera. Opening it shows either an
 * online or an offline store section, depending on whether IAPManager reports it is initialized.
 * Closing hides everything and hands control back to the main menu and the level selection arrows.
 * Purchase results reach the purchasing popup through callbacks registered in InitializePurchase.
 * Rewarded ad results reach the video result popup, and a completed ad grants 50 SC. Start must
 * run before OpenStore, OpenDashPopup or Close, since those use the camera it fetches.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class InAppPurchasePage : SingletonBehaviour<InAppPurchasePage>
{
    public static System.Action OnPageClosed;

    public GameObject m_content;
    public GameObject m_storeContent;
    public GameObject m_storeOnline;
    public GameObject m_storeOffline;
    public GameObject m_dashPopup;
    public VideoResultPopup m_videoResultPopup;
    public PurchasingPopup m_purchasingPopup;

    private Camera m_camera;

    public Text m_adSCText;

    private LevelSelection m_levelSelection;


    private void Start()
    {
Debug.Log( "wq debug InAppPurchasePage::Start method executed...");
        // Level selection may be absent from the scene, in which case this is null and the checks
        // in OpenStore and Close skip the arrow calls.
        m_levelSelection = FindObjectOfType<LevelSelection>();

        // The camera on this same object stays disabled until OpenStore or OpenDashPopup turns it
        // on, and Close turns it off again.
        m_camera = GetComponent<Camera>();
        m_camera.enabled = false;

        Vector3 pos = transform.position;
        pos.y += 20f;
        transform.position = pos;

        // Matches the 50 SC that OnAdCompleted grants, so the label and the reward must be changed
        // together.
        m_adSCText.text = "50";

        m_storeOnline.SetActive(false);
        m_storeOffline.SetActive(false);
    }

    public void OpenStore()
    {
Debug.Log( "wq debug InAppPurchasePage::OpenStore method executed...");
        AnalyticsManager.ReportCustomEvent("IAPStoreOpened");

        // Both sections are reset first so that only the one chosen below is visible, even if the
        // initialization state changed since the last opening.
        m_storeOnline.SetActive(false);
        m_storeOffline.SetActive(false);

        m_camera.enabled = true;
        m_content.SetActive(true);
        m_storeContent.SetActive(true);

        if (m_levelSelection)
        {
            // Arrows stay hidden while the store covers the screen; Close restores them through
            // UpdateArrows.
            m_levelSelection.HideArrows();
        }

Debug.Log( "wq debug InAppPurchasePage::OpenStore method, IAPManager.IsInitialized()="+IAPManager.IsInitialized());

        if (IAPManager.IsInitialized())
        {
            m_storeOnline.SetActive(true);
            // Find sees only active objects, so once an earlier opening has hidden "PackAd" it
            // returns null and there is nothing left to hide.
            GameObject.Find("PackAd")?.SetActive(false);

            Text[] texts = m_storeOnline.GetComponentsInChildren<Text>();
            for (int i = 0; i < texts.Length; i++)
            {
                // Only a label whose text matches exactly is blanked; every other label keeps its
                // text.
                if (texts[i].text == "Any purchase removes ads!")
                {
                    texts[i].text = "";
                }
            }
        }
        else
        {
            m_storeOffline.SetActive(true);
        }
    }

    public void InitializePurchase()
    {
Debug.Log( "wq debug InAppPurchasePage::InitializePurchase method executed...");
        // Registers this page's handlers so that IAPManager success and failure are forwarded to
        // the purchasing popup.
        IAPManager.SetCallbacks(OnIAPSuccess, OnIAPFailed);
        m_purchasingPopup.OnInitialize();
    }

    public void OpenDashPopup()
    {
Debug.Log( "wq debug InAppPurchasePage::OpenDashPopup method executed...");
        // Unlike OpenStore, there is no offline fallback here: when the store is not initialized
        // nothing is shown at all.
        if (IAPManager.IsInitialized() == false)
        {
            return;
        }

        m_camera.enabled = true;
        m_content.SetActive(true);
        m_dashPopup.SetActive(true);
    }

    public void Close()
    {
Debug.Log( "wq debug InAppPurchasePage::Close method executed...");
        // The main page is shown again only when a MainMenu instance exists.
        if (SingletonBehaviour<MainMenu>.Instance)
        {
            SingletonBehaviour<MainMenu>.Instance.ShowMainPage(false);
        }

        m_camera.enabled = false;

        m_content.SetActive(false);
        m_storeContent.SetActive(false);
        m_dashPopup.SetActive(false);

        if (m_levelSelection)
        {
            m_levelSelection.UpdateArrows();
        }
    }

    private void OnIAPSuccess()
    {
Debug.Log( "wq debug InAppPurchasePage::OnIAPSuccess method executed...");
        m_purchasingPopup.OnSuccess();
    }

    private void OnIAPFailed(string error)
    {
Debug.Log( "wq debug InAppPurchasePage::OnIAPFailed method executed...");
        m_purchasingPopup.OnFailed();
    }

    public void ShowAdToGetSC()
    {
Debug.Log( "wq debug InAppPurchasePage::ShowAdToGetSC method executed...");
        // Callbacks are set for each request and removed in both result handlers, so they don't
        // stay attached after this ad's result.
        AdManager.SetCallbacks(OnAdCompleted, OnAdFailed);
        AdManager.ShowRewardedAd(AdManager.AdPlacement.Store);
    }

    private void OnAdCompleted()
    {
Debug.Log( "wq debug InAppPurchasePage::OnAdCompleted method executed...");
        ResourceManager.AddSC(50);
        m_videoResultPopup.InitializeSuccessWithAmount(50);
        AdManager.RemoveCallbacks();
    }

    private void OnAdFailed()
    {
Debug.Log( "wq debug InAppPurchasePage::OnAdFailed method executed...");
        m_videoResultPopup.InitializeFailed();
        AdManager.RemoveCallbacks();
    }
}

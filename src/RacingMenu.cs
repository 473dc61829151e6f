/*
 * Runs the racing episode menu, a singleton with its own camera and a horizontal scroll snap of
 * episode pages. Awake caches the camera, the scroll components and every page, including inactive
 * ones, before OnEnable subscribes to the snap's drag events. Open and Close switch the camera and
 * content together with MainMenu. Arrows hide when a drag starts and are recomputed 0.3 seconds
 * after it ends. IsEpisodeLocked holds the lock rule the pages use, and CheckLocks re-initializes
 * all of them.
 */
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityEngine;

public class RacingMenu : SingletonBehaviour<RacingMenu>
{
    private Camera m_camera;

    public GameObject m_content;

    public GameObject m_arrowLeft;
    public GameObject m_arrowRight;

    private Coroutine m_changePageRoutine;

    public ScrollRect ScrollRect { get; private set; }
    public HorizontalScrollSnap ScrollSnap { get; private set; }

    private RacingEpisodePage[] m_epPages;

    public override void Awake()
    {
        Debug.Log("wq debug RacingMenu::Awake method executed...");
        
        base.Awake();

        m_camera = GetComponent<Camera>();
        // The camera starts off and only Open enables it, so the menu renders nothing until it is
        // opened.
        m_camera.enabled = false;

        ScrollRect = GetComponentInChildren<ScrollRect>( true );
        ScrollSnap = GetComponentInChildren<HorizontalScrollSnap>( true );

        m_epPages = GetComponentsInChildren<RacingEpisodePage>(true);
    }

    void OnEnable()
    {
        Debug.Log("wq debug RacingMenu::OnEnable method executed...");
        
        ScrollSnap.OnDragBegin += HideArrows;
        ScrollSnap.OnDragEnd += DelayedUpdateArrows;
    }

    void OnDisable()
    {
        Debug.Log("wq debug RacingMenu::OnDisable method executed...");

        ScrollSnap.OnDragBegin -= HideArrows;
        ScrollSnap.OnDragEnd -= DelayedUpdateArrows;
    }

    public void Open()
    {
        Debug.Log("wq debug RacingMenu::Open method executed...");
        
        AnalyticsManager.ReportCustomEvent( "RacingMenuOpened" );

        MainMenu.Instance.OpenRacingMenu();
        m_camera.enabled = true;
        m_content.SetActive( true );
        // GameObject.Find returns only active objects, so a button already hidden (by an earlier
        // opening or the settings) is not found and stays hidden.
        GameObject.Find("ButtonLeaderboards")?.SetActive(false);
        GameObject.Find("ButtonCharacterSelection")?.SetActive(false);
        GameObject.Find("ButtonIAPStore")?.SetActive(false);

        // The content scale is reset to 1 on every open, so a scale left over from before does not
        // carry over.
        m_content.transform.localScale = new Vector3(1f, 1f, 1f);

        // Both arrows start hidden and are shown by the delayed update.
        m_arrowLeft.SetActive(false);
        m_arrowRight.SetActive(false);

        DelayedUpdateArrows();
    }

    public void Close()
    {
        Debug.Log("wq debug RacingMenu::Close method executed...");

        MainMenu.Instance.CloseRacingMenu();
        m_camera.enabled = false;

        m_content.SetActive( false );
    }

    public void CheckLocks()
    {
        Debug.Log("wq debug RacingMenu::CheckLocks method executed...");
        
        for (int i = 0; i < m_epPages.Length; i++)
        {
            m_epPages[i].ReInitialize();
        }
    }

    public void NextPage()
    {
        Debug.Log("wq debug RacingMenu::CheckLocks method executed...");

        ScrollSnap.NextScreen();
    }

    public void PreviousPage()
    {
        Debug.Log("wq debug RacingMenu::PreviousPage method executed...");
        
        ScrollSnap.PreviousScreen();
    }

    public void HideArrows()
    {
        Debug.Log("wq debug RacingMenu::HideArrows method executed...");

        m_arrowRight.SetActive( false );
        m_arrowLeft.SetActive( false );
    }

    void DelayedUpdateArrows()
    {
        Debug.Log("wq debug RacingMenu::DelayedUpdateArrows method executed...");

        // Stopping the pending update first means only the latest timer runs, so quick repeated
        // drags lead to a single arrow update 0.3 seconds after the last one.
        if (m_changePageRoutine != null)
        {
            StopCoroutine( m_changePageRoutine );
        }
        
        m_changePageRoutine = StartCoroutine( CoroutineExtensions.DelayAction( UpdateArrows, 0.3f) );
    }

    public void UpdateArrows()
    {
        Debug.Log("wq debug RacingMenu::UpdateArrows method executed...");

        // Arrows follow the current screen. With 3 screens, screen 0 shows only the right arrow,
        // screen 1 shows both, and screen 2 shows only the left.
        bool arrowRightActive = ScrollSnap.CurrentScreen() < ScrollSnap.ScreenCount - 1;
        m_arrowRight.SetActive( arrowRightActive );

        bool arrowLeftActive = ScrollSnap.CurrentScreen() > 0;
        m_arrowLeft.SetActive( arrowLeftActive );
    }

    public bool IsEpisodeLocked( EpisodeDefinition ep )
    {
        Debug.Log("wq debug RacingMenu::IsEpisodeLocked method executed...");

        bool locked = SaveData.GetEpisodeSaveData( ep ).Locked;

        int current = SaveData.GetStarCount();
        int required = ep.StarsRequired;

        // Reaching the required star count saves the episode as unlocked. Otherwise the saved lock
        // flag is returned unchanged.
        if (current >= required)
        {
            SaveData.SaveEpisodeLocked( ep, false );
            locked = false;
        }

        return locked;
    }
}

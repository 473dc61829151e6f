/*
 * Controls the character selection popup. Open shows the content and, one frame later, builds the
 * list the first time, restores the saved selection and enables the page camera. While the page is
 * active, Update hides the action button during a drag. After a mouse release it runs ChangePage
 * with a delay; ChangePage reads the list's current page, sets up the action button, updates the
 * arrows and shows the button. The action button calls back into UnlockCharacter or UseCharacter,
 * and UseCharacter saves the choice and closes the page, which fires OnPageClosed. Names are typed
 * out one letter at a time into every m_nameText.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using System.Collections;

/// <summary>
/// Controller for Character selection page
/// </summary>
public class CharacterSelectionPage : SingletonBehaviour<CharacterSelectionPage>
{
    /// <summary>
    /// Static event raised on every Close. CharacterSelectionButton subscribes to it to rebuild its
    /// model.
    /// </summary>
    public static System.Action OnPageClosed;

    //Popup content
    public GameObject m_content;
    public CharacterSelectionActionButton m_actionButton;
    /// <summary>
    /// Filled on the first Initialize. Its indices are the same ones used by the display list pages
    /// and by the saved character index.
    /// </summary>
    private CharacterLibraryItem[] m_characters;
    public CharacterDisplayList m_displayList;

    public Text[] m_nameText;
    
    public AudioClipData m_typeWriterAudio;

    private bool m_initialized;

    //Character details
    private CharacterLibraryItem m_currentSelectedCharacter;
    private int m_currentSelectedIndex;
    
    /// <summary>
    /// Update does nothing while this is false.
    /// </summary>
    public bool m_active;
    
    /// <summary>
    /// Set when a drag is seen and cleared when the release sound plays, so the sound plays once
    /// per drag and not on a plain tap.
    /// </summary>
    private bool m_canPlayAudio;
    public AudioClipData m_onReleaseAudio;
    
    //Arrow navigation
    public HorizontalScrollSnap m_snapRect;
    public GameObject m_arrowLeft;
    public GameObject m_arrowRight;

    private Camera m_camera;
    /// <summary>
    /// Seconds since the open sequence finished. Releases within the first 0.2 s are ignored.
    /// </summary>
    private float m_openTimer;
    Coroutine m_changePageRoutine;
    Coroutine m_nameWriteSequence;

    public override void Awake()
    {
        base.Awake();

        m_camera = GetComponent<Camera>();
        // The page camera stays off until OpenSequence has finished its setup.
        m_camera.enabled = false;

        SetName(string.Empty);
    }

    public void Open()
    {
        AnalyticsManager.ReportCustomEvent("CharacterStoreOpened"); //custom event: when character store is open
        m_canPlayAudio = false;
        m_active = true;
        m_content.SetActive(true);
        m_content.transform.localScale = new Vector3(1, 1, 1);
        StartCoroutine(OpenSequence());
    }

    IEnumerator OpenSequence()
    {
        // Setup is deferred by one frame, until after m_content has been activated.
        yield return null;

        Initialize();
        // ChangePage reads the list's current page, so it has to run after Initialize has snapped
        // the list to the saved index.
        ChangePage();
        
        m_camera.enabled = true;
        m_openTimer = 0;
    }

    public void Close()
    {
        m_active = false;
        m_content.SetActive(false); 

        if (OnPageClosed != null)
        {
            OnPageClosed.Invoke();
        }
        
        m_camera.enabled = false;
    }

    public void Initialize()
    {
        // The first open builds the list. Later opens only restart the idle animations.
        if (!m_initialized)
        {
            m_characters = SingletonBehaviour<CharacterLibrary>.Instance.Characters;

            m_displayList.Initialize(m_characters);
            // The saved index picks the character shown first, and it must lie within the library
            // array.
            m_currentSelectedCharacter = m_characters[SaveData.GetCurrentCharacterIndex()];  // 返回上次选中的角色。

            if(m_currentSelectedCharacter.Name == "Piney")
            {
                // The name is overwritten on the shared library item, so the replacement stays for
                // later opens.
                m_currentSelectedCharacter.Name = "菠萝";
            }
            
            Debug.Log("dev debug CharacterSelectionPage::Initialize method this.m_currentSelectedCharacter.Name=" + m_currentSelectedCharacter.Name);

            SetName(m_currentSelectedCharacter.Name);
            // Snapping to the same saved index makes ChangePage pick the same character that was
            // stored above.
            m_snapRect.SnapToPage(SaveData.GetCurrentCharacterIndex());
            m_initialized = true;
        }
        else
        {
            m_displayList.PlayIdles();
        }
    }
    
    public void NextPage()
    {
        m_snapRect.NextScreen();
    }

    public void PreviousScreen()
    {
        m_snapRect.PreviousScreen();
    }

    void Update()
    {
        if (!m_active)
        {
            return;
        }

        if (Input.GetMouseButtonUp(0) && m_openTimer > 0.2f)
        {
            if(m_canPlayAudio)
            {
                m_canPlayAudio = false;
                SingletonBehaviour<AudioManager>.Instance.PlaySFX(m_onReleaseAudio);
            }
            
            // The pending delay is restarted, so with several releases within 0.2 s only the last
            // one calls ChangePage.
            if (m_changePageRoutine != null)
            {
                StopCoroutine(m_changePageRoutine);
            }
            // ChangePage runs 0.2 s after the release and reads whichever page the list is on at
            // that moment.
            m_changePageRoutine = StartCoroutine(CoroutineExtensions.DelayAction(ChangePage, 0.2f));
        }

        if (m_displayList.IsDragging)
        {
            m_canPlayAudio = true;
            m_actionButton.Hide();
        }
        
        m_openTimer += Time.deltaTime;
    }

    public void ChangePage()
    {
        // The page index is used directly as an index into m_characters.
        m_currentSelectedIndex = m_displayList.GetCurrentPageIndex();
        m_currentSelectedCharacter = m_characters[m_currentSelectedIndex];
        UpdateButtonParameters();
        UpdateArrows();
        m_actionButton.Show();
    }

    private void UpdateArrows()
    {
        // The left arrow is hidden on the first screen and the right arrow on the last. For
        // example, with ScreenCount 5, screen 4 hides the right arrow.
        bool left = !(m_snapRect.CurrentScreen() <= 0);
        m_arrowLeft.SetActive(left);
        
        bool right = !(m_snapRect.CurrentScreen() >= m_snapRect.ScreenCount - 1);
        m_arrowRight.SetActive(right);
    }

    private void UpdateButtonParameters()
    {
        Debug.Log("dev debug CharacterSelectionPage::UpdateButtonParameters method executed..., this.m_currentSelectedCharacter.Unlock =" + m_currentSelectedCharacter.Unlock + ", name=" + m_currentSelectedCharacter.Name);
        // Known names are replaced in place with fixed display strings before the button is set up
        // and the name is written. The comparisons are exact and case-sensitive, so a name not
        // listed stays unchanged, and a name already replaced matches nothing on later calls.
        if(m_currentSelectedCharacter.Name == "Pineappel")
        {
            m_currentSelectedCharacter.Name = "菠萝";
        }
        if(m_currentSelectedCharacter.Name == "Pine")
        {
            m_currentSelectedCharacter.Name = "菠萝";
        }
        if(m_currentSelectedCharacter.Name == "Piney")
        {
            m_currentSelectedCharacter.Name = "菠萝";
        }
        if(m_currentSelectedCharacter.Name == "Ramenja")
        {
            m_currentSelectedCharacter.Name = "面条";
        }
        if(m_currentSelectedCharacter.Name == "Tico")
        {
            m_currentSelectedCharacter.Name = "小绵羊";
        }
        if(m_currentSelectedCharacter.Name == "Slurpy")
        {
            m_currentSelectedCharacter.Name = "凉粉";
        }
        if(m_currentSelectedCharacter.Name == "Frizzie")
        {
            m_currentSelectedCharacter.Name = "薯条";
        }
        if(m_currentSelectedCharacter.Name == "Hot Dawg")
        {
            m_currentSelectedCharacter.Name = "热狗";
        }
        if(m_currentSelectedCharacter.Name == "Big Pan")
        {
            m_currentSelectedCharacter.Name = "平底锅";
        }
        if(m_currentSelectedCharacter.Name == "Big Pan")
        {
            m_currentSelectedCharacter.Name = "平底锅";
        }
        if(m_currentSelectedCharacter.Name == "Cuppy")
        {
            m_currentSelectedCharacter.Name = "冰激凌";
        }
        if(m_currentSelectedCharacter.Name == "Poppy")
        {
            m_currentSelectedCharacter.Name = "爆米花";
        }
        if(m_currentSelectedCharacter.Name == "Butters")
        {
            m_currentSelectedCharacter.Name = "黄油";
        }
        if(m_currentSelectedCharacter.Name == "Peppe")
        {
            m_currentSelectedCharacter.Name = "三明治";
        }
        if(m_currentSelectedCharacter.Name == "Doh Nut")
        {
            m_currentSelectedCharacter.Name = "甜甜圈";
        }
        if(m_currentSelectedCharacter.Name == "Hammie")
        {
            m_currentSelectedCharacter.Name = "汉堡";
        }
        if(m_currentSelectedCharacter.Name == "Cinnamonster")
        {
            m_currentSelectedCharacter.Name = "肉桂面包";
        }
        if(m_currentSelectedCharacter.Name == "Choco-Loco")
        {
            m_currentSelectedCharacter.Name = "可可蛋糕";
        }
        
        // Starting characters and characters saved as unlocked get the use button. Each remaining
        // unlock type sets the button up with InitSC. If Unlock matches none of the branches, the
        // button keeps its previous setup.
        if (m_currentSelectedCharacter.Unlock == CharacterLibraryItem.UnlockType.Start || SaveData.IsCharacterUnlocked(m_currentSelectedCharacter))
        {
            m_actionButton.InitUse();
        }
        else if (m_currentSelectedCharacter.Unlock == CharacterLibraryItem.UnlockType.Ad)
        {
            m_actionButton.InitSC();
        }
        else if (m_currentSelectedCharacter.Unlock == CharacterLibraryItem.UnlockType.IAP)
        {
            m_actionButton.InitSC();
        }
        else if (m_currentSelectedCharacter.Unlock == CharacterLibraryItem.UnlockType.SC)
        {
            m_actionButton.InitSC();
        }

        // This runs after the replacements, so the typed text uses the replaced name.
        WriteName();
    }

    public void UnlockCharacter()
    {
        SaveData.UnlockCharacter(m_currentSelectedCharacter);
        // Running the setup again after saving switches the action button to its use state.
        UpdateButtonParameters();
    }

    public void UseCharacter()
    {
        // The choice is stored before Close, so the OnPageClosed listeners rebuild with the new
        // character.
        CharacterLibrary.SetCurrentCharacter(m_currentSelectedCharacter.Character);
        SaveData.SetCurrentCharacterIndex(m_currentSelectedIndex);
        Close();
    }

    private void WriteName()
    {
        // Only the first text is compared. Writing the name that is already shown is skipped, for
        // example when UnlockCharacter re-runs the setup.
        if (m_nameText[0].text == m_currentSelectedCharacter.Name)
        {
            return;
        }
        
        // Any typing still running is stopped, so two sequences do not write into the texts at the
        // same time.
        if (m_nameWriteSequence != null)
        {
            StopCoroutine(m_nameWriteSequence);
        }
        m_nameWriteSequence = StartCoroutine(WriteNameSequence());
    }

    IEnumerator WriteNameSequence()
    {
        // A looping typewriter sound plays and is stopped after the last letter.
        AudioSource source = SingletonBehaviour<AudioManager>.Instance.PlaySFX(m_typeWriterAudio, true);

        SetName(string.Empty);

        int index = 0;
        string name = m_currentSelectedCharacter.Name;
        
        float delay = .05f;
        string result = string.Empty;
        // One character is added every 0.05 s, so a 6-letter name takes about 0.3 s.
        while (index < name.Length)
        {
            result += name[index++];
            SetName(result);
            yield return new WaitForSeconds(delay);
        }
        
        source.Stop();
    }

    void SetName(string str)
    {
        // Every text gets the same string.
        for (int i = 0; i < m_nameText.Length; i++)
        {
            m_nameText[i].text = str;
        }
    }
}

/*
 * Switches a character selection button between four content panels (use, in-app purchase, ad and
 * soft-currency purchase) and stores the matching handler in PressAction. The parent
 * CharacterSelectionPage calls one of the Init methods whenever the selected character changes,
 * and OnPress later runs whichever handler was stored. A successful purchase calls back into the
 * page's UnlockCharacter, which runs the page's button setup again and so moves this button to its
 * use state. Hide and Show play their clips only when the visible state actually changes.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Determines button behaviour and contents based on character's unlock status 
/// </summary>
public class CharacterSelectionActionButton : MonoBehaviour
{
    /// <summary>
    /// Set by one of the Init methods, which the page calls for the character it shows.
    /// </summary>
    private System.Action PressAction;
    
    public GameObject m_useContent;
    public GameObject m_buyIAPContent;
    public GameObject m_buyAdContent;
    public GameObject m_buySCContent;

    public Animation m_animator;
    public AnimationClip m_appearAnim;
    public AnimationClip m_disappearAnim;
    
    public Text m_IAPPriceText;
    public Text m_SCPriceText;
    
    public AudioClipData m_purchaseAudio;
    
    private CharacterSelectionPage m_characterSelection;
    /// <summary>
    /// Records which clip played last. The page calls Hide on every frame of a drag, so without
    /// this flag the disappear clip would restart on each frame.
    /// </summary>
    private bool m_hidden;

    void Start()
    {
        m_characterSelection = GetComponentInParent<CharacterSelectionPage>();
    }

    void OnEnable()
    {

    }

    void OnDisable()
    {
        
    }

    public void Hide()
    {
        if (!m_hidden)
        {
            m_animator.Play(m_disappearAnim.name);
        }
        m_hidden = true;
    }

    public void Show()
    {
        if (m_hidden)
        {
            m_animator.Play(m_appearAnim.name);
        }
        m_hidden = false;
    }

    /// <summary>
    /// Every panel is switched off first, so only the requested one stays active even when the
    /// previous Init chose a different panel.
    /// </summary>
    private void SetContentState(GameObject objToShow)
    {
        m_useContent.SetActive(false);
        m_buyAdContent.SetActive(false);
        m_buyIAPContent.SetActive(false);
        m_buySCContent.SetActive(false);
        objToShow.SetActive(true);
    }

    /// <summary>
    /// PressAction must already be set by an Init call. The click sound plays after the handler
    /// runs.
    /// </summary>
    public void OnPress()
    {
        PressAction.Invoke();
        SingletonBehaviour<AudioManager>.Instance.PlaySFX(SingletonBehaviour<AudioManager>.Instance.GenericUIAudioClips.ButtonClickPositive);
    }

    public void InitUse()
    {
        SetContentState(m_useContent);
        PressAction = Use;
    }

    public void InitIAP(string price)
    {
        SetContentState(m_buyIAPContent);
        m_IAPPriceText.text = price;
        PressAction = PurchaseIAP;
    }

    public void InitAd()
    {
        SetContentState(m_buyAdContent);
        PressAction = PurchaseAd;
    }

    public void InitSC()
    {
        SetContentState(m_buySCContent);
        // The displayed price is the same 200 that PurchaseSC checks for and deducts.
        m_SCPriceText.text = 200.ToString();
        PressAction = PurchaseSC;
    }
    
    private void PurchaseSC()
    {
        // If the balance is below 200, nothing is deducted and the store page opens instead.
        if (ResourceManager.HasEnoughSC(200))
        {
            ResourceManager.DeductSC(200);
            // The page saves the unlock and then re-runs its button setup, which switches this
            // button to its use content.
            m_characterSelection.UnlockCharacter();
            
            SingletonBehaviour<AudioManager>.Instance.PlaySFX(m_purchaseAudio);
        }
        else
        {
            SingletonBehaviour<InAppPurchasePage>.Instance.OpenStore();
        }
    }
    
    private void PurchaseAd()
    {
        // The callbacks are registered before the ad is shown. Both handlers remove them, so a
        // later ad does not call back into this button.
        AdManager.SetCallbacks(() => OnAdCompleted(), () => OnAdFailed());
        AdManager.ShowRewardedAd(AdManager.AdPlacement.Character);
    }

    private void PurchaseIAP()
    {
    }

    private void Use()
    {
        m_characterSelection.UseCharacter();
    }

    private void OnAdCompleted()
    {
        // Only a completed ad unlocks the character. A failed ad just clears the callbacks.
        AdManager.RemoveCallbacks();
        m_characterSelection.UnlockCharacter();
    }

    private void OnAdFailed()
    {
        AdManager.RemoveCallbacks();
    }
}

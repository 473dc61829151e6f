/*
 * Offers a timed revive after a failed run, paid with SC or by watching a rewarded ad. Open prices
 * the revive by try count, starts a five-second timer and readies the buttons. The timer running
 * out, the S key and SkipRevive all call Close, which shows game over unless a revive happened.
 * m_buttonPressed lets only the first button press of each opening take effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class RevivePage : Popup
{
    public Slider m_timer;
    
    private Coroutine m_timerSequence;

    public Text[] m_revivePriceTexts;
    private int m_revivePrice;

    private bool m_revived;
    private bool m_buttonPressed;

    public AudioClipData m_audioOnAppear;
    public AudioClipData m_audioOnDisappear;
    public AudioClipData m_tickTockAudio;
    private AudioSource m_tickTockSource;

    public ObjectWithStates m_adButton;
    public ObjectWithStates m_scButton;

    void OnEnable()
    {
        // While the page is enabled, the rewarded ad's success result goes to DoRevive; the
        // callbacks are removed when the page is disabled.
        AdManager.SetCallbacks( DoRevive, OnAdFailed );
    }

    void OnDisable()
    {
        AdManager.RemoveCallbacks();   
    }

    public override void Open()
    {
        // TryCount 1 selects the first entry of ReviveSCPrices and TryCount 2 the second, so a
        // later revive can cost a different amount.
        int reviveCount = GameManager.Instance.TryCount - 1;
        m_revivePrice = Constants.ReviveSCPrices[reviveCount];
        for (int i = 0; i < m_revivePriceTexts.Length; i++)
        {
            m_revivePriceTexts[i].text = m_revivePrice.ToString();
        }

        m_revived = false;

        // The timer advances by Time.deltaTime, which stays zero while the time scale is zero.
        Time.timeScale = 1f;

        base.Open();

        m_timerSequence = StartCoroutine( TimerSequence() );

        SingletonBehaviour<AudioManager>.Instance.PlaySFX( m_audioOnAppear, false );
        m_tickTockSource = SingletonBehaviour<AudioManager>.Instance.PlaySFX( m_tickTockAudio, true );

        // Each open sets both buttons from the balance and the ad now, so a button disabled on an
        // earlier open comes back once it can be used.
        bool canPaySC = ResourceManager.HasEnoughSC( m_revivePrice );
        m_scButton.SetReadiness( canPaySC );
        m_scButton.GetComponent<Button>().interactable = canPaySC;

        bool adReady = AdManager.IsPlacementReady( AdManager.AdPlacement.Revive );
        m_adButton.SetReadiness( adReady );
        m_adButton.GetComponent<Button>().interactable = adReady;

        m_buttonPressed = false;
    }

    public override void Close()
    {
        base.Close();

        SingletonBehaviour<AudioManager>.Instance.PlaySFX( m_audioOnDisappear, false );

        if (m_tickTockSource)
        {
            m_tickTockSource.Stop();
        }

        // Without a revive, closing leads to game over and clears the ad callbacks.
        if (!m_revived)
        {
            SingletonBehaviour<IngameUIManager>.Instance.ShowGameover();
            AdManager.OnRewardedAdFinished = null;
            AdManager.OnRewardedAdFailed = null;
        }
    }

    public void ReviveWithAd()
    {
        if (m_buttonPressed)
        {
            return;
        }

        m_buttonPressed = true;
        
        AdManager.ShowRewardedAd( AdManager.AdPlacement.Revive );
    }

    public void ReviveWithSC()
    {
        if (m_buttonPressed)
        {
            return;
        }

        m_buttonPressed = true;

        if (ResourceManager.HasEnoughSC( m_revivePrice ))
        {
            ResourceManager.DeductSC( m_revivePrice );
            DoRevive();
        }
    }

    public void SkipRevive()
    {
        if (m_buttonPressed)
        {
            return;
        }

        m_buttonPressed = true;

        if (m_timerSequence != null)
        {
            StopCoroutine( m_timerSequence );
        }

        Close();
    }

    private void DoRevive()
    {
        // The flag is set before Close so that Close skips the game over screen.
        m_revived = true;
        Close();
        
        SingletonBehaviour<GameManager>.Instance.Revive();

        if (m_timerSequence != null)
        {
            StopCoroutine( m_timerSequence );
        }
    }

    private void OnAdFailed()
    {

    }

    IEnumerator TimerSequence()
    {
        float delay = 0f;

        while(delay <= 1f)
        {
            if (Input.GetKeyDown(KeyCode.S))
            {
                Close();
                yield break;
            }
            
            m_timer.value = Mathf.Lerp( 1f, 0f, delay );
            // Dividing by 5 makes delay reach 1 after about five seconds of scaled time, while the
            // slider falls from 1 to 0; then the page closes.
            delay += Time.deltaTime / 5f;
            yield return null;
        }

        Close();
    }
}

/*
 * Prepares the pre-race popup. Initialize fills in the current level's best time and score, shows
 * the tutorial and opens the popup. StartGame hides the popup's content and runs a countdown. The
 * countdown fades the tutorial and arrows, shakes the camera, then shows 3, 2, 1 and GO one second
 * apart, with a sound for each, before hiding itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class RacingPrewarm : Popup
{
    public GameObject m_contentNormal;
    public GameObject m_buttonLeaderboard;
    public Text m_bestTimeText;
    public Text m_bestScoreText;

    public GameObject m_countdownContent;
    public Text m_countdown;

    public GameObject m_tutorialContent;
    public ColorFadeEffect m_tutorialFade;
    public ColorFadeEffect m_arrowsFade;

    public AudioClipData m_countdownAudio3;
    public AudioClipData m_countdownAudio2;
    public AudioClipData m_countdownAudio1;
    public AudioClipData m_countdownAudioGo;

    public void Initialize()
    {
        m_contentNormal.SetActive( true );
        m_buttonLeaderboard.SetActive( true );
        
        if (GameManager.CurrentLevel != null)
        {
            float bestTime = SaveData.GetLevelSaveData( GameManager.CurrentLevel ).BestTime;
            int bestScore = SaveData.GetLevelSaveData( GameManager.CurrentLevel ).BestScore;

            // A best time of zero or less counts as no recorded run, so both fields show "-" even
            // if a score is saved.
            if (bestTime <= 0f)
            {
                m_bestTimeText.text = "-";
                m_bestScoreText.text = "-";
            }
            else
            {
                string timeText = TimeFormat.GetTimeAsString( bestTime, true, true, true );

                m_bestTimeText.text = timeText;
                m_bestScoreText.text = bestScore.ToString();
            }
        }
        else
        {
            m_bestTimeText.text = "-";
            m_bestScoreText.text = "-";
        }

        m_tutorialContent.SetActive( true );

        Open();
    }

    public void ShowTutorial()
    {
        m_tutorialContent.SetActive( true );
    }

    public void StartGame()
    {
        // Only the popup's inherited content is hidden. Close is not called, and the countdown
        // coroutine then runs on this component.
        m_content.SetActive( false );

        StartCoroutine( Countdown() );
    }

    IEnumerator Countdown()
    {
        m_tutorialFade.StartSequence();
        m_arrowsFade.StartSequence();

        SingletonBehaviour<CameraManager>.Instance.Shake( new CameraShakeValues( 0.03f, 2f ) );
        
        m_countdownContent.SetActive( true );
        float delay = 1f;

        m_countdown.text = "3";
        SingletonBehaviour<AudioManager>.Instance.PlaySFX( m_countdownAudio3, false );
        yield return new WaitForSeconds( delay );

        m_countdown.text = "2";
        SingletonBehaviour<AudioManager>.Instance.PlaySFX( m_countdownAudio2, false );
        yield return new WaitForSeconds( delay );

        m_countdown.text = "1";
        SingletonBehaviour<AudioManager>.Instance.PlaySFX( m_countdownAudio1, false );
        yield return new WaitForSeconds( delay );

        m_countdown.text = "GO";
        SingletonBehaviour<AudioManager>.Instance.PlaySFX( m_countdownAudioGo, false );
        // GO stays up for a full second like the digits, so the countdown lasts about four seconds
        // of scaled time before its content is hidden.
        yield return new WaitForSeconds( delay );

        m_countdownContent.SetActive( false );
    }
}

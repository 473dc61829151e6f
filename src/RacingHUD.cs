/*
 * Refreshes the racing HUD every frame while the game mode is Racing, writing points, elapsed
 * time, rank and lap progress from the GameManager, PlayerCar and RacingLevelData singletons.
 * Points and lap events from GameManager play short animations, and their handlers are subscribed
 * only while the HUD is enabled. OnGameOver hides the four stat groups.
 */
using UnityEngine.UI;
using UnityEngine;

public class RacingHUD : MonoBehaviour 
{
    public GameObject m_content;
    public GameObject m_contentRegular;
    public GameObject m_contentChallenge;

    public Text m_pointsText;
    public Text[] m_rankTexts;
    public Text[] m_timerTexts;
    public Text[] m_lapTexts;

    public GameObject m_contentPoints;
    public GameObject m_contentTimer;
    public GameObject m_contentLaps;
    public GameObject m_contentRank;

    public Animation m_pointsAnimator;
    public Animation m_lapsAnimator;

    void OnEnable()
    {
        GameManager.OnPointsAdded += AnimatePoints;
        GameManager.OnLapAdded += AnimateLaps;
    }

    void OnDisable()
    {
        // Unsubscribing here mirrors OnEnable, so a disabled or destroyed HUD gets no GameManager
        // events.
        GameManager.OnPointsAdded -= AnimatePoints;
        GameManager.OnLapAdded -= AnimateLaps;
    }

    public void SetActive(bool active)
    {
        m_content.SetActive( active );
        m_contentRegular.SetActive( true );
    }

    void Update()
    {
        if (GameManager.GameMode != GameMode.Racing)
        {
            return;
        }

        m_pointsText.text = SingletonBehaviour<GameManager>.Instance.Points.ToString();
        string timeText = TimeFormat.GetTimeAsString( SingletonBehaviour<GameManager>.Instance.PlayTimer, true, true, true );
        SetStringToText( timeText, m_timerTexts );

        string rankText = string.Empty;
        // Rank is zero-based: 0, 1 and 2 become "1st", "2nd" and "3rd", and any other rank leaves
        // the rank texts empty.
        switch (SingletonBehaviour<PlayerCar>.Instance.Rank)
        {
            case 0:
            {
                rankText = "1st";
                break;
            }

            case 1:
            {
                rankText = "2nd";
                break;
            }

            case 2:
            {
                rankText = "3rd";
                break;
            }
        }

        SetStringToText( rankText, m_rankTexts );

        int currentLap = SingletonBehaviour<GameManager>.Instance.Lap;
        // Clamping keeps the displayed lap between 1 and the lap total. With 3 laps, a lap value
        // of 0 shows "1/3" and a value of 4 shows "3/3".
        currentLap = Mathf.Clamp( currentLap, 1, SingletonBehaviour<RacingLevelData>.Instance.Laps );
        
        string lapsText = currentLap + "/" + SingletonBehaviour<RacingLevelData>.Instance.Laps;
        SetStringToText( lapsText, m_lapTexts );
    }

    public void OnGameOver()
    {
        m_contentPoints.SetActive( false );
        m_contentTimer.SetActive( false );
        m_contentLaps.SetActive( false );
        m_contentRank.SetActive( false );
    }

    private void AnimatePoints()
    {
        m_pointsAnimator.Play();
    }

    private void AnimateLaps()
    {
        // When a lap event arrives and the lap equals the level's lap count, the final-lap effect
        // plays as well as the normal lap animation.
        if(SingletonBehaviour<GameManager>.Instance.Lap == SingletonBehaviour<RacingLevelData>.Instance.Laps)
        {
            SingletonBehaviour<IngameUIManager>.Instance.DeathCauseEffect.AnimateFinalLap();
        }

        m_lapsAnimator.Play();
    }

    private void SetStringToText(string str, Text[] texts)
    {
        for (int i = 0; i < texts.Length; i++)
        {
            texts[i].text = str;
        }
    }
}

/*
 * Shows the end-of-race results for a racing level: SetFinalStats works out time, rank and physics
 * points, saves the level result and reports it to a leaderboard. Activate then runs a coroutine
 * that counts each part up in turn into a running total, which Update copies to the total label
 * every frame. SetFinalStats must run before Activate, because the coroutine reads m_finalStats
 * and m_highscoreAchieved. Once the count ends, the highscore line and the buttons are shown.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameOverRacingPage : MonoBehaviour
{
    public GameObject m_buttons;

    public Text m_timeText;
    public Text m_rankText;
    public Text m_timePointsText;
    public Text m_rankPointsText;
    public Text m_physicsPointsText;
    public Text m_totalPointsText;
    public Text m_highscoreText;

    public AudioClipData m_finishAudio;
    public AudioClipData m_countLoop;
    public AudioClipData m_newHighscore;

    /// <summary>
    /// Running total written by ScoreSequence and shown by Update, so the label follows the count
    /// as it rises.
    /// </summary>
    private int m_currentTotalScore;
    private Stats m_finalStats = new Stats();
    private bool m_highscoreAchieved;

    /// <summary>
    /// Multiplies Time.deltaTime in each count loop, so at 1 each part takes about one second to
    /// count up.
    /// </summary>
    private float m_scoreScrollTime = 1f;
    private float m_delayBetweenScrolls = 0.5f;

    public void SetFinalStats(float time, int rank, int pScore)
    {
        Debug.Log("wq debug GameOverRacingPage::SetFinalStats method executed, time="+
            time+", rank="+ rank + ", pScore=" + pScore);

        m_timeText.text = TimeFormat.GetTimeAsString(time);

        int maxPoints = SingletonBehaviour<RacingLevelData>.Instance.MaxPoints;
        float pointDeductionStart = SingletonBehaviour<RacingLevelData>.Instance.PointDeductionStartsAtSeconds;
        int pointDeduction = SingletonBehaviour<RacingLevelData>.Instance.PointDeductionPerSecond;
        // Whole seconds past the deduction start, truncated toward zero. It is negative for a fast
        // finish, but the clamp below stops that from raising points above MaxPoints.
        int timePointWaste = (int)(time - pointDeductionStart);
        maxPoints -= timePointWaste * pointDeduction;
        maxPoints = Mathf.Clamp(maxPoints, 0, SingletonBehaviour<RacingLevelData>.Instance.MaxPoints);
        // Integer division then multiplication rounds down to a multiple of ten. For example,
        // MaxPoints 10000, start 60 and 33 per second with time 75.4 give a waste of 15 and 10000
        // - 495 = 9505, which ends as 9500.
        maxPoints /= 10;
        maxPoints *= 10;
        m_finalStats.TimePoints = maxPoints;

        // Rank arrives zero-based and is shown one-based. Only places 1 to 3 set RankPoints, so
        // any other place leaves the field unchanged, which is 0 on a fresh Stats.
        rank += 1;
        m_rankText.text = rank.ToString();
        switch (rank)
        {
            case 1:
                m_finalStats.RankPoints = 3000;
                break;
            case 2:
                m_finalStats.RankPoints = 2000;
                break;
            case 3:
                m_finalStats.RankPoints = 1000;
                break;
        }

        m_finalStats.PhysicsPoints = pScore;
        int totalPoints = m_finalStats.TimePoints + m_finalStats.RankPoints + m_finalStats.PhysicsPoints;

        //save level result
        if (GameManager.CurrentLevel != null)
        {
            SaveData.SaveLevelData(GameManager.CurrentLevel, totalPoints, time);
            int highscore = SaveData.GetLevelSaveData(GameManager.CurrentLevel).BestScore;
            // The best score is read after saving, and the >= test also counts a total equal to
            // the stored best as a new highscore.
            if (totalPoints >= highscore)
            {
                m_highscoreText.text = "NEW HIGHSCORE!";
                m_highscoreAchieved = true;
            }
            else
                m_highscoreText.text = "BEST " + highscore;
        }

        // Not reported on the Windows standalone player, nor without a current level to name the board.
        if (GameManager.CurrentLevel != null && Application.platform != RuntimePlatform.WindowsPlayer)
            SocialManager.ReportHighscore(LeaderboardID.GetPlatformSpecificID(GameManager.CurrentLevel.LeaderID), totalPoints);
    }

    public void Activate()
    {
        Debug.Log("wq debug GameOverRacingPage::Activate method executed");

        StartCoroutine(ScoreSequence());
    }
    private void Update()
    {
        m_totalPointsText.text = m_currentTotalScore.ToString();
    }

    IEnumerator ScoreSequence()
    {
        Debug.Log("wq debug GameOverRacingPage::ScoreSequence method executed");

        SingletonBehaviour<AudioManager>.Instance.PlaySFX(m_finishAudio);
        m_highscoreText.gameObject.SetActive(false);
        yield return new WaitForSeconds(1f);

        float lerp = 0;
        int totalScore = 0;



        AudioSource loopSrc = SingletonBehaviour<AudioManager>.Instance.PlaySFX(m_countLoop, true);
        // Each pass shows the interpolated part of the points. The loop exits once lerp passes 1,
        // and that last frame can fall short of the target.
        while (lerp <= 1f)
        {
            int time = (int)Mathf.Lerp(0f, m_finalStats.TimePoints, lerp);
            m_currentTotalScore = time + totalScore;
            m_timePointsText.text = "+" + time;
            lerp += Time.deltaTime * m_scoreScrollTime;
            yield return null;
        }
        // Sets the exact final values, because the last loop frame can stop below the full points.
        m_currentTotalScore = totalScore + m_finalStats.TimePoints;
        m_timePointsText.text = "+" + m_finalStats.TimePoints;
        loopSrc.Stop();
        yield return new WaitForSeconds(m_delayBetweenScrolls);

        lerp = 0;
        // Keeps the total reached so far as the base for the next part's count.
        totalScore = m_currentTotalScore;
        loopSrc.Play();
        while (lerp <= 1f)
        {
            int rank = (int)Mathf.Lerp(0f, m_finalStats.RankPoints, lerp);
            m_currentTotalScore = rank + totalScore;
            m_rankPointsText.text = "+" + rank;
            lerp += Time.deltaTime * m_scoreScrollTime;
            yield return null;
        }
        m_currentTotalScore = totalScore + m_finalStats.RankPoints;
        m_rankPointsText.text = "+" + m_finalStats.RankPoints;
        loopSrc.Stop();
        yield return new WaitForSeconds(m_delayBetweenScrolls);

        lerp = 0;
        totalScore = m_currentTotalScore;
        loopSrc.Play();
        while (lerp <= 1f)
        {
            int physics = (int)Mathf.Lerp(0f, m_finalStats.PhysicsPoints, lerp);
            m_currentTotalScore = physics + totalScore;
            m_physicsPointsText.text = "+" + physics;
            lerp += Time.deltaTime * m_scoreScrollTime;
            yield return null;
        }
        m_currentTotalScore = totalScore + m_finalStats.PhysicsPoints;
        m_physicsPointsText.text = "+" + m_finalStats.PhysicsPoints;
        loopSrc.Stop();
        yield return new WaitForSeconds(1f);

        if (m_highscoreAchieved)
            SingletonBehaviour<AudioManager>.Instance.PlaySFX(m_newHighscore);
        m_highscoreText.gameObject.SetActive(true);
        m_buttons.SetActive(true);

        Button[] buttons = m_buttons.GetComponentsInChildren<Button>();
        // Hides the first Button component found under m_buttons once the buttons are shown.
        buttons[0].gameObject.SetActive(false);
    }

    /// <summary>
    /// Holds the three score parts. Their sum is the total that gets saved and reported.
    /// </summary>
    public class Stats
    {
        public int TimePoints;
        public int RankPoints;
        public int PhysicsPoints;

    }
}

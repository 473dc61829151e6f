/*
 * Pauses gameplay by showing the pause content, setting GameManager.Paused and setting the time
 * scale to zero. Each way out clears the flag and restores a time scale. Restart and GoToMenus set
 * the scale to 1 and may show a skippable ad before loading a scene.
 */
using UnityEngine;

public class PausePage : MonoBehaviour
{
    public GameObject m_content;
    public GameObject[] m_challengeContent;
    public GameObject[] m_regularContent;

    public void Open()
    {
        m_content.SetActive( true );
        GameManager.Paused = true;

        SetObjectsInArray( m_regularContent, true );

        Time.timeScale = 0f;
    }

    public void Resume()
    {
        GameManager.Paused = false;
        // Resume uses the level's own time scale rather than 1, so a level that runs at a custom
        // speed keeps it after unpausing.
        Time.timeScale = SingletonBehaviour<LevelData>.Instance.TimeScale;

        m_content.SetActive( false );
    }

    public void Restart()
    {
        GameManager.Paused = false;
        Time.timeScale = 1f;
        CheckAdRequirement();

        SceneController.RestartWithLoadingScreen();
    }

    public void GoToMenus()
    {
        GameManager.Paused = false;
        LevelSelection.ReturningWithoutCompletion = true;
        Time.timeScale = 1f;
        CheckAdRequirement();

        SceneController.LoadMainMenu();
    }

    private void CheckAdRequirement()
    {
        if (AdManager.ShouldShowSkippableVideoAd())
        {
            AdManager.ShowSkippableVideoAd();
        }
    }

    private void SetObjectsInArray(GameObject[] array, bool active)
    {
        for (int i = 0; i < array.Length; i++)
        {
            array[i].SetActive( active );
        }
    }
}

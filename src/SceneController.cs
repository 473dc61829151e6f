/*
 * Static helpers for changing scenes. Every path first resets Time.timeScale to 1, so a slowed or
 * stopped time scale is not carried into the next scene. It then either loads directly or
 * instantiates the "LoadingScreen" prefab from Resources and lets its LoadingScreen component load
 * the target.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneController : MonoBehaviour
{
    public static string InitSceneName = "Init";

    public static void LoadSceneWithLoadingScreen(string scene)
    {
        ResetTimeScale();
        // Requires a prefab named "LoadingScreen" under Resources with a LoadingScreen component.
        GameObject go = Instantiate(Resources.Load("LoadingScreen") as GameObject);
        go.GetComponent<LoadingScreen>().StartLoad(scene);
    }

    public static void LoadSceneWithoutLoadingScreen(string scene)
    {
        ResetTimeScale();
        SceneManager.LoadScene(scene);
    }

    public static void RestartWithLoadingScreen()
    {
        ResetTimeScale();
        GameObject go = Instantiate(Resources.Load("LoadingScreen") as GameObject);
        // Restarting means reloading the active scene by its name.
        go.GetComponent<LoadingScreen>().StartLoad(SceneManager.GetActiveScene().name);
    }

    public static void RestartWithoutLoadingScreen()
    {
        ResetTimeScale();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public static void LoadMainMenu()
    {
        LoadSceneWithLoadingScreen("MainMenu");
    }

    static void ResetTimeScale()
    {
        Time.timeScale = 1f;
    }

    public static void WipeProgressAndRestart()
    {
        ResetTimeScale();
        // Erases everything stored in PlayerPrefs, including the authentication choice
        // SocialManager keeps there, then starts over from the Init scene.
        PlayerPrefs.DeleteAll();
        SceneManager.LoadScene(InitSceneName);
    }

}

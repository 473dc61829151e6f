/*
 * Maps keyboard keys to game-state actions: clearing saved preferences, reloading the active
 * scene, completing or failing the level, speeding up time, and unlocking levels. Update polls the
 * keys every frame but acts only in the Windows editor or a macOS standalone player. The actions
 * call straight into managers reached through Instance and into save data, so those must be
 * available when a key is pressed.
 */
using UnityEngine;

public class CommonShortcutKeys : MonoBehaviour {
    
    void Update()
    {
        if (Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.OSXPlayer)
            return;
    
        if (Input.GetKeyDown (KeyCode.K))
        {
            PlayerPrefs.DeleteAll();
        }
    
    
        if (Input.GetKeyDown (KeyCode.R))
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        }

        if (Input.GetKeyDown (KeyCode.C))
        {
            FinishLevel();
        }

        // GetKey rather than GetKeyDown, so holding A reports progress for every current mission
        // on each frame the key stays down.
        if(Input.GetKey(KeyCode.A))
        {
            FinishLevelWithThreeStars();
        }

        if (Input.GetKeyDown (KeyCode.F))
        {
            FailLevel();
        }

        if (Input.GetKey (KeyCode.T))
        {
            Time.timeScale = 10;
        }
        else if (Input.GetKeyUp (KeyCode.T))
        {
            // Runs on the frame T is released and restores the level's own time scale instead of
            // assuming 1.
            Time.timeScale = LevelData.Instance.TimeScale;
        }


        if (Input.GetKeyDown (KeyCode.Q))
        {
            UnlockAllLevels();
        }

        if (Input.GetKeyDown (KeyCode.V))
        {
            UnlockFirst5Levels();
        }
    }

    private void UnlockAllLevels()
    {
		foreach(EpisodeDefinition epInfo in EpisodeDefinitions.StoryEPDefs)
		{
			SaveData.SaveEpisodeLocked(epInfo, false);
		}

		foreach(EpisodeDefinition epInfo in EpisodeDefinitions.RacingEPDefs)
		{
			SaveData.SaveEpisodeLocked(epInfo, false);
		}

		foreach(var levelPair in LevelDefinitions.LevelDefinitionsDict)
		{
			SaveData.SaveLevelLocked(levelPair.Value, false);
		}

        SceneController.RestartWithoutLoadingScreen();
    }

    private void UnlockFirst5Levels()
    {
        var allLevels = LevelDefinitions.GetAllLevelsAsList();
        // Unlocks indexes 0 through 4, so the list must hold at least five levels.
        for (int i = 0; i < 5; i++)
            SaveData.SaveLevelLocked(allLevels[i], false);
    }

    private void FinishLevel()
    {
        MissionManager.Instance.ReportProgress(new MissionDefinition(MissionType.FinishLevel, MissionSubType.None, 0, 1.0f), 1);

        GameManager.Instance.OnLevelCompleted();
    }
    
    private void FinishLevelWithThreeStars()
    {
        for (int i = 0; i < MissionManager.Instance.CurrentMissions.Count; i++)
        {
            MissionManager.Instance.ReportProgress(MissionManager.Instance.CurrentMissions[i].CurrentMission, 1);
        }
    }

    private void FailLevel()
    {
        GameManager.Instance.OnLevelFailed(PlayerCharacter.DeathCause.NotOnGround);
    }
}

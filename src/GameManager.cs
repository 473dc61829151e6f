using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// SpecialCooldownTimer shows its meter only while the state is Ingame.
/// </summary>
public enum GameState { WaitingForStart, Ingame, InCutscene, LevelEnd, WaitingForRevive, ForceFinish }
public enum GameMode { Walking, Racing }

/// <summary>
/// Drives one level: the intro, the tap to start, the play timer, failing and reviving, racing laps
/// and points, and the end of the level. Lives in each level scene.
/// </summary>
public class GameManager : SingletonBehaviour<GameManager>
{
	public static LevelDefinition CurrentLevel;

	/// <summary>
	/// Racing for a level of a racing episode, walking for everything else.
	/// </summary>
	public static GameMode GameMode
	{
		get
		{
			if (CurrentLevel != null && CurrentLevel.Episode.Type == EpisodeDefinition.EpisodeType.Racing)
				return GameMode.Racing;

			return GameMode.Walking;
		}
	}

	public static bool Paused;

	public static int GameplaysSinceLastCrossPromoSquare;
	public static int GameplaysSinceLoadForSkippableAds;

	public static System.Action OnRevive;
	public static System.Action OnLapAdded;
	public static System.Action OnPointsAdded;

	public GameState GameState { get; private set; }
	public int Lap { get; private set; }
	public int Points { get; private set; }
	public float PlayTimer { get; private set; }
	/// <summary>
	/// Failures in this level so far.
	/// </summary>
	public int TryCount { get; private set; }

	private GameState m_stateBeforeCutscene;
	private bool m_raceStarting;
	private Car[] m_cars;

	/// <summary>
	/// The state is set here, before any Start, because the camera intro starts a cutscene in its
	/// own Start.
	/// </summary>
	public override void Awake()
	{
		base.Awake();

		GameState = GameState.WaitingForStart;
	}

	private void OnEnable()
	{
		UserInput.OnDown += OnInputDown;
	}

	private void OnDisable()
	{
		UserInput.OnDown -= OnInputDown;
	}

	private IEnumerator Start()
	{
		SingletonBehaviour<PlayerCharacter>.Instance.Initialize();

		if (GameMode == GameMode.Racing)
		{
			SingletonBehaviour<PlayerCar>.Instance.Initialize();
			m_cars = FindObjectsOfType<Car>();
		}

		SingletonBehaviour<IngameUIManager>.Instance.OnStartIntro();

		SaveData.SaveLevelPlayCount();
		GameplaysSinceLastCrossPromoSquare++;
		GameplaysSinceLoadForSkippableAds++;

		// The tap prompt (or the racing prewarm) shows once the intro camera sequence is over.
		while (!SingletonBehaviour<LevelData>.Instance.StartCameraEventSequence.HasCompleted)
			yield return null;

		SingletonBehaviour<IngameUIManager>.Instance.OnStartPrewarm();
	}

	private void Update()
	{
		if (GameState == GameState.Ingame)
			PlayTimer += Time.deltaTime;

		if (GameMode == GameMode.Racing)
			UpdateRanking();
	}

	/// <summary>
	/// Rank 0 is the leader: each car's rank is the number of cars further along the track.
	/// </summary>
	private void UpdateRanking()
	{
		for (int i = 0; i < m_cars.Length; i++)
		{
			int rank = 0;
			for (int j = 0; j < m_cars.Length; j++)
			{
				if (m_cars[j].TotalProgress > m_cars[i].TotalProgress)
					rank++;
			}

			m_cars[i].SetRanking(rank);
		}
	}

	/// <summary>
	/// A tap starts the level only while it waits for one after the intro, and not while paused.
	/// </summary>
	private void OnInputDown()
	{
		if (GameState != GameState.WaitingForStart || Paused || !SingletonBehaviour<LevelData>.Instance.StartCameraEventSequence.HasCompleted)
			return;

		if (GameMode == GameMode.Racing)
		{
			if (!m_raceStarting)
			{
				m_raceStarting = true;
				StartCoroutine(StartRace());
			}
		}
		else
		{
			SetGameState(GameState.Ingame);
			SingletonBehaviour<PlayerCharacter>.Instance.OnGameStart();
			SingletonBehaviour<IngameUIManager>.Instance.OnStartGame();
		}
	}

	/// <summary>
	/// OnStartGame runs the 3-2-1-GO countdown, a second per number; the race starts at GO.
	/// </summary>
	private IEnumerator StartRace()
	{
		SingletonBehaviour<IngameUIManager>.Instance.OnStartGame();

		yield return new WaitForSeconds(3f);

		SetGameState(GameState.Ingame);
		SingletonBehaviour<PlayerCar>.Instance.OnGameStart();

		AICar[] aiCars = FindObjectsOfType<AICar>();
		for (int i = 0; i < aiCars.Length; i++)
		{
			aiCars[i].StartRace();
		}
	}

	public void SetGameState(GameState state)
	{
		GameState = state;
	}

	public void StartCutscene()
	{
		m_stateBeforeCutscene = GameState;
		SetGameState(GameState.InCutscene);
	}

	/// <summary>
	/// A level that ended or failed during the cutscene keeps that state.
	/// </summary>
	public void EndCutscene()
	{
		if (GameState == GameState.LevelEnd || GameState == GameState.WaitingForRevive)
			return;

		SetGameState(m_stateBeforeCutscene);
	}

	/// <summary>
	/// The player's car crossed the goal line; the race is over once it crosses after the last
	/// lap.
	/// </summary>
	public void AddLap()
	{
		Lap++;

		if (OnLapAdded != null)
			OnLapAdded();

		if (Lap > SingletonBehaviour<RacingLevelData>.Instance.Laps)
			OnLevelCompleted();
	}

	public void AddPoints(int points)
	{
		Points += points;

		if (OnPointsAdded != null)
			OnPointsAdded();
	}

	/// <summary>
	/// Ignored once the level has ended or while a revive is offered, so one death fails only once.
	/// </summary>
	public void OnLevelFailed(PlayerCharacter.DeathCause cause)
	{
		if (GameState == GameState.LevelEnd || GameState == GameState.WaitingForRevive)
			return;

		TryCount++;
		SetGameState(GameState.WaitingForRevive);

		SingletonBehaviour<IngameUIManager>.Instance.OnLevelFailed(cause);
	}

	/// <summary>
	/// Puts the player back at the last revive point, waiting for a tap again.
	/// </summary>
	public void Revive()
	{
		if (OnRevive != null)
			OnRevive();

		SingletonBehaviour<PlayerCharacter>.Instance.Revive();
		SingletonBehaviour<IngameUIManager>.Instance.OnStartPrewarm();
	}

	public void OnLevelCompleted()
	{
		if (GameState == GameState.LevelEnd)
			return;

		SetGameState(GameState.LevelEnd);
		SingletonBehaviour<MissionManager>.Instance.SaveStars();

		if (GameMode == GameMode.Racing)
		{
			SingletonBehaviour<PlayerCar>.Instance.OnGameOver();
			SingletonBehaviour<IngameUIManager>.Instance.SetFinalRacingStats(PlayTimer, SingletonBehaviour<PlayerCar>.Instance.Rank, Points);
		}
		else
		{
			UnlockNextLevel();
		}

		SingletonBehaviour<IngameUIManager>.Instance.OnLevelCompleted();
	}

	/// <summary>
	/// Unlocks the story level after the current one and hands it to the level selection, which
	/// animates the unlock only when the level was locked before.
	/// </summary>
	private void UnlockNextLevel()
	{
		List<LevelDefinition> storyLevels = LevelDefinitions.GetStoryLevelsAsList();
		int nextIndex = storyLevels.IndexOf(CurrentLevel) + 1;

		if (nextIndex >= storyLevels.Count)
			return;

		LevelDefinition nextLevel = storyLevels[nextIndex];
		LevelSelection.NextLevelWasUnlockedAlready = !SaveData.GetLevelSaveData(nextLevel).Locked;
		SaveData.SaveLevelLocked(nextLevel, false);
		MainMenu.NextLevel = nextLevel;
	}
}

using UnityEngine;

/// <summary>
/// Wrapper class of static save data
/// </summary>
public static class SaveData
{
	/// <summary>
	/// Flags that the game has now been launched before.
	/// </summary>
	public static void SetHasLaunchedBefore()
	{
		// Other save calls never flush PlayerPrefs, so this flag, like every value here, can be
		// lost if the app is killed before Unity writes prefs to disk.
		PlayerPrefsX.SetBool( "HasLaunchedGameBefore", true );
	}

	/// <summary>
	/// Returns whether the game has been launched before.
	/// </summary>
	public static bool HasLaunchedBefore()
	{
		return PlayerPrefsX.GetBool( "HasLaunchedGameBefore", false );
	}

	/// <summary>
	/// Sets SFX muted
	/// </summary>
	/// <param name="muted"></param>
	public static void SetSFXMuted( bool muted )
	{
		PlayerPrefsX.SetBool( "AudioSFXMuted", muted );
	}

	/// <summary>
	/// Returns whether SFX are muted.
	/// </summary>
	public static bool IsSFXMuted()
	{
		// With no default given, a fresh install reads as not muted.
		return PlayerPrefsX.GetBool( "AudioSFXMuted" );
	}

	/// <summary>
	/// Sets music muted
	/// </summary>
	/// <param name="muted"></param>
	public static void SetMusicMuted( bool muted )
	{
		PlayerPrefsX.SetBool( "AudioMusicMuted", muted );
	}

	/// <summary>
	/// Returns whether music is muted.
	/// </summary>
	public static bool IsMusicMuted()
	{
		return PlayerPrefsX.GetBool( "AudioMusicMuted" );
	}

	/// <summary>
	/// Flags the game as having played the tutorial already.
	/// </summary>
	public static void SetPlayedTutorial()
	{
		PlayerPrefsX.SetBool( "TutorialPlayed", true );
	}

	/// <summary>
	/// Returns whether the game as already played the tutorial before.
	/// </summary>
	public static bool HasPlayedTutorial()
	{
		return PlayerPrefsX.GetBool( "TutorialPlayed", false );
	}

	/// <summary>
	/// Flags the game as having played the challenge tutorial already.
	/// </summary>
	public static void SetChallengeTutorialShown()
	{
		PlayerPrefsX.SetBool( "ChallengeTutorialShown", true );
	}

	/// <summary>
	/// Returns whether the game has already shown the challenge tutorial before.
	/// </summary>
	public static bool HasChallengeTutorialShown()
	{
		return PlayerPrefsX.GetBool( "ChallengeTutorialShown", false );
	}

	/// <summary>
	/// Saves the supplied amount to PlayerPrefs
	/// </summary>
	/// <param name="amount"></param>
	public static void SaveSCAmount( int amount )
	{
		PlayerPrefs.SetInt( "CoinAmount", amount );
	}

	/// <summary>
	/// Fetches stored SC amount. Returns 200 as a default if not set.
	/// </summary>
	/// <returns></returns>
	public static int GetSCAmount()
	{
		// A first-time player starts with 200 coins because the key is absent; once saved, the
		// stored value always wins, including zero.
		return PlayerPrefs.GetInt( "CoinAmount", 200 );
	}

	/// <summary>
	/// Flags that the purchased dash was bought
	/// </summary>
	public static void SaveDashPurchased()
	{
		PlayerPrefsX.SetBool( "DashCooldownPurchased", true );
	}

	/// <summary>
	/// Returns whether the cheaper dash was bought
	/// </summary>
	public static bool IsDashPurchased()
	{
		return PlayerPrefsX.GetBool( "DashCooldownPurchased" );
	}

	/// <summary>
	/// Saves whether the player has bought an IAP ever.
	/// </summary>
	public static void SaveHasBoughtIAP()
	{
		PlayerPrefsX.SetBool( "HasBoughtIAP", true );
	}

	/// <summary>
	/// Returns whether the player has bought an IAP ever.
	/// </summary>
	/// <returns></returns>
	public static bool HasBoughtIAP()
	{
		return PlayerPrefsX.GetBool( "HasBoughtIAP" );
	}

	/// <summary>
	/// Saves flag for this to be the first time completing the dash level.
	/// </summary>
	public static void SaveDashLevelCompleted()
	{
		PlayerPrefsX.SetBool( "DashLevelCompleted", true );
	}

	/// <summary>
	/// Returns whether this is the first time that the player has completed the dash tutorial level.
	/// </summary>
	/// <returns>True; if the player has already completed the dash tutorial level before</returns>
	public static bool HasDashLevelCompleted()
	{
		return PlayerPrefsX.GetBool( "DashLevelCompleted" );
	}

	/// <summary>
	/// Returns whether an ad for the purchased dash has been shown before or not and flags it as shown
	/// </summary>
	public static bool HasDashAdBeenShown()
	{
		// Reading this has a side effect: the first call returns false and sets the flag, so every
		// later call returns true. Call it only when the ad is really going to be shown.
		if ( !PlayerPrefsX.GetBool( "DashAdShown" ) )
		{
			PlayerPrefsX.SetBool( "DashAdShown", true );
			return false;
		}
		else
			return true;
	}

	/// <summary>
	/// Sets a charater to be unlocked
	/// </summary>
	/// <param name="cli"></param>
	public static void UnlockCharacter( CharacterLibraryItem cli )
	{
		// Key is built from the character object's name, e.g. "Character" + "Bob" + "Unlocked";
		// renaming a character asset orphans its unlock.
		string charString = m_characterPrefix + cli.Character.name + m_unlockedSuffix;

		PlayerPrefsX.SetBool( charString, true );
	}

	/// <summary>
	/// Returns whether a character has been unlocked
	/// </summary>
	public static bool IsCharacterUnlocked( CharacterLibraryItem cli )
	{
		string charString = m_characterPrefix + cli.Character.name + m_unlockedSuffix;

		return PlayerPrefsX.GetBool( charString );
	}

	/// <summary>
	/// Saves the index of the current character.
	/// </summary>
	public static void SetCurrentCharacterIndex( int index )
	{
		// This stores a list index, not an identity, so reordering the character library changes
		// which character a saved index points to.
		PlayerPrefs.SetInt( m_currentCharacterID, index );
	}

	/// <summary>
	/// Returns the index of which character is current
	/// </summary>
	/// <returns></returns>
	public static int GetCurrentCharacterIndex()
	{
		return PlayerPrefs.GetInt( m_currentCharacterID, 0 );
	}

	/// <summary>
	/// Defines which level and character to be unlocked on first launch
	/// </summary>
	public static void UnlockFirstAssets()
	{
		// Runs only once per install; the launched flag is set last, so if an earlier step throws,
		// the whole block runs again next launch.
		if ( !HasLaunchedBefore() )
		{
			//Unlock first level
			LevelDefinition firstLevelDef = new LevelDefinition( "Ep001Level001" );
			// Key strings must match the scene name and episode name exactly, or the unlock lands
			// on a key nothing reads.
			SaveLevelLocked( firstLevelDef, false );

			//Unlock first episode
			EpisodeDefinition firstEpisodeDef = EpisodeDefinitions.GetStoryEpisodeDefinition( EpisodeDefinitions.StoryEpisodeID.KitchenI );
			SaveEpisodeLocked( firstEpisodeDef, false );

			//Unlock first character
			CharacterLibraryItem firstCharacter = SingletonBehaviour<CharacterLibrary>.Instance.Characters[ 0 ];
			UnlockCharacter( firstCharacter );
			CharacterLibrary.SetCurrentCharacter( firstCharacter.Character );
			SetCurrentCharacterIndex( 0 );

			//Flags the launched before value
			SetHasLaunchedBefore();
		}
	}

	/// <summary>
	/// Sets an episode to be locked or unlocked
	/// </summary>
	/// <param name="epDef"></param>
	/// <param name="locked"></param>
	public static void SaveEpisodeLocked( EpisodeDefinition epDef, bool locked )
	{
		// Key reads e.g. "EpisodeData" + name + "Locked".
		PlayerPrefsX.SetBool( m_episodeDataPrefix + epDef.Name + m_lockedSuffix, locked );
	}

	/// <summary>
	/// Returns all the save data for this episode
	/// </summary>
	/// <param name="epDef"></param>
	/// <returns></returns>
	public static EpisodeSaveData GetEpisodeSaveData( EpisodeDefinition epDef )
	{
		EpisodeSaveData saveData = new EpisodeSaveData();

		// An episode never saved reads as locked.
		saveData.Locked = PlayerPrefsX.GetBool( m_episodeDataPrefix + epDef.Name + m_lockedSuffix, true );

		return saveData;
	}

	/// <summary>
	/// Sets a level to be locked or unlocked
	/// </summary>
	/// <param name="lDef"></param>
	/// <param name="locked"></param>
	public static void SaveLevelLocked( LevelDefinition lDef, bool locked )
	{
		PlayerPrefsX.SetBool( m_levelDataPrefix + lDef.Scene + m_lockedSuffix, locked );
	}

	/// <summary>
	/// Sets the amount of collected stars
	/// </summary>
	/// <param name="lDef"></param>
	/// <param name="starCount"></param>
	public static void SaveLevelData( LevelDefinition lDef, int starCount )
	{
		PlayerPrefs.SetInt( m_levelDataPrefix + lDef.Scene + m_starCountSuffix, starCount );
	}

	/// <summary>
	/// Keeps the best of each value separately, so a run can improve the best score without
	/// improving the best time, and the reverse.
	/// </summary>
	public static void SaveLevelData( LevelDefinition lDef, int score, float time )
	{
		//Load best time and score
		int bestScore = PlayerPrefs.GetInt( m_levelDataPrefix + lDef.Scene + m_bestScoreSuffix );
		// Defaults to positive infinity here so the first finished time always counts as a best,
		// while GetLevelSaveData reads the same key with a default of 0.
		float bestTime = PlayerPrefs.GetFloat( m_levelDataPrefix + lDef.Scene + m_bestTimeSuffix, float.PositiveInfinity );

		//Save best score
		if ( score > bestScore )
			PlayerPrefs.SetInt( m_levelDataPrefix + lDef.Scene + m_bestScoreSuffix, score );

		//Save best time
		if ( time < bestTime )
			PlayerPrefs.SetFloat( m_levelDataPrefix + lDef.Scene + m_bestTimeSuffix, time );
	}

	/// <summary>
	/// Sets a mission as completed
	/// </summary>
	/// <param name="lDef"></param>
	/// <param name="mDef"></param>
	public static void SaveLevelMissionCompleted( LevelDefinition lDef, MissionDefinition mDef )
	{
		// Mission keys use the mission type, so two missions of the same type on one level share
		// one completion flag.
		PlayerPrefsX.SetBool( m_levelDataPrefix + lDef.Scene + m_missionPrefix + mDef.Type + m_completedSuffix, true );
	}

	/// <summary>
	/// Returns whether this mission has been completed or not
	/// </summary>
	/// <param name="lDef"></param>
	/// <param name="mDef"></param>
	/// <returns></returns>
	public static bool IsMissionCompleted( LevelDefinition lDef, MissionDefinition mDef )
	{
		return PlayerPrefsX.GetBool( m_levelDataPrefix + lDef.Scene + m_missionPrefix + mDef.Type + m_completedSuffix );
	}

	/// <summary>
	/// Returns all the save data for this level
	/// </summary>
	/// <param name="lDef"></param>
	/// <returns></returns>
	public static LevelSaveData GetLevelSaveData( LevelDefinition lDef )
	{
		LevelSaveData saveData = new LevelSaveData();

		saveData.StarsAchieved = PlayerPrefs.GetInt( m_levelDataPrefix + lDef.Scene + m_starCountSuffix, 0 );
		// A level never saved reads as locked, matching the episode default.
		saveData.Locked = PlayerPrefsX.GetBool( m_levelDataPrefix + lDef.Scene + m_lockedSuffix, true );

		// An unplayed level reports a best time of 0, so callers cannot tell it apart from a
		// zero-second time.
		saveData.BestTime = PlayerPrefs.GetFloat( m_levelDataPrefix + lDef.Scene + m_bestTimeSuffix, 0.0f );
		saveData.BestScore = PlayerPrefs.GetInt( m_levelDataPrefix + lDef.Scene + m_bestScoreSuffix, 0 );

		return saveData;
	}

	/// <summary>
	/// Returns the amount of stars that have been found so far - in story mode only.
	/// </summary>
	public static int GetStarCount()
	{
		// Each completed mission counts as one star, across story levels only; levels with no
		// missions add nothing.
		int starCount = 0;

		System.Collections.Generic.List<LevelDefinition> levels = LevelDefinitions.GetStoryLevelsAsList();

		for ( int i = 0; i < levels.Count; i++ )
		{
			MissionDefinition[] missions = levels[ i ].Missions;
			if ( missions == null )
				continue;

			for ( int j = 0; j < levels[ i ].Missions.Length; j++ )
			{
				if ( IsMissionCompleted( levels[ i ], levels[ i ].Missions[ j ] ) )
					starCount++;
			}
		}

		return starCount;
	}

	/// <summary>
	/// Saves the last selected episode on the level select page
	/// </summary>
	/// <param name="ep"></param>
	public static void SaveLastSelectedEpisode( int ep )
	{
		PlayerPrefs.SetInt( "LastSelectedEpisode", ep );
	}

	/// <summary>
	/// Returns the last selected episode on the level select page
	/// </summary>
	/// <returns></returns>
	public static int GetLastSelectedEpisode()
	{
		return PlayerPrefs.GetInt( "LastSelectedEpisode", 0 );
	}

	/// <summary>
	/// Saves the last selected rotation amount
	/// </summary>
	/// <param name="value"></param>
	public static void SaveLastSavedRotationValue( float value )
	{
		PlayerPrefs.SetFloat( "LastSavedRotationValue", value );
	}

	/// <summary>
	/// Returns the last selected rotation amount
	/// </summary>
	public static float GetLastSavedRotationValue()
	{
		// Defaults to 0 when never saved.
		return PlayerPrefs.GetFloat( "LastSavedRotationValue" );
	}

	/// <summary>
	/// Flags that cross promo should never be shown again
	/// </summary>
	public static void SaveNeverShowCrossPromo()
	{
		PlayerPrefsX.SetBool( "NeverShowCrossPromo", true );
	}

	public static bool GetNeverShowCrossPromo()
	{
		return PlayerPrefsX.GetBool( "NeverShowCrossPromo" );
	}

	/// <summary>
	/// Increments the count of level plays
	/// </summary>
	public static void SaveLevelPlayCount()
	{
		// Starts from 0 when the key is missing, so the first call stores 1.
		int currentCount = PlayerPrefs.GetInt( "LevelPlayCount" );

		currentCount++;
		PlayerPrefs.SetInt( "LevelPlayCount", currentCount );
	}

	/// <summary>
	/// Returns the amount of times the play button has been hit
	/// </summary>
	public static int GetLevelPlayCount()
	{
		return PlayerPrefs.GetInt( "LevelPlayCount" );
	}

	/// <summary>
	/// Flags the rate this app popup as shown
	/// </summary>
	public static void SaveRateThisAppShown()
	{
		PlayerPrefsX.SetBool( "RateThisAppShown", true );
	}

	/// <summary>
	/// Returns whether the rate this app popup has been shown
	/// </summary>
	public static bool GetRateThisAppShown()
	{
		return PlayerPrefsX.GetBool( "RateThisAppShown" );
	}

	public class EpisodeSaveData
	{
		public bool Locked;
	}

	public class LevelSaveData
	{
		public int StarsAchieved;
		public bool Locked;

		public float BestTime;
		public int BestScore;
	}

	static string m_characterPrefix = "Character";
	static string m_unlockedSuffix = "Unlocked";

	static string m_currentCharacterID = "CurrentCharacterIndex";

	static string m_levelDataPrefix = "LevelData";
	static string m_episodeDataPrefix = "EpisodeData";
	static string m_missionPrefix = "Mission";
	static string m_lockedSuffix = "Locked";
	static string m_completedSuffix = "Completed";
	static string m_starCountSuffix = "StarCount";
	static string m_bestScoreSuffix = "BestScore";
	static string m_bestTimeSuffix = "BestTime";
}

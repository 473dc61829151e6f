/*
 * Holds the fixed tables of story and racing episodes and looks them up by enum value. Each enum's
 * order must match its array's order, because lookups cast the enum value straight to an array
 * position. The lock checks use an episode's 1-based Index to find the episode before it in the
 * same table. They then ask SaveData whether that episode is still locked.
 */
using UnityEngine;

public static class EpisodeDefinitions
{
	public enum StoryEpisodeID
	{
		KitchenI,
		KitchenII,
		KitchenBoss,
		BackyardI,
		BackyardII,
		BackyardBoss,
		GymI,
		GymII,
		GymBoss,
		DrivewayI,
		DrivewayII,
		DrivewayBoss
	}

	public enum RacingEpisodeID
	{
		RacingKitchen,
		RacingYard,
		RacingGym
	}

	/// <summary>
	/// Index is 1-based and StarsRequired rises with it, so each story episode needs at least as
	/// many stars as the one before it.
	/// </summary>
	public static EpisodeDefinition[] StoryEPDefs = new[]
	{
		new EpisodeDefinition( 1, "Kitchen Adventures", EpisodeDefinition.EpisodeType.Levels, 0),
		new EpisodeDefinition( 2, "Dirty Dishes", EpisodeDefinition.EpisodeType.Levels, 8),
		new EpisodeDefinition( 3, "Boss: Hammer Time",  EpisodeDefinition.EpisodeType.Boss, 20),
		new EpisodeDefinition( 4, "Trouble at the Patio", EpisodeDefinition.EpisodeType.Levels, 22),
		new EpisodeDefinition( 5, "Barbecue Frenzy", EpisodeDefinition.EpisodeType.Levels, 32),
		new EpisodeDefinition( 6, "Boss: Wine & Cheese", EpisodeDefinition.EpisodeType.Boss, 42),
		new EpisodeDefinition( 7, "Super Gym Bros", EpisodeDefinition.EpisodeType.Levels, 44),
		new EpisodeDefinition( 8, "Free Weights", EpisodeDefinition.EpisodeType.Levels, 60),
		new EpisodeDefinition(9, "Boss: Iron Curtain", EpisodeDefinition.EpisodeType.Boss, 73),
		new EpisodeDefinition(10, "Sidewalks", EpisodeDefinition.EpisodeType.Levels, 83),
		new EpisodeDefinition(11, "Busy Town", EpisodeDefinition.EpisodeType.Levels, 102),
		new EpisodeDefinition(12, "Boss: On Wheels", EpisodeDefinition.EpisodeType.Boss, 120)
	};

	public static EpisodeDefinition[] RacingEPDefs = new[]
	{
		new EpisodeDefinition( 1, "Kitchen Rally", EpisodeDefinition.EpisodeType.Racing, 10),
		new EpisodeDefinition( 2, "Yard Race", EpisodeDefinition.EpisodeType.Racing, 30),
		new EpisodeDefinition( 3, "Gym Run", EpisodeDefinition.EpisodeType.Racing, 50)
	};

	public static EpisodeDefinition GetStoryEpisodeDefinition(StoryEpisodeID ep)
	{
		// The enum value is the array position, e.g. KitchenBoss is 2 and gives "Boss: Hammer
		// Time".
		return StoryEPDefs[(int)ep];
	}

	public static EpisodeDefinition GetRacingEpisodeDefinition(RacingEpisodeID ep)
	{
		return RacingEPDefs[(int)ep];
	}

	public static EpisodeDefinition GetChallengeEpisodeDefinition()
	{
		// Each call builds a new instance with only Name set.
		return new EpisodeDefinition("Challenges");
	}

	public static bool IsPreviousStoryEpisodeLocked(EpisodeDefinition epDef)
	{
		// Index 1 is the first episode, which has no predecessor and is never reported as locked.
		if(epDef.Index > 1)
		{
			// The Index is 1-based and the array is 0-based, so the previous episode sits at
			// Index-2: Index 3 reads StoryEPDefs[1], "Dirty Dishes".
			SaveData.EpisodeSaveData prevEpisodeData = SaveData.GetEpisodeSaveData( StoryEPDefs [epDef.Index-2] );
			if(prevEpisodeData.Locked)
			{
				return true;
			}
		}

		return false;
	}

	public static bool IsPreviousRacingEpisodeLocked(EpisodeDefinition epDef)
	{
		if(epDef.Index > 1)
		{
			// Same Index-2 step as the story check, but it reads the racing table, so Index 2
			// looks at "Kitchen Rally".
			SaveData.EpisodeSaveData prevEpisodeData = SaveData.GetEpisodeSaveData( RacingEPDefs [epDef.Index-2] );
			if(prevEpisodeData.Locked)
			{
				return true;
			}
		}

		return false;
	}
}

using System.Collections.Generic;

/// <summary>
/// Every level of the game: story levels in episode order, then one racing level per racing
/// episode. Built once, on first use by any getter.
/// </summary>
public static class LevelDefinitions
{
	/// <summary>
	/// Every level by its scene name.
	/// </summary>
	public static Dictionary<string, LevelDefinition> LevelDefinitionsDict
	{
		get
		{
			Initialize();
			return m_levelDefinitionsDict;
		}
	}

	static Dictionary<string, LevelDefinition> m_levelDefinitionsDict;
	static List<LevelDefinition> m_levels;

	static int m_levelsPerEpisode = 5;

	/// <summary>
	/// Does nothing once built, so every caller keeps getting the same LevelDefinition instances.
	/// </summary>
	public static void Initialize()
	{
		if ( m_levels != null )
			return;

		m_levels = new List<LevelDefinition>();
		m_levelDefinitionsDict = new Dictionary<string, LevelDefinition>();

		// Regular episodes have 5 levels, boss episodes one; scenes are named after the episode
		// index and the level index, e.g. "Ep001Level001". The regular levels take the mission sets
		// in turn.
		int regularLevel = 0;
		for ( int i = 0; i < EpisodeDefinitions.StoryEPDefs.Length; i++ )
		{
			EpisodeDefinition ep = EpisodeDefinitions.StoryEPDefs[ i ];

			if ( ep.Type == EpisodeDefinition.EpisodeType.Boss )
			{
				AddLevel( new LevelDefinition( 1, ep, GetStorySceneName( ep, 1 ), GetBossMissions() ) );
			}
			else
			{
				for ( int n = 1; n <= m_levelsPerEpisode; n++ )
				{
					AddLevel( new LevelDefinition( n, ep, GetStorySceneName( ep, n ), GetLevelMissions( regularLevel++ ) ) );
				}
			}
		}

		// One racing level per racing episode, with no missions; the leaderboards follow the
		// racing episodes in order after None.
		for ( int i = 0; i < EpisodeDefinitions.RacingEPDefs.Length; i++ )
		{
			EpisodeDefinition ep = EpisodeDefinitions.RacingEPDefs[ i ];

			AddLevel( new LevelDefinition( 1, ep, "Racing" + ep.Index.ToString( "000" ), null, (LeaderboardID.ID)( i + 1 ) ) );
		}
	}

	/// <summary>
	/// The episode's levels in order; the episode is matched by reference.
	/// </summary>
	public static List<LevelDefinition> GetLevelDefinitionsFromEpisode( EpisodeDefinition ep )
	{
		Initialize();

		return m_levels.FindAll( level => level.Episode == ep );
	}

	public static int GetStoryLevelCount()
	{
		return GetStoryLevelsAsList().Count;
	}

	/// <summary>
	/// Regular and boss levels in play order.
	/// </summary>
	public static List<LevelDefinition> GetStoryLevelsAsList()
	{
		Initialize();

		return m_levels.FindAll( level => level.Episode.Type != EpisodeDefinition.EpisodeType.Racing );
	}

	/// <summary>
	/// Story levels in play order, then racing levels.
	/// </summary>
	public static List<LevelDefinition> GetAllLevelsAsList()
	{
		Initialize();

		return new List<LevelDefinition>( m_levels );
	}

	static void AddLevel( LevelDefinition level )
	{
		m_levels.Add( level );
		m_levelDefinitionsDict.Add( level.Scene, level );
	}

	static string GetStorySceneName( EpisodeDefinition ep, int levelIndex )
	{
		return "Ep" + ep.Index.ToString( "000" ) + "Level" + levelIndex.ToString( "000" );
	}

	/// <summary>
	/// Three missions of distinct types, since a mission's completion is saved under its type. One
	/// set for each level of the two kitchen episodes; the later episodes take them again in turn.
	/// </summary>
	static MissionDefinition[] GetLevelMissions( int regularLevel )
	{
		MissionDefinition[][] sets =
		{
			new[]
			{
				new MissionDefinition( MissionType.Collect, MissionSubType.Collectible_SugarCube, 3 ),
				new MissionDefinition( MissionType.Find, MissionSubType.Find_Key, 1 ),
				new MissionDefinition( MissionType.Physics, MissionSubType.Physics_CoffeeCup, 1 )
			},
			new[]
			{
				new MissionDefinition( MissionType.Collect, MissionSubType.Collectible_SugarCube, 3 ),
				new MissionDefinition( MissionType.Dash, MissionSubType.Dash_CoffeeCup, 1 ),
				new MissionDefinition( MissionType.Physics, MissionSubType.Physics_SodaCan, 1 )
			},
			new[]
			{
				new MissionDefinition( MissionType.Find, MissionSubType.Find_Lollipop, 1 ),
				new MissionDefinition( MissionType.Defeat, MissionSubType.Defeat_PotChaser, 1 ),
				new MissionDefinition( MissionType.Physics, MissionSubType.Physics_MilkCarton, 1 )
			},
			new[]
			{
				new MissionDefinition( MissionType.Collect, MissionSubType.Collectible_SugarCube, 3 ),
				new MissionDefinition( MissionType.Dash, MissionSubType.Dash_WineBottle, 1 ),
				new MissionDefinition( MissionType.Custom, MissionSubType.Custom_DryRoom, 1 )
			},
			new[]
			{
				new MissionDefinition( MissionType.Find, MissionSubType.Find_Key, 1 ),
				new MissionDefinition( MissionType.Defeat, MissionSubType.Defeat_PotChaser, 1 ),
				new MissionDefinition( MissionType.Custom, MissionSubType.Custom_LiftPile, 1 )
			},
			new[]
			{
				new MissionDefinition( MissionType.Collect, MissionSubType.Collectible_SugarCube, 3 ),
				new MissionDefinition( MissionType.Defeat, MissionSubType.Defeat_Vacuum, 1 ),
				new MissionDefinition( MissionType.Physics, MissionSubType.Physics_WineBottle, 1 )
			},
			new[]
			{
				new MissionDefinition( MissionType.Find, MissionSubType.Find_Lollipop, 1 ),
				new MissionDefinition( MissionType.Dash, MissionSubType.Dash_BeerBottle, 1 ),
				new MissionDefinition( MissionType.Custom, MissionSubType.Custom_LiftPile, 1 )
			},
			new[]
			{
				new MissionDefinition( MissionType.Collect, MissionSubType.Collectible_SugarCube, 3 ),
				new MissionDefinition( MissionType.Find, MissionSubType.Find_Key, 1 ),
				new MissionDefinition( MissionType.Physics, MissionSubType.Physics_BeerBottle, 1 )
			},
			new[]
			{
				new MissionDefinition( MissionType.Dash, MissionSubType.Dash_CoffeeCup, 1 ),
				new MissionDefinition( MissionType.Defeat, MissionSubType.Defeat_PotChaser, 1 ),
				new MissionDefinition( MissionType.Custom, MissionSubType.Custom_DryRoom, 1 )
			},
			new[]
			{
				new MissionDefinition( MissionType.Collect, MissionSubType.Collectible_SugarCube, 3 ),
				new MissionDefinition( MissionType.Find, MissionSubType.Find_Lollipop, 1 ),
				new MissionDefinition( MissionType.Physics, MissionSubType.Physics_PaperRoll, 1 )
			}
		};

		return sets[ regularLevel % sets.Length ];
	}

	/// <summary>
	/// The boss managers report a defeated boss as Defeat with the Defeat_Boss subtype.
	/// </summary>
	static MissionDefinition[] GetBossMissions()
	{
		return new[]
		{
			new MissionDefinition( MissionType.Defeat, MissionSubType.Defeat_Boss, 1 ),
			new MissionDefinition( MissionType.Collect, MissionSubType.Collectible_SugarCube, 3 ),
			new MissionDefinition( MissionType.Physics, MissionSubType.Physics_CoffeeCup, 1 )
		};
	}
}

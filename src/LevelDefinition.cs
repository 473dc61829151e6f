/// <summary>
/// Plain data for one level: its position, owning episode, scene, missions and an optional
/// leaderboard ID that defaults to None. The one-argument constructor sets only the scene.
/// </summary>
public class LevelDefinition
{
	public int Index;
    public EpisodeDefinition Episode;
	public string Scene;
	public MissionDefinition[] Missions;
    public LeaderboardID.ID LeaderID;


    public LevelDefinition(int index, EpisodeDefinition ep, string scene, MissionDefinition[] missions, LeaderboardID.ID leaderboardID = LeaderboardID.ID.None)
	{
		Index = index;
		Episode = ep;
		Scene = scene;
		Missions = missions;
        LeaderID = leaderboardID;
    }
	
	public LevelDefinition(string scene)
	{
		Scene = scene;
	}
}

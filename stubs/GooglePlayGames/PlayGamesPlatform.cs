// Stand-in for the Google Play Games plug-in (GooglePlayGames.PlayGamesPlatform,
// BasicApi.PlayGamesClientConfiguration): the same local user and kept reports as the Social
// stand-in; sign-out signs the local user out, the leaderboard UI is logged.
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : Local
	{
		public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

		public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration) { }

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			Debug.Log("PlayGamesPlatform: activated");
			return Instance;
		}

		public void SignOut()
		{
			SignOutUser();
			Debug.Log("PlayGamesPlatform: signed out");
		}

		public void ShowLeaderboardUI(string leaderboardId) => Debug.Log("PlayGamesPlatform: leaderboard UI shown for " + leaderboardId);
	}
}

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
		}
	}
}

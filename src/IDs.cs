/// <summary>
/// Maps achievement and leaderboard enum values to platform ID strings by position: each value cast
/// to int indexes the matching array, so enum members and array entries must stay in the same
/// order.
/// </summary>
public static class AchievementID {

	public enum ID {
		WitnessWiener,
		ItsATrap,
		Toasty,
		ImFine,
		Ouch,
		Splat,
		WhatIsThat,
		KickIt
	}

	public static readonly string[] AchievementIDs = {
		"YOUR_ACHIEVEMENT_ID_WITNESS_WIENER",
		"YOUR_ACHIEVEMENT_ID_ITS_A_TRAP",
		"YOUR_ACHIEVEMENT_ID_TOASTY",
		"YOUR_ACHIEVEMENT_ID_IM_FINE",
		"YOUR_ACHIEVEMENT_ID_OUCH",
		"YOUR_ACHIEVEMENT_ID_SPLAT",
		"YOUR_ACHIEVEMENT_ID_WHAT_IS_THAT",
		"YOUR_ACHIEVEMENT_ID_KICK_IT"
	};

	public static string GetPlatformSpecificID(ID id) {
		// For example, ID.Toasty is 2 and returns the third string. A value outside the array
		// throws IndexOutOfRangeException.
		return AchievementIDs[(int)id];
	}
}

public static class LeaderboardID {
	public enum ID
	{
		/// <summary>
		/// None occupies index 0, so the real leaderboards start at index 1 in LeaderboardIDs.
		/// </summary>
		None,
		KitchenScore,
		BackyardScore,
		GymScore
	}

	public static readonly string[] LeaderboardIDs =
	{
		string.Empty,
		"YOUR_LEADERBOARD_ID_KITCHEN_SCORE",
		"YOUR_LEADERBOARD_ID_BACKYARD_SCORE",
		"YOUR_LEADERBOARD_ID_GYM_SCORE"
	};

	public static string GetPlatformSpecificID(ID id) {
		return LeaderboardIDs[(int)id];
	}
}

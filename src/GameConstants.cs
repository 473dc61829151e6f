/// <summary>
/// Tag string constants grouped under a nested class: Player and AICar.
/// </summary>
public static class GameConstants
{
	public static class Tag
	{
		public const string Player = "Player";
		public const string AICar = "AICar";
	}
}

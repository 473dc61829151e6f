public static class Constants
{
	/// <summary>
	/// Soft currency price of the first, second and third revive in a level.
	/// </summary>
	public static int[] ReviveSCPrices = { 50, 100, 200 };
}

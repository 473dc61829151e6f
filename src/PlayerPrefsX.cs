using UnityEngine;

/// <summary>
/// Stores bools in PlayerPrefs as the ints 1 (true) and 0 (false).
/// </summary>
public static class PlayerPrefsX
{
	public static void SetBool( string key, bool value )
	{
		PlayerPrefs.SetInt( key, value ? 1 : 0 );
	}

	/// <summary>
	/// A missing key reads as false.
	/// </summary>
	public static bool GetBool( string key )
	{
		return PlayerPrefs.GetInt( key ) == 1;
	}

	public static bool GetBool( string key, bool defaultValue )
	{
		return PlayerPrefs.GetInt( key, defaultValue ? 1 : 0 ) == 1;
	}
}

using System;

/// <summary>
/// Static wrapper helper class used to format time values into strings.
/// </summary>
public static class TimeFormat
{
	/// <summary>
	/// None makes the two-argument overload fall back to the "h m s" format.
	/// </summary>
	public enum Type
	{
		None,
		Hours,
		Minutes,
		Seconds
	}

	/// <summary>
	/// Formats a time value, in seconds, into minutes, seconds and milliseconds.
	/// </summary>
	public static string GetTimeAsString( float time, bool showMinutes = true, bool showSeconds = true, bool showMilliSeconds = true )
	{
		TimeSpan t = TimeSpan.FromSeconds( time );
		string seconds = string.Empty;

		if ( showMinutes )
		{ 
			// Minutes only, without hours, so 3725 seconds shows as "2:05.00"; hours wrap away.
			seconds += t.Minutes.ToString("D1");
			if (showSeconds) seconds += ":";
		}

		if ( showSeconds )
		{
			seconds += t.Seconds.ToString("D2");
			if ( showMilliSeconds ) seconds += ".";
		}

		if ( showMilliSeconds )
		{ 
			// Keeps hundredths: 1234 ms gives 234 / 10 = 23, shown as "23".
			seconds += (t.Milliseconds / 10).ToString("D2");
		}

		return seconds;
	}

	/// <summary>
	/// Returns a single time component, or the full time if no component is given
	/// </summary>
	/// <param name="seconds"></param>
	/// <param name="type"></param>
	/// <returns></returns>
	public static string GetTimeAsString( float seconds, TimeFormat.Type type )
	{
		TimeSpan timeSpan = TimeSpan.FromSeconds( seconds );
		
		if ( type == Type.Hours )
			return timeSpan.Hours.ToString("D1");
		else if ( type == Type.Minutes )
			return timeSpan.Minutes.ToString( "D1" );
		else if ( type == Type.Seconds )
			return timeSpan.Seconds.ToString( "D1" );
		else
			return GetTimeAsString( seconds );
	}

	/// <summary>
	/// Returns a time in h, m and s
	/// </summary>
	/// <param name="seconds"></param>
	/// <returns></returns>
	public static string GetTimeAsString( float seconds )
	{
		TimeSpan t = TimeSpan.FromSeconds( seconds );
		string s = string.Empty;

		// Hours are the TimeSpan component, so from 24 hours up the days are dropped, e.g. 90000
		// seconds gives "1h 00m 00s".
		s += t.Hours.ToString( "D1" );
		s += "h ";
		s += t.Minutes.ToString( "D1" );
		s += "m ";
		s += t.Seconds.ToString( "D2" );
		s += "s";
		
		return s;
	}
}

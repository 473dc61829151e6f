/*
 * Formats integer amounts for display, either truncated to the leading thousand-group or
 * abbreviated with K, M or B.
 */
using UnityEngine;

public static class StringFormats {

	public static int RoundNumberToThreeDigits(int num)
	{
		int roundBy = 1;
		if (num >= 1000000000)
		{
			roundBy = 1000000000;
		}
		else if (num >= 1000000)
		{
			roundBy = 1000000;
		}
		else if (num >= 1000)
		{
			roundBy = 1000;
		}
		
		// Integer division floors: 45,678 becomes 45,000. Values below 1000 are unchanged.
		return (num / roundBy) * roundBy;
	}

	public static string AbbreviateNumber(int num)
	{
		// Keeps three significant digits: 1,234,567 gives t = 10,000 and num 1,230,000, printed as
		// 1.23M.
		int t = (int)Mathf.Pow(10, (int)Mathf.Max(0, Mathf.Log10(num) - 2));
		num = num / t * t;
		if (num >= 1000000000)
		{
			double bil = num / 1000000000.0;
			return bil.ToString("0.##") + "B";
		}
		else if (num >= 1000000)
		{
			double mil = num / 1000000.0;
			return mil.ToString("0.##") + "M";
		}
		else if (num >= 1000)
		{
			return (num / 1000.0).ToString("0.##") + "K";
		}
			
		return num.ToString("#,0");
	}
}

// Stand-in for the NativeShare plug-in (Android share sheet): the share request is logged.
// Stand-in only, for tests: LastText and LastFilePath.
using UnityEngine;

public static class NativeShare
{
	public static string LastText, LastFilePath;

	public static void Share(string body, string filePath, string url, string subject, string mimeType, bool chooser, string chooserText)
	{
		LastText = body;
		LastFilePath = filePath;
		Debug.Log("NativeShare: share '" + body + "' with file " + filePath);
	}
}

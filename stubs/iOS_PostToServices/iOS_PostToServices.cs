// Stand-in for the iOS_PostToServices plug-in (iOS share activity): the share request is logged.
// Stand-in only, for tests: LastText, LastUrl and LastImage.
using UnityEngine;

public static class iOS_PostToServices
{
	public static string LastText, LastUrl;
	public static Texture2D LastImage;

	public static void PostToActivity(string text, string url, Texture2D image, string[] excludedActivities, string[] options)
	{
		LastText = text;
		LastUrl = url;
		LastImage = image;
		Debug.Log("iOS_PostToServices: share '" + text + "' with link " + url + (image ? " and an image " + image.width + "x" + image.height : ""));
	}
}

using UnityEngine;

//Singleton class to handle sharing to several social services
[RequireComponent(typeof(CaptureScreenshot))]
public class ShareToServices : SingletonBehaviour<ShareToServices>
{
	private CaptureScreenshot m_screenshot;
	public string subject;
	public string ShareMessage;
	public string url;

	public string m_gameName = "Silly Walks";

	public string m_urlIOS = "https://itunes.apple.com/app/silly-walks/id0000000000";
	public string m_urlAndroid = "https://play.google.com/store/apps/details?id=com.examplestudio.sillywalks";

	private void Start()
	{
		m_screenshot = GetComponent<CaptureScreenshot>();
	}

	/// <summary>
	/// Share on iOS or Android native sharing methods
	/// </summary>
	public void Share()
	{
		// The store links are used per platform: on iOS the URL goes to the plugin as its own
		// argument, while on Android it is appended to the text.
		string shareText = "I'm walking silly in " + m_gameName + "! #SillyWalks";

		if ( Application.platform == RuntimePlatform.IPhonePlayer )
		{
			ShareIOS( shareText );
		}
		else
		{
			// Shares the file Screenshot.png from persistent data, which TakeScreenshot wrote when
			// the game-over page opened.
			NativeShare.Share( shareText + " " + m_urlAndroid, Application.persistentDataPath + "/Screenshot.png", string.Empty, string.Empty, "image/png", true, string.Empty );
		}
	}

	/// <summary>
	/// Method for sharing content to iOS native sharing activity, using the iOS_PostToServices plugin.
	/// </summary>
	/// <param name="text">A string with the text to go along with the share - or all if other media is omitted.</param>
	private void ShareIOS( string text )
	{
		// On iOS the image comes from the screenshot component, not from the saved file used for
		// Android.
		iOS_PostToServices.PostToActivity( text, m_urlIOS, m_screenshot.Screenshot, null, null );
	}

	/// <summary>
	/// Takes a screenshot and saves it to the local path
	/// </summary>
	public void TakeScreenshot()
	{
		m_screenshot.TakeScreenshot();
	}
}

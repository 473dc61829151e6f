/*
 * Opens a link when the button is clicked, using the iOS URL on iPhone players and the Android URL
 * on every other platform.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent( typeof( Button ) )]
public class ButtonOpenUrl : MonoBehaviour
{
	public string m_urlIOS;
	public string m_urlAndroid;

	private void Start()
	{
		GetComponent<Button>().onClick.AddListener( Open );
	}

	public void Open()
	{
		Debug.Log( "wq debug ButtonOpenUrl::Open method executed..." );
		if ( Application.platform == RuntimePlatform.IPhonePlayer )
		{
			Application.OpenURL( m_urlIOS );
		}
		else
		{
			Application.OpenURL( m_urlAndroid );
		}
	}
}

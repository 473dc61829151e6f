/*
 * Opens the in-app purchase store page and, when a main menu instance exists, hides the main page.
 */
using UnityEngine;

public class ButtonOpenIAPStore : MonoBehaviour
{
	public void Open()
	{
		Debug.Log( "wq debug ButtonOpenIAPStore::Open method executed..." );
		SingletonBehaviour<InAppPurchasePage>.Instance.OpenStore();

		if ( SingletonBehaviour<MainMenu>.Instance )
			SingletonBehaviour<MainMenu>.Instance.HideMainPage( false );
	}
}

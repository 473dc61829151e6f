using UnityEngine;

/// <summary>
/// Asks whether to quit the game; its confirm button quits, its cancel button closes the popup.
/// </summary>
public class QuitPopup : Popup
{
	public void Quit()
	{
		Application.Quit();
	}
}

/*
 * Turns an Escape key press into a click on this object's enabled Button, unless an assigned
 * overlapRect overlaps it and is active in the hierarchy.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackButton : MonoBehaviour {



	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			PressedBackButton();	
		}
	}


	public RectTransform overlapRect;

	bool hasButton;
	void PressedBackButton()
	{
		Debug.Log("wq debug BackButton::PressedBackButton method executed... ");
		Button btn = GetComponent<Button> ();
		if (btn != null && btn.enabled) {

			if (overlapRect != null) {
				// Compares the two RectTransforms' local rects.
				if (gameObject.GetComponent<RectTransform> ().rect.Overlaps (overlapRect.rect)) {
					// An overlapping overlapRect blocks the click only while it is active.
					if (!overlapRect.gameObject.activeInHierarchy) {
						GetComponent<Button> ().onClick.Invoke ();
					} 
					
				} else {
					GetComponent<Button> ().onClick.Invoke ();
				}
			} else {
				GetComponent<Button> ().onClick.Invoke ();
			}

		}
	}


}

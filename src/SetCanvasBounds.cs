/*
 * At Start, fits a panel to a screen area by turning that area's pixel rectangle into normalized
 * anchors.
 */
using UnityEngine;

public class SetCanvasBounds : MonoBehaviour
{
	public RectTransform canvas;
	public RectTransform panel;
	
	Rect lastSafeArea = new Rect (0, 0, 0, 0);

	Rect GetSafeArea () {
		
		float gapX = 0;
		float gapY = 0;
		
		float x = 0 + gapX;
		float y = 0 + gapY;
		// With both gaps zero, the area is the whole screen, for example 1080 by 1920 pixels
		// starting at 0,0.
		float w = Screen.width;
		float h = Screen.height;
		
		
		return new Rect (x, y, w, h);
	}
	
	// Use this for initialization
	void Start ()
	{
		Rect safeArea = GetSafeArea ();
		ApplySafeArea (safeArea);
	}
	
	void ApplySafeArea (Rect area)
	{
		// Convert safe area rectangle from absolute pixels to normalised anchor coordinates
		Vector2 anchorMin = area.position;
		Vector2 anchorMax = area.position + area.size;
		anchorMin.x /= Screen.width;
		anchorMin.y /= Screen.height;
		// For that full-screen area, anchorMin becomes 0,0 and anchorMax becomes 1,1, so the panel
		// stretches over its whole parent.
		anchorMax.x /= Screen.width;
		anchorMax.y /= Screen.height;

		panel.anchorMin = anchorMin;
		panel.anchorMax = anchorMax;

		lastSafeArea = area;
	}
}

/*
 * Builds one CharacterDisplay for each library item under the content parent and starts their idle
 * animations. It then sets up a horizontal snapping scroll view, whose current screen gives the
 * selected page.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI.Extensions;

public class CharacterDisplayList : MonoBehaviour
{
	public Transform m_contentParent;
	
	public CharacterDisplay m_displayPrefab;

	//A list of all the instantiated displays
	private List<CharacterDisplay> m_displays = new List<CharacterDisplay>();
	private HorizontalScrollSnap m_scrollView;

	public bool IsDragging
	{
		// Returns false until Initialize has fetched the scroll view, so this can be read at any
		// time.
		get { return m_scrollView != null ? m_scrollView.IsDragging : false; }
	}

	public void Initialize( CharacterLibraryItem[] characters )
	{
		//Create new characters
		for ( int i = 0; i < characters.Length; i++ )
		{
			GameObject display = Instantiate( m_displayPrefab.gameObject, transform.position, Quaternion.identity );
			display.transform.SetParent( m_contentParent );
			display.transform.localScale = Vector3.one;

			CharacterDisplay cd = display.GetComponent<CharacterDisplay>();
			m_displays.Add( cd );

			cd.Initialize( characters[ i ].Character, i );
		}

		PlayIdles();

		//Get component
		m_scrollView = GetComponent<HorizontalScrollSnap>();
		m_scrollView.Initialize();
	}

	//Tell all to play idle
	public void PlayIdles()
	{
		for ( int i = 0; i < m_displays.Count; i++ )
		{
			m_displays[ i ].PlayIdle();
		}
	}

	/// <summary>
	/// Valid only after Initialize. Displays are added in the order of the characters array, and
	/// each is given that position as its Index.
	/// </summary>
	public int GetCurrentPageIndex()
	{
		return m_scrollView.CurrentScreen();
	}
}

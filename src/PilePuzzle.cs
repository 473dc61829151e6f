/*
 * Each AddToPile call reveals the next listed object in array order. The optional events fire once
 * the last object is shown, and later calls do nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PilePuzzle : MonoBehaviour
{
	private int m_pileSize;
	private int m_pileIndex;

	public GameObject[] m_showObjects;

	[Header("Custom Events When Done (optional)")]
	public EventTrigger.TriggerEvent m_customEvents;

	void Start()
	{
		m_pileSize = m_showObjects.Length;
	}

	public void AddToPile()
	{
		if (m_pileSize != m_pileIndex)
		{
			m_showObjects[m_pileIndex].SetActive(true);
			m_pileIndex++;

			// With three objects, the third call shows index 2, raises the index to 3 and calls
			// Done.
			if (m_pileSize == m_pileIndex)
			{
				Done();
			}
		}
	}

	void Done()
	{
		if (m_customEvents == null)
		{
			return;
		}

		BaseEventData eventData = new PointerEventData (EventSystem.current);
		m_customEvents.Invoke (eventData);
	}
}

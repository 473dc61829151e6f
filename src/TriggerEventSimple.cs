using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A trigger reduced to its custom event, set off from code through Trigger.
/// </summary>
public class TriggerEventSimple : MonoBehaviour
{
	public EventTrigger.TriggerEvent m_customEvent;

	public void Trigger()
	{
		var data = new BaseEventData(EventSystem.current);
		m_customEvent.Invoke(data);
	}
}

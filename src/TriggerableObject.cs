using UnityEngine;

/// <summary>
/// Lets an object other than the player set off triggers that list its identifier index.
/// </summary>
public class TriggerableObject : MonoBehaviour
{
	public int m_identifierIndex;
}

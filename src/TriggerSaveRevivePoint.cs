/*
 * When the player enters this trigger, stores m_revivePoint as the car's revive point.
 */
using UnityEngine;

public class TriggerSaveRevivePoint : MonoBehaviour
{
	public Transform			m_revivePoint;
	
	private void OnTriggerEnter(Collider col)
	{
		if (col.tag == "Player")
		{
			SingletonBehaviour<PlayerCar>.Instance.SaveRevivePoint(m_revivePoint);
		}
	}
}

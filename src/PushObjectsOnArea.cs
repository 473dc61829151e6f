/*
 * Moves every object tracked inside its trigger by a constant vector each frame. The triggers
 * decide membership: either only the player, or anything not on the ignore list.
 */
using System.Collections.Generic;
using UnityEngine;

public class PushObjectsOnArea : MonoBehaviour 
{
	public Vector3 m_pushForce;
	public bool m_onlyAffectPlayer;
	public GameObject[] m_ignoreObjects;

    private HashSet<GameObject> m_objectsInArea = new HashSet<GameObject>();

    /// <summary>
    /// Transforms are shifted directly, so m_pushForce acts as a speed in units per second: (0,0,3)
    /// moves an object 0.05 units per frame at 60 frames per second.
    /// </summary>
    void LateUpdate () 
	{
		foreach (var obj in m_objectsInArea)
		{
			// Skips objects destroyed while still in the set.
			if (obj == null)
			{
				continue;
			}

			var pos = obj.transform.position;
			pos += m_pushForce * Time.deltaTime; 
			obj.transform.position = pos;
		}
	}

	void OnTriggerEnter(Collider col)
	{
		if (m_onlyAffectPlayer)
		{
			if (col.tag == "Player")
			{
				// Any collider tagged Player maps to the player's root object, so the character
				// itself is the object moved.
				m_objectsInArea.Add(PlayerCharacter.Instance.gameObject);
			}
		}
		else
		{
			if (IsIgnoreObject(col.gameObject))
			{
				return;
			}

			if (col.tag == "Player")
			{
				m_objectsInArea.Add(PlayerCharacter.Instance.gameObject);
			}
			else
			{
				m_objectsInArea.Add(col.gameObject);
			}
		}
	}

	void OnTriggerExit(Collider col)
	{
		if (m_onlyAffectPlayer)
		{
			if (col.tag == "Player")
			{
				m_objectsInArea.Remove(PlayerCharacter.Instance.gameObject);
			}
		}
		else
		{
			if (IsIgnoreObject(col.gameObject))
			{
				return;
			}

			if (col.tag == "Player")
			{
				m_objectsInArea.Remove(PlayerCharacter.Instance.gameObject);
			}
			else
			{
				m_objectsInArea.Remove(col.gameObject);
			}
		}
	}

	bool IsIgnoreObject(GameObject obj)
	{
		for (int i=0; i < m_ignoreObjects.Length; i++)
		{
			if (obj == m_ignoreObjects[i])
			{
				return true;
			}
		}

		return false;
	}
}

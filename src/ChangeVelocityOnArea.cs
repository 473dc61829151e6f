/*
 * Sets the velocity of any rigidbody entering this trigger to a fixed vector, except objects
 * listed in m_ignoreObjects, which are matched by GameObject reference.
 */
using UnityEngine;

public class ChangeVelocityOnArea : MonoBehaviour
{
	public Vector3 m_velocity;
	public GameObject[] m_ignoreObjects;

	void OnTriggerEnter(Collider col)
    {
		if (IsIgnoreObject(col.gameObject))
			return;

		// GetComponent looks only on the collider's own object, so a rigidbody on a parent is not
		// found and the object is left unchanged.
		Rigidbody colRigidbody = col.GetComponent<Rigidbody> ();
		if (colRigidbody == null)
			return;
		
		colRigidbody.velocity = m_velocity;
	}

	bool IsIgnoreObject(GameObject obj)
    {
		for (int i = 0; i < m_ignoreObjects.Length; i++)
        {
			if (obj == m_ignoreObjects [i])
				return true;
		}

		return false;
	}
}

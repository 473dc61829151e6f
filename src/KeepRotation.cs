/*
 * Keeps the object's world rotation fixed at the angles it had at Start.
 */
using UnityEngine;

public class KeepRotation : MonoBehaviour
{
	Vector3 m_orig;

	void Start()
	{
		m_orig = transform.eulerAngles;
	}

	void Update()
	{
		transform.eulerAngles = m_orig;
	}
}

/*
 * Toggles two groups of objects in opposition: the ready group gets the given flag and the
 * not-ready group gets its inverse.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjectWithStates : MonoBehaviour
{
    public GameObject[] m_stateReadyObjects;
    public GameObject[] m_stateNotReadyObjects;

    public void SetReadiness( bool ready )
    {
        for (int i = 0; i < m_stateReadyObjects.Length; i++)
        {
            m_stateReadyObjects[i].SetActive( ready );
        }

        for (int i = 0; i < m_stateNotReadyObjects.Length; i++)
        {
            m_stateNotReadyObjects[i].SetActive( !ready );
        }
    }
}

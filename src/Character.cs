/*
 * Switches a character's shadow projectors between menu and in-game use. For play,
 * InitializeIngame first detaches each projector from the character's hierarchy, so it stops
 * inheriting the character's transform, and then shows them all.
 */
using UnityEngine;
using UnityEngine.UI;

public class Character : MonoBehaviour {

    public GameObject[] m_shadowProjectors; 

    CharacterAnimController m_animController;

    public string m_name;

    public float m_stepTilt = 7f;

    public void InitializeMenu()
    {
        SetShadowProjectorVisibility(false);
    }

    public void InitializeIngame()
    {
        for (int i = 0; i < m_shadowProjectors.Length; i++)
        {
            m_shadowProjectors[i].transform.parent = null;
        }
        SetShadowProjectorVisibility(true);
    }

    public void SetShadowProjectorVisibility(bool visible)
    {
        for (int i = 0; i < m_shadowProjectors.Length; i++)
        {
            m_shadowProjectors[i].SetActive(visible);
        }
    }
}

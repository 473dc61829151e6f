/*
 * Shows one mission's description, icon and target count on a UI item, and copies the same values
 * to every element of each array so duplicated widgets stay in sync. Run Initialize before
 * UpdateTexts, because UpdateTexts reads the stored Mission. The overload with a completed flag
 * also picks the achieved or not-achieved content, without playing the particle.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionUIItem : MonoBehaviour
{
    public MissionDefinition Mission { get; private set; }

    public Text[] m_descText;
    public Image[] m_descIcon;
    public Text[] m_descCount;

    public GameObject m_contentAchieved;
    public GameObject m_contentNotAchieved;

    public ParticleSystem m_activationParticle;

    public void Initialize( MissionDefinition mDef )
    {
        for (int i = 0; i < m_descText.Length; i++)
        {
            m_descText[i].text = mDef.Text;
        }

        for (int i = 0; i < m_descIcon.Length; i++)
        {
            m_descIcon[i].gameObject.SetActive( mDef.ShowIcon );
            m_descIcon[i].sprite = mDef.Sprite;
            // The icon is scaled by the same factor on all three axes, so a factor of 1 leaves its
            // size unchanged.
            m_descIcon[i].transform.localScale = new Vector3( mDef.IconScaleFactor, mDef.IconScaleFactor, mDef.IconScaleFactor );
        }

        for (int i = 0; i < m_descCount.Length; i++)
        {
            m_descCount[i].gameObject.SetActive( mDef.ShowCount );
            m_descCount[i].text = mDef.Count.ToString();
        }

        Mission = mDef;
    }

    public void Initialize( MissionDefinition mDef, bool completed )
    {
        Initialize( mDef );

        if (completed)
        {
            ShowCompleteVisuals( false );
        }
        else
        {
            ShowNotCompleteVisuals();
        }
    }

    public void UpdateTexts(int newCount)
    {
        for (int i = 0; i < m_descCount.Length; i++)
        {
            // Shows progress against the target: newCount 3 with a mission Count of 10 gives
            // "3/10". Initialize writes only the target.
            m_descCount[i].text = newCount + "/" + Mission.Count.ToString();
        }   
    }

    public void ShowNotCompleteVisuals()
    {
        m_contentAchieved.SetActive( false );
        m_contentNotAchieved.SetActive( true );
    }

    public void ShowCompleteVisuals(bool animate)
    {
        m_contentAchieved.SetActive( true );
        m_contentNotAchieved.SetActive( false );

        if (m_activationParticle)
        {
            // The particle plays only when one is assigned and animate is true.
            if (animate)
            {
                m_activationParticle.Play();
            }
        }
    }
}

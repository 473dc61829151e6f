using UnityEngine;
using System.Collections;

/// <summary>
/// Controller for animating the cutscene letterbox 
/// </summary>
public class CutsceneUI : MonoBehaviour
{
    public GameObject m_content;
    public Animation m_animator;
    public AnimationClip m_letterboxAppear;
    public AnimationClip m_letterboxDisappear;
    
    public void Appear()
    {
        // A hide still pending from the last Disappear would hide the content after this clip.
        StopAllCoroutines();
        m_content.SetActive(true);
        m_animator.Play(m_letterboxAppear.name);
    }

    /// <summary>
    /// The content stays active until the disappear clip finishes, then is hidden.
    /// </summary>
    public void Disappear()
    {
        m_animator.Play(m_letterboxDisappear.name);
        StartCoroutine(WaitAndHide());
    }

    IEnumerator WaitAndHide()
    {
        while (m_animator.isPlaying)
        {
            yield return null;
        }
        
        m_content.SetActive(false);
    }
}

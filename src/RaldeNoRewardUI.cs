/*
 * Shows a popup offering an amount of currency. Initialize sets the amount, Open shows it, and
 * Collect adds the currency once and then hides the popup.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class RaldeNoRewardUI : SingletonBehaviour<RaldeNoRewardUI>
{
    public Text m_sugarAmountText;
    public GameObject m_content;
    public Animation m_animator;
    public AnimationClip m_appearClip;
    public AnimationClip m_disappearClip;

    private int m_sugarAmount;
    private bool m_isOpen;

    public void Initialize(int amount)
    {
        m_sugarAmount = amount;
        m_sugarAmountText.text = m_sugarAmount.ToString();
    }

    public void Open()
    {
        m_content.SetActive(true);
        // While time is paused, the appear clip is skipped and the scale is set straight to its
        // full size.
        if (Time.timeScale <= 0)
            m_animator.transform.localScale = Vector3.one;
        else
            m_animator.Play(m_appearClip.name);
        m_isOpen = true;
    }

    public void Collect()
    {
        // Currency is added only while the popup is open, and once: a press during the disappear
        // clip finds it closed.
        if (!m_isOpen)
            return;
        m_isOpen = false;

        ResourceManager.AddSC(m_sugarAmount);
        if (SingletonBehaviour<MainMenu>.Instance != null)
            SingletonBehaviour<MainMenu>.Instance.PlaySCParticle();

        // While time is paused, the popup is hidden at once instead of playing the disappear clip.
        if (Time.timeScale <= 0)
        {
            m_content.SetActive(false);
            m_isOpen = false;
        }
        else
            StartCoroutine(CloseRoutine());
    }

    IEnumerator CloseRoutine()
    {
        m_animator.Play(m_disappearClip.name);
        // Waits each frame until the disappear clip has finished, then deactivates the content.
        while (m_animator.isPlaying)
        {
            yield return null;
        }

        m_content.SetActive(false);
        m_isOpen = false;
    }
}

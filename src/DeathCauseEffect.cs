/*
 * Shows a short animated text over the player: a random exclamation chosen by death cause, a
 * "+points" label for a racing object, or a final-lap message. Each entry point writes one string
 * into every m_texts, activates m_content and plays the animator's default clip. Each then starts
 * WaitAndHide, which deactivates the content once the animation stops.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Describes how the player character died, or if the object has been destroyed during the run. 
/// Contains a random subset of texts used for each description  
/// </summary>
public class DeathCauseEffect : MonoBehaviour
{
    public GameObject m_content;
    public Animation m_animator;
    public Text[] m_texts;

    /// <summary>
    /// One pool per death cause. GetRandomStringFromArray picks an entry from the pool for the
    /// given cause.
    /// </summary>
    private string[] m_fallDeathTexts = new string[] { "OH NO!", "UH OH!", "NOOOO!" };
    private string[] m_burnDeathTexts = new string[] { "BURRRN!", "HOT!" };
    private string[] m_cutDeathTexts = new string[] { "SLICED!", "CUT!" };
    private string[] m_drownDeathTexts = new string[] { "GRPLBLPR!", "AIR?!" };
    private string[] m_squishDeathTexts = new string[] { "SPLAT!", "SQUISH!" };
    private string[] m_hitDeathTexts = new string[] { "OUCH!", "WHY?!" };
    private string m_finalLapText = "FINAL LAP!";
    
    public void Animate(PlayerCharacter.DeathCause cause)
    {
        // A cause not matched below leaves the text empty.
        string result = string.Empty;
        if (cause == PlayerCharacter.DeathCause.NotOnGround)
        {
            result = GetRandomStringFromArray(m_fallDeathTexts);
        }
        else if (cause == PlayerCharacter.DeathCause.Burnt)
        {
            result = GetRandomStringFromArray(m_burnDeathTexts);
        }
        else if (cause == PlayerCharacter.DeathCause.Drown)
        {
            result = GetRandomStringFromArray(m_drownDeathTexts);
        }
        else if (cause == PlayerCharacter.DeathCause.Cut)
        {
            result = GetRandomStringFromArray(m_cutDeathTexts);
        }
        else if (cause == PlayerCharacter.DeathCause.Squished)
        {
            result = GetRandomStringFromArray(m_squishDeathTexts);
        } 
        else if (cause == PlayerCharacter.DeathCause.Hit)
        {
            result = GetRandomStringFromArray(m_hitDeathTexts);
        }

        for (int i = 0; i < m_texts.Length; i++)
        {
            m_texts[i].text = result;
        }
        
        m_content.SetActive(true); 
        m_animator.Play();
        
        StartCoroutine(WaitAndHide());
    }

    public void AnimateRacingObject(int points)
    {
        // For example, 50 points gives "+50".
        string result = "+" + points.ToString();
        for (int i = 0; i < m_texts.Length; i++)
        {
            m_texts[i].text = result;
        }
        
        // Turning the content off and then on again runs Unity's disable and enable on it even
        // when it is already visible.
        m_content.SetActive(false);
        m_content.SetActive(true);
        m_animator.Play();

        StartCoroutine(WaitAndHide());
    }

    public void AnimateFinalLap()
    {
        for (int i = 0; i < m_texts.Length; i++)
        {
            m_texts[i].text = m_finalLapText;
        }

        // The same off-then-on reset is used as for racing objects.
        m_content.SetActive(false);
        m_content.SetActive(true);
        m_animator.Play();

        StartCoroutine(WaitAndHide());
    }
    
    private string GetRandomStringFromArray(string[] texts)
    {
        // The integer overload of Random.Range excludes its upper bound, so a two-entry pool
        // yields index 0 or 1.
        int index = Random.Range(0, texts.Length);
        return texts[index];
    }

    IEnumerator WaitAndHide()
    {
        // Polls once per frame and hides the content as soon as the animator stops playing.
        while (m_animator.isPlaying)
        {
            yield return null;
        }
        
        m_content.SetActive(false);
    }
}

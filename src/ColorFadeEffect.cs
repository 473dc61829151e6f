using UnityEngine;
using UnityEngine.UI;
using System.Collections;

[DisallowMultipleComponent]
public class ColorFadeEffect : MonoBehaviour
{
	[Header("Objects to fade:")]
    public SpriteRenderer[] m_sprites;
    public Image[] m_images;
    public Text[] m_texts;

	[Header("Colors:")]
    public Color m_startColor = Color.red;
    public Color m_endColor = Color.yellow;
    private Color m_color;

	[Header("Properties:")]
    public float m_fadeTime = 1.0f;
    public bool m_disableObjectsAfter;

    [Space(20)]
    public bool m_pingPong;
    public bool m_startOnEnable;


    void OnEnable()
    {
        // Resets to the start colour and pushes it immediately so objects never show a stale
        // colour for one frame.
        m_color = m_startColor;
        Update();

        if (m_startOnEnable)
        {
            StartSequence();
        }

        if (m_disableObjectsAfter)
        {
            // Objects hidden at the end of a previous non-ping-pong run are shown again on each
            // enable.
            SetObjectsEnabled(true);   
        }
    }


    void OnDisable()
    {
        // Coroutines stop with the component anyway; this also leaves the colour frozen mid-fade
        // until the next enable.
        StopAllCoroutines();
    }


    /// <summary>
    /// Starts the sequence to fade between colors 
    /// </summary>
    public void StartSequence()
    {
        // Prevents two sequences fighting over the colour when called while one is already
        // running.
        StopAllCoroutines();
        StartCoroutine(ColorChangeSequence());
    }


    /// <summary>
    /// Sets all objects to the same state (enabled or disabled)
    /// </summary>
    /// <param name="enabled">The state of all objects</param>
    private void SetObjectsEnabled(bool enabled)
    {
        // Sprites
        for (int i = 0; i < m_sprites.Length; i++)
        {
            m_sprites[i].enabled = enabled;
        }

        // Images
        for (int i = 0; i < m_images.Length; i++)
        {
            m_images[i].enabled = enabled;
        }

        // Texts
        for (int i = 0; i < m_texts.Length; i++)
        {
            m_texts[i].enabled = enabled;
        }
    }

    /// <summary>
    /// Applies the current colour every frame, even when no fade is running; null entries in the
    /// arrays throw here.
    /// </summary>
    void Update()
    {
        // Sprite
        for (int i = 0; i < m_sprites.Length; i++)
        {
            m_sprites[i].color = m_color;
        }

        //Image
        for (int i = 0; i < m_images.Length; i++)
        {
            m_images[i].color = m_color;
        }

        //Text
        for (int i = 0; i < m_texts.Length; i++)
        {
            m_texts[i].color = m_color;
        }
    }


    /// <summary>
    /// This sequence interpolates between the two colors until the fade time has passed
    /// </summary>
    /// <returns>The color change sequence.</returns>
    IEnumerator ColorChangeSequence()
    {
        float progress = 0;

        // Fade to the end color
        while (progress < 1)
        {
            m_color = Color.Lerp(m_startColor, m_endColor, progress);
            // A fade time of zero divides to infinity, so the loop ends after one frame at the
            // start colour.
            progress += Time.deltaTime / m_fadeTime;

            // The last frame never reaches progress 1, so the final colour is the last lerp value,
            // not exactly the end colour.
            yield return null;
        }

        if (m_pingPong)
        {
            progress = 0;

            // Fade back to the start color
            while (progress < 1)
            {
                m_color = Color.Lerp(m_endColor, m_startColor, progress);
                progress += Time.deltaTime / m_fadeTime;

                yield return null;
            }

            // Restarting restarts from the start colour, making an endless start-end-start loop.
            StartSequence();
        }
        else
        {
            if (m_disableObjectsAfter)
            {
                //End of sequence, check if objects should be disables
                SetObjectsEnabled(false);
            }
        }
    }
}

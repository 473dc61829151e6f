/*
 * Shows a loading overlay that survives scene changes. StartLoad runs a coroutine that sets a
 * random background color and tip, plays an optional appear clip, waits m_delayBeforeLoad seconds,
 * loads the scene, plays an optional disappear clip, then destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class LoadingScreen : MonoBehaviour
{

    public Image m_bg;
    public Color[] m_bgColors;
    public Animation m_animator;
    public AnimationClip m_appearAnimation;
    public AnimationClip m_disappearAnimation;
    public Text m_tipText;
    public float m_delayBeforeLoad;
    void Start()
    {
        Debug.Log("wq debug LoadingScreen::Start method executed...");
        DontDestroyOnLoad(this);
    }

    public void StartLoad(string scene)
    {
        Debug.Log("wq debug LoadingScreen::StartLoad method executed, scene=" + scene);
        StartCoroutine(LoadSequence(scene));
    }

    IEnumerator LoadSequence(string scene)
    {
        Debug.Log("wq debug LoadingScreen::LoadSequence method executed, scene=" + scene);
        //Tips
        int actualIndex = Random.Range(0, m_bgColors.Length);
        // Integer Random.Range excludes its upper bound, so the index stays in range; an empty
        // m_bgColors makes this line throw.
        m_bg.color = m_bgColors[actualIndex];
        m_tipText.text = "TIP: " + Tips.GetRandomTip();

        //Appear
        if (m_appearAnimation)
        {
            m_animator.Play(m_appearAnimation.name, PlayMode.StopAll);
            // Checks once per frame, so the delay and load start only after the clip ends.
            while (m_animator.isPlaying)
                yield return null;
        }

        yield return new WaitForSeconds(m_delayBeforeLoad);

        SceneController.LoadSceneWithoutLoadingScreen(scene);
        //Disappear
        if (m_disappearAnimation)
        {
            m_animator.Play(m_disappearAnimation.name, PlayMode.StopAll);
            while (m_animator.isPlaying)
                yield return null;
        }

        // Without this the overlay, kept by DontDestroyOnLoad, would outlive every later load.
        Destroy(gameObject);
    }
}

/*
 * Shows one level on an episode page and reacts to taps and unlock animations. Initialize takes a
 * level definition, shows its index, chooses locked or unlocked content from save data, sets the
 * button's interactable state, and lights one star per completed mission. Open goes to the prewarm
 * screen through the parent EpisodePage, but only for an unlocked level. StartUnlockSequence plays
 * a timed locked-to-unlocked animation with sound and particles while main-menu input is off.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour
{
    public Text m_lvlNumberTexts;
    public LevelButtonStar[] m_levelButtonStars;
    public GameObject m_contentLocked;
    public GameObject m_contentUnlocked;
    public GameObject m_unlockEffectPrefab;

    private Button m_btn;

    public LevelDefinition LevelDefinition { get; private set; }
    public EpisodePage EpisodePage { get; private set; }

    /// <summary>
    /// Caches the parent EpisodePage that Open uses. InitializeLocks fetches the Button again
    /// itself rather than relying on this cache.
    /// </summary>
    private void Start()
    {
        Debug.Log("wq debug LevelButton::Start method executed...");

        EpisodePage = GetComponentInParent<EpisodePage>();
        m_btn = GetComponent<Button>();
    }

    /// <summary>
    /// The definition is stored before the lock and star steps because both, and Open, read it.
    /// </summary>
    public void Initialize(LevelDefinition def)
    {
        Debug.Log("wq debug LevelButton::Initialize method, def=" + def);
        LevelDefinition = def;

        if (m_lvlNumberTexts != null)
        {
            m_lvlNumberTexts.text = LevelDefinition.Index.ToString();
        }

        InitializeLocks();
        InitializeStars();
    }

    /// <summary>
    /// Both contents are hidden first, then exactly one is shown. The locked content is optional
    /// and null-checked, while the unlocked content must be assigned.
    /// </summary>
    private void InitializeLocks()
    {
        Debug.Log("wq debug LevelButton::InitializeLocks method executed...");

        if (m_contentLocked != null) m_contentLocked.SetActive(false);
        m_contentUnlocked.SetActive(false);

        SaveData.LevelSaveData lvlSaveData = SaveData.GetLevelSaveData(LevelDefinition);
        if (lvlSaveData.Locked)
        {
            if (m_contentLocked != null) m_contentLocked.SetActive(true);
        }
        else
        {
            m_contentUnlocked.SetActive(true);
        }

        m_btn = GetComponent<Button>();
        m_btn.interactable = !lvlSaveData.Locked;
    }

    /// <summary>
    /// Stars are lit from index 0, one per completed mission: three missions with two completed
    /// light stars 0 and 1. The star array therefore needs at least as many entries as the level
    /// has missions. Stars are never switched off here, and a null mission array leaves them
    /// untouched.
    /// </summary>
    private void InitializeStars()
    {
        Debug.Log("wq debug LevelButton::InitializeStars method executed...");

        if (LevelDefinition.Missions == null)
        {
            return;
        }

        int completedMissions = 0;

        for (int i = 0; i < LevelDefinition.Missions.Length; i++)
        {
            MissionDefinition missionDef = LevelDefinition.Missions[i];
            if (SaveData.IsMissionCompleted(LevelDefinition, missionDef))
            {
                completedMissions++;
            }
        }

        for (int i = 0; i < completedMissions; i++)
        {
            m_levelButtonStars[i].SetActive(true);
        }
    }

    /// <summary>
    /// Lock state is read again from save data at tap time, so a locked level never reaches prewarm
    /// even if the button was left interactable.
    /// </summary>
    public void Open()
    {
        Debug.Log("wq debug LevelButton::Open method executed...");

        if (SaveData.GetLevelSaveData(LevelDefinition).Locked)
        {
            return;
        }

        EpisodePage.GoToPrewarm(LevelDefinition);
    }

    public void StartUnlockSequence()
    {
        Debug.Log("wq debug LevelButton::StartUnlockSequence method executed...");

        StartCoroutine(UnlockSequence());
    }

    /// <summary>
    /// Forces the locked look whatever the save data says, waits one second, then plays the unlock
    /// sound from the scene's LevelSelection. Main-menu input stays off for the whole sequence.
    /// </summary>
    private IEnumerator UnlockSequence()
    {
        Debug.Log("wq debug LevelButton::UnlockSequence method executed...");

        SingletonBehaviour<MainMenu>.Instance.SetInput(false);

        if (m_contentLocked != null) m_contentLocked.SetActive(true);
        m_contentUnlocked.SetActive(false);

        yield return new WaitForSeconds(1f);

        var levelSelect = FindObjectOfType<LevelSelection>();
        SingletonBehaviour<AudioManager>.Instance.PlaySFX(levelSelect.m_levelUnlockAudio, false);

        if (m_unlockEffectPrefab != null)
        {
            GameObject unlockEffectInstance = Instantiate<GameObject>(m_unlockEffectPrefab, transform.position, Quaternion.identity);
            // SetParent keeps the world scale by default, so the local scale is reset to one
            // afterwards.
            unlockEffectInstance.transform.SetParent(transform);
            unlockEffectInstance.transform.localScale = Vector3.one;

            ParticleSystem[] particles = unlockEffectInstance.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem p in particles)
            {
                p.Play();
            }
        }

        if (m_contentLocked != null) m_contentLocked.SetActive(false);
        m_contentUnlocked.SetActive(true);

        SingletonBehaviour<MainMenu>.Instance.SetInput(true);
    }
}

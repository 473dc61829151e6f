/*
 * Popup that lists the current level's missions and animates progress on them during play. On
 * start it binds each MissionUIItem child to the level mission at the same index and marks those
 * already saved as completed. Racing levels and a missing level leave the items unbound. While the
 * page is enabled, each MissionManager update shows only the matching item, opens the popup and
 * runs a timed sequence. That sequence ticks the count, plays a progress or star sound and,
 * optionally, closes the popup. A newer update first finishes the running sequence instantly
 * through Skip, then replaces it. ShowPaused and HidePaused bypass the animator to pin the panel
 * in place or return it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class IngameMissionsPage : Popup
{
    public Text m_topic;
    public GameObject m_missionItemParent;

    private MissionUIItem[] m_missionItems;
    private Coroutine m_missionSequence;

    public AudioClipData m_audioOnAppear;
    public AudioClipData m_audioOnDisappear;
    public AudioClipData m_audioOnMissionProgress;
    public AudioClipData m_audioOnMissionStar;

    private Vector2 m_rectStartPos;
    private RectTransform m_rect;

    private bool m_isOpen;

    private System.Action Skip;

    public override void Start()
    {
        base.Start();

        m_missionItems = m_missionItemParent.GetComponentsInChildren<MissionUIItem>();

        m_rect = m_animator.GetComponent<RectTransform>();

        // HidePaused restores this initial anchored position after ShowPaused has moved the panel
        // to zero.
        m_rectStartPos = m_rect.anchoredPosition;

        InitializeMissions();
    }

    public void ShowPaused()
    {
        m_content.SetActive(true);

        // The animator is disabled so it does not drive the rect while its position is set by
        // hand.
        m_animator.enabled = false;
        m_isOpen = true;

        m_rect.anchoredPosition = Vector2.zero;

        ShowAllMissionItems();        
    }

    public void HidePaused()
    {
        m_rect.anchoredPosition = m_rectStartPos;

        m_animator.enabled = true;
        m_content.SetActive(false);
        m_isOpen = false;
    }

    public override void Open()
    {
        // This guard keeps repeated opens, one per mission update, from replaying the appear sound
        // and the base open.
        if (m_isOpen)
        {
            return;
        }

        m_isOpen = true;

        SingletonBehaviour<AudioManager>.Instance.PlaySFX(m_audioOnAppear, false);

        base.Open();
    }

    public override void Close()
    {
        // Don't allow to close on level end
        if (SingletonBehaviour<GameManager>.Instance.GameState == GameState.LevelEnd)
        {
            return;
        }

        SingletonBehaviour<AudioManager>.Instance.PlaySFX(m_audioOnDisappear, false);

        m_isOpen = false;
        base.Close();
    }

    public void SetTopic(string topic, Color color)
    {
        m_topic.text = topic;
        m_topic.color = color;
    }

    private void InitializeMissions()
    {
        if (GameManager.CurrentLevel == null)
        {
            Debug.Log("GameManager.CurrentLevel is null.");
            return;
        }

        if (GameManager.GameMode == GameMode.Racing)
        {
            return;
        }

        LevelDefinition levelDef = GameManager.CurrentLevel;

        // Items and level missions are matched by index, so the level needs at least as many
        // missions as there are items.
        for (int i = 0; i < m_missionItems.Length; i++)
        {
            // If the player already has the star earned, then it's completed.
            bool completed = SaveData.IsMissionCompleted(levelDef, levelDef.Missions[i]);
            m_missionItems[i].Initialize(levelDef.Missions[i], completed);
        }
    }

    private void OnEnable()
    {
        MissionManager.OnMissionUpdated += OnMissionUpdated;
    }

    private void OnDisable()
    {
        MissionManager.OnMissionUpdated -= OnMissionUpdated;
    }

    public void ShowAllMissionItems()
    {
        for (int i = 0; i < m_missionItems.Length; i++)
        {
            m_missionItems[i].gameObject.SetActive(true);
        }

        Open();
    }

    private void OnMissionUpdated(MissionManager.MissionPair mDef, bool closeAfter = true)
    {
        MissionUIItem uiItem = null;

        for (int i = 0; i < m_missionItems.Length; i++)
        {
            // Matched by reference against the mission the item was bound to in
            // InitializeMissions.
            if (m_missionItems[i].Mission == mDef.InitialMission)
            {
                uiItem = m_missionItems[i];
                m_missionItems[i].gameObject.SetActive(true);
            }
            else
            {
                m_missionItems[i].gameObject.SetActive(false);
            }
        }

        // Before a running sequence is replaced, Skip jumps its item straight to the final count
        // and visuals, so an interrupted update never stays on the old count.
        if (m_missionSequence != null)
        {
            if (Skip != null)
            {
                Skip();
            }

            StopCoroutine(m_missionSequence);
        }

        m_missionSequence = StartCoroutine(MissionUpdateSequence(uiItem, mDef, closeAfter));
    }

    private IEnumerator MissionUpdateSequence(MissionUIItem uiItem, MissionManager.MissionPair mDef, bool closeAfter = true)
    {
        Open();

        // CurrentMission.Count is taken as already incremented, so the display starts one below
        // it. For example, a count of 3 shows 2 first, then 3 after 0.7 s.
        int oldCount = mDef.CurrentMission.Count - 1;
        int newCount = mDef.CurrentMission.Count;

        uiItem.UpdateTexts(oldCount);

        Skip = delegate
        {
            if (mDef.Completed)
            {
                uiItem.ShowCompleteVisuals(true);
                uiItem.UpdateTexts(newCount);
                mDef.Completed = true;
            }
            else
            {
                uiItem.UpdateTexts(newCount);
            }
        };

        yield return new WaitForSeconds(0.7f);

        if (mDef.Completed)
        {
            SingletonBehaviour<AudioManager>.Instance.PlaySFX(m_audioOnMissionStar, false);

            uiItem.ShowCompleteVisuals(true);
            uiItem.UpdateTexts(newCount);

            mDef.Completed = true;
            // Completion holds for 1.2 s instead of 0.7 s, giving the star visuals more time
            // before the optional close.
            yield return new WaitForSeconds(1.2f);
        }
        else
        {
            SingletonBehaviour<AudioManager>.Instance.PlaySFX(m_audioOnMissionProgress, false);

            uiItem.UpdateTexts(newCount);

            yield return new WaitForSeconds(0.7f);
        }

        if (closeAfter)
        {
            // Close returns early at level end, so in that state the popup stays open.
            Close();
        }

        // Cleared when the sequence ends normally, so a later update doesn't rerun this finished
        // sequence's skip.
        Skip = null;
    }
}

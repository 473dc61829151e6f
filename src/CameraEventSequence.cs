/*
 * Plays a list of camera events as a cutscene: Activate starts a coroutine that tells the camera
 * manager a cutscene began, activates each event in turn, and waits for that event's duration
 * before the next. After the last event it hands the end setup to the camera manager, marks the
 * sequence complete and saves a revive point.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CameraEventSequence : MonoBehaviour
{
    public CameraEvent[] m_sequence;
    public CameraSetup m_endCameraSetup;
    public bool m_skippable = true;
    public bool m_letterbox = true;

    public bool HasCompleted { get; private set; }

    /// <summary>
    /// Starts running the events of the sequence one after another.
    /// </summary>
    public void Activate()
    {
        StartCoroutine(EventSequence());
    }

    IEnumerator EventSequence()
    {
        SingletonBehaviour<CameraManager>.Instance.StartCutscene(m_skippable, m_letterbox);

        for (int i = 0; i < m_sequence.Length; i++)
        {
            m_sequence[i].Activate();
            yield return new WaitForSeconds(m_sequence[i].m_duration);
        }

        if (m_endCameraSetup)
        {
            SingletonBehaviour<CameraManager>.Instance.EndCutscene(m_endCameraSetup);
        }

        // HasCompleted is set only after EndCutscene, so CameraManager stays in intro mode until
        // the end setup has been applied.
        HasCompleted = true;

        SingletonBehaviour<PlayerCharacter>.Instance.SaveRevivePoint(true);
    }

    public PositionRotationPair GetCameraWorldDataByIndex(int i)
    {
        if (i >= m_sequence.Length)
        {
            Debug.LogError("Trying to fetch non-existing camera data in " + gameObject.name);
        }

        return m_sequence[i].GetCameraWorldData();
    }
}

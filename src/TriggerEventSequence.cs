/*
 * Plays a list of TriggerEvents in order once an accepted object enters its collider. The first
 * activation also fires an optional initial TriggerEvent and camera sequence. A coroutine then
 * triggers each item, holds it for ActiveTime and reverts it when that item's m_revertAfter is
 * set, restarting when m_loop is on. m_activated blocks further collider entries until a revive
 * clears it and stops the running routine, and StopSequence halts the routine and turns off
 * looping.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(Collider))]
public class TriggerEventSequence : MonoBehaviour
{
	[System.Serializable]
	public class SequenceItem
	{
		public TriggerEvent TriggerEvent;
		public float ActiveTime;
	}

	[Header("Initialization:")]
    public bool m_rewindOnRevive = true;

	public int[] m_triggerableObjectIdentifiers;
	[Header("Triggerers:")]
	public bool m_triggerableByPlayer = true;

	[Header("Camera Sequence (optional):")]
	public CameraEventSequence m_cameraSequence;
	[Header("Optional:")]
	public TriggerEvent m_initialTrigger;

	[Header("Sequence:")]
	public float m_delayBeforeSequenceStart;
	[SerializeField]
	public SequenceItem[] m_sequence;
	public bool m_loop;
	/// <summary>
	/// Gates collider entries and the one-time initial trigger and camera sequence; OnRevive clears
	/// it.
	/// </summary>
	private bool m_activated;
	
	/// <summary>
	/// Holds the newest EventSequence coroutine, including each loop restart, so StopSequence and
	/// OnRevive stop the current pass.
	/// </summary>
	private Coroutine m_sequenceRoutine;

	[Header("Debug:")]
	public KeyCode m_triggerOnKeyCode;

	void OnTriggerEnter(Collider col)
	{
		if (m_activated)
        {
			return;
        }

        if (ShouldTrigger(col.gameObject))
        {
            Trigger();
        }
	}

	bool ShouldTrigger(GameObject obj)
    {
        if (m_triggerableByPlayer && obj.tag == GameConstants.Tag.Player)
        {
            return true;
        }
        else
        if (m_triggerableObjectIdentifiers != null)
        {
            var triggerableObject = obj.GetComponent<TriggerableObject>();
            if (triggerableObject == null)
            {
                return false;
            }
            for (int i = 0; i < m_triggerableObjectIdentifiers.Length; ++i)
            {
                if (triggerableObject.m_identifierIndex == m_triggerableObjectIdentifiers[i])
                {
                    return true;
                }
            }
        }
        return false;
    }

	void OnEnable()
	{
        if (m_rewindOnRevive)
        {
			GameManager.OnRevive += OnRevive;
		}
	}

	void OnDisable()
	{
        if (m_rewindOnRevive)
        {
			GameManager.OnRevive -= OnRevive;
		}
	}

	void OnRevive()
	{
		m_activated = false;

        if (m_sequenceRoutine != null)
        {
			StopCoroutine(m_sequenceRoutine);
        }
	}

	public void Trigger()
    {
		if (!m_activated)
        {
			if (m_initialTrigger)
            {
				m_initialTrigger.Trigger();
            }
		
			if (m_cameraSequence)
            {
				m_cameraSequence.Activate();
            }
		}
		
		m_activated = true;
		
        m_sequenceRoutine = StartCoroutine(EventSequence(m_delayBeforeSequenceStart));
    }

	/// <summary>
	/// Example: a delay of 1 with items of ActiveTime 2 and 3 triggers item 0 at 1 s and item 1 at
	/// 3 s, ending at 6 s. On a loop, an item's TriggerEvent fires again only if its own
	/// m_allowMultipleRuns is set, but Revert still runs.
	/// </summary>
	IEnumerator EventSequence(float delay)
    {
        yield return new WaitForSeconds(delay);

		for (int i = 0; i < m_sequence.Length; ++i)
        {
			m_sequence[i].TriggerEvent.Trigger();
            yield return new WaitForSeconds(m_sequence[i].ActiveTime);

			if (m_sequence[i].TriggerEvent.m_revertAfter)
            {
				m_sequence[i].TriggerEvent.Revert();
            }
		}

		// The start delay is applied on each trigger, a revive's rewound one too; loops begin at
		// once.
		if (m_loop)
        {
            m_sequenceRoutine = StartCoroutine(EventSequence(0f));
        }
    }

    public void StopSequence()
    {
		if (m_sequenceRoutine != null)
        {
			StopCoroutine(m_sequenceRoutine);
        }

        m_loop = false;
    }
}

/*
 * Runs a scripted level event when an accepted object enters its trigger during GameState.Ingame.
 * Trigger fires the camera sequence and the player stop at once, then starts separate coroutines
 * that each wait their own delay before hiding and showing objects, moving objects, switching
 * particles and animations, and invoking custom events. Specific clips and activation audio start
 * immediately. m_activated makes the event one-shot unless m_allowMultipleRuns is set. With
 * m_rewindOnRevive, a GameManager revive restores objects, particles and animations, while Revert
 * undoes only the object and particle changes. The static Skipped flag suppresses audio for every
 * instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class TriggerEvent : MonoBehaviour
{
	/// <summary>
	/// Pairs an Animation with one clip, so Play starts that clip by name and Rewind poses the
	/// object at the clip's first frame.
	/// </summary>
	[System.Serializable]
	public class AnimationData
	{
		public Animation Animation;
		public AnimationClip Clip;

		public void Play()
		{
			Animation.Play(Clip.name);
		}

		public void Rewind()
		{
			Clip.SampleAnimation(Animation.gameObject, 0);
		}
	}

	[Header("Initialization:")]
	public bool m_rewindOnRevive = true;
    public bool m_stopPlayerOnTrigger = true;
	public bool m_allowMultipleRuns = false;
	public bool m_revertAfter = false;
	/// <summary>
	/// Set by Trigger; when m_allowMultipleRuns is false, later Trigger calls see it and return at
	/// once.
	/// </summary>
	private bool m_activated = false;


	/// <summary>
	/// Identifiers of TriggerableObjects, besides the player, that may fire the event; null
	/// disables that path.
	/// </summary>
	public int[] m_triggerableObjectIdentifiers;
	[Header("Triggerers:")]
	public bool m_triggerableByPlayer = true;

	[Header("Camera Sequence (optional):")]
	public CameraEventSequence m_cameraSequence;

	[Header("Hide and Show objects:")]
	public GameObject[] m_hideObjects;
	public GameObject[] m_showObjects;
	public float m_delayBeforeHideShowObjects;

	//move
	[Header("Move objects:")]
	public GameObject[] m_moveObjects;
	public Vector3 m_moveDirection;
	public float m_moveSpeed;
	public float m_moveTime;
	public float m_delayBeforeMove;

	[Header("Play and Stop particles:")]
	public ParticleSystem[] m_playParticles;
	public ParticleSystem[] m_stopParticles;
	public float m_delayBeforePlayStopParticles;

	[Header("Play and Stop animations:")]
	public Animation[] m_playAnimations;
	public Animation[] m_stopAnimations;
	public float m_delayBeforePlayStopAnimations;

	[Header("Play Specific Animation Clips:")]
	public AnimationData[] m_specificClips;

	[Header("Play Audio:")]
	public AudioClipData m_eventAudio;
	public AudioClipDataList m_activationAudio;
	public float m_delayBeforeEventAudio;

	[Header("Start Custom Events:")]
	public EventTrigger.TriggerEvent[] m_customEvents;
	public float m_delayBeforeCustomEvents;

	[Header("Change BG Track:")]
	public AudioClipData m_bgTrack;

	[Header("Debug:")]
	public KeyCode m_triggerOnKeyCode;

    bool m_triggerCompleted = false;
	/// <summary>
	/// Shared by all instances; when true, Trigger plays neither the activation audio nor the event
	/// audio clip.
	/// </summary>
	public static bool Skipped = false; 

	void OnTriggerEnter(Collider col)
	{
        if (ShouldTrigger(col.gameObject))
        {
            Trigger();
        }
	}

    /// <summary>
    /// Nothing triggers outside GameState.Ingame. A player-tagged object is accepted when
    /// m_triggerableByPlayer is set; otherwise the object needs a TriggerableObject whose index
    /// appears in m_triggerableObjectIdentifiers, e.g. index 2 against {1, 2} passes.
    /// </summary>
    bool ShouldTrigger(GameObject obj)
    {
        if (GameManager.Instance.GameState != GameState.Ingame)
        {
            return false;
        }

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

	/// <summary>
	/// The revive subscription exists only while the component is enabled and m_rewindOnRevive is
	/// set.
	/// </summary>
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

	/// <summary>
	/// Undoes each Trigger effect in reverse: hidden objects come back, shown ones go, and particle
	/// play and stop states swap. Played animations are posed at time 0 of their default clip,
	/// stopped animations play again and specific clips rewind. Moved objects keep their position.
	/// </summary>
	void OnRevive()
	{
		if (!m_rewindOnRevive)
        {
			return;
		}
        for (int i = 0; i < m_hideObjects.Length; i++)
		{
			m_hideObjects[i].SetActive(true);
		}

        for (int i = 0; i < m_showObjects.Length; i++)
		{
			m_showObjects[i].SetActive(false);
		}

		for (int i = 0; i < m_playParticles.Length; i++)
		{
			m_playParticles[i].Stop();
		}

		for (int i = 0; i < m_stopParticles.Length; i++)
		{
			m_stopParticles[i].Play();
		}

		for (int i = 0; i < m_playAnimations.Length; ++i)
		{
			m_playAnimations[i].clip.SampleAnimation(m_playAnimations[i].gameObject, 0);
		}

		for (int i = 0; i < m_stopAnimations.Length; ++i)
		{
            m_stopAnimations[i].Play();
        }

		if (m_specificClips != null)
        {
			for (int i = 0; i < m_specificClips.Length; ++i)
	        {
                m_specificClips[i].Rewind();
	        }
		}
	}

	/// <summary>
	/// Restores only the hide/show and particle changes, leaving animations, clips and moved
	/// objects as they are. TriggerEventSequence calls it after an item's active time when
	/// m_revertAfter is set.
	/// </summary>
	public void Revert()
    {
        for (int i = 0; i < m_hideObjects.Length; i++)
        {
            m_hideObjects[i].SetActive(true);
        }

        for (int i = 0; i < m_showObjects.Length; i++)
        {
            m_showObjects[i].SetActive(false);
        }

        for (int i = 0; i < m_playParticles.Length; i++)
        {
            m_playParticles[i].Stop();
        }

        for (int i = 0; i < m_stopParticles.Length; i++)
        {
            m_stopParticles[i].Play();
        }
    }

	public void Trigger()
    {
		if (!m_allowMultipleRuns
		    && m_activated)
		{
		    return;
		}

		// The camera and the player stop act at once, before any delayed coroutine runs.
		if (m_cameraSequence != null)
        {
			m_cameraSequence.Activate();
        }

		if (m_stopPlayerOnTrigger)
        {
			PlayerCharacter.Instance.StopForceMove();
        }

		// Set before the coroutines start, so a Trigger arriving during their delays is already
		// rejected unless multiple runs are allowed.
		m_activated = true;

		// Each coroutine waits on its own delay, so the effects run independently, and their order
		// follows the delay values rather than the order of these calls.
		StartCoroutine(CustomEvents());
		StartCoroutine(HideShowObjects());
		StartCoroutine(MoveObjects());
		StartCoroutine(PlayStopParticles());
		StartCoroutine(PlayStopAnimations());

		if (m_specificClips != null)
        {
			for (int i = 0; i < m_specificClips.Length; ++i)
	        {
                m_specificClips[i].Play();
	        }
		}

		if (!Skipped) 
		{
			AudioManager.Instance.PlaySFX(m_activationAudio, transform.position, false);
		}

		// With valid event audio and no skip, the event clip interrupts the music after
		// m_delayBeforeEventAudio and m_bgTrack is passed along. Otherwise a set m_bgTrack clip
		// starts at once, e.g. when Skipped is true.
		if (m_eventAudio.IsValid && !Skipped) 
		{
			StartCoroutine(PlayEventAudioClip(m_bgTrack));
		}
        else
        if (m_bgTrack.Clip != null)
		{
			AudioManager.Instance.PlayMusic(m_bgTrack);
		}

		PlayerCharacter.Instance.IsInHazardZone = false;
    }

	void StartCustomEvents()
    {
        if (m_customEvents == null)
        {
		    return;
        }

        // One PointerEventData is shared by all custom events in this call.
        var data= new PointerEventData(EventSystem.current);
        for (int i = 0; i < m_customEvents.Length; ++i)
        {
            m_customEvents[i].Invoke(data);
        }
    }

	IEnumerator CustomEvents()
    {
        yield return new WaitForSeconds(m_delayBeforeCustomEvents);
        
		StartCustomEvents();
    }

	IEnumerator HideShowObjects()
	{
		yield return new WaitForSeconds(m_delayBeforeHideShowObjects);
		
		for (int i = 0; i < m_hideObjects.Length; ++i)
		{
			m_hideObjects[i].SetActive(false);
		}

		for (int i = 0; i < m_showObjects.Length; ++i)
		{
			m_showObjects[i].SetActive(true);
		}
	}

	/// <summary>
	/// Moves every object by m_moveDirection * m_moveSpeed per second until progress passes 1,
	/// which takes about m_moveTime seconds; direction (0,1,0), speed 2 and time 3 lift each object
	/// about 6 units. A m_moveTime of 0 ends the loop after one frame, so the objects step once.
	/// </summary>
	IEnumerator MoveObjects()
	{
		if (m_moveObjects == null)
		{
			yield break;
		}

		yield return new WaitForSeconds(m_delayBeforeMove);

		float progress = 0;
		while (progress <= 1)
		{
			for (int i = 0; i < m_moveObjects.Length; ++i)
			{
				m_moveObjects[i].transform.position += m_moveDirection * m_moveSpeed * Time.deltaTime;
			}

			progress += (Time.deltaTime) / m_moveTime;
            
            yield return null;
		}
	}

	IEnumerator PlayStopParticles()
	{
		yield return new WaitForSeconds(m_delayBeforePlayStopParticles);
		for (int i = 0; i < m_playParticles.Length; ++i)
		{
			m_playParticles[i].Play();
		}

		for (int i = 0; i < m_stopParticles.Length; ++i)
		{
			m_stopParticles[i].Stop();
		}
	}

	IEnumerator PlayStopAnimations()
	{
		yield return new WaitForSeconds(m_delayBeforePlayStopAnimations);
		for (int i = 0; i < m_playAnimations.Length; ++i)
		{
			m_playAnimations[i].Play();
		}

		for (int i = 0; i < m_stopAnimations.Length; ++i)
		{
			m_stopAnimations[i].Stop();
		}
	}

	/// <summary>
	/// The data argument is forwarded to AudioManager along with the event clip; Trigger passes
	/// m_bgTrack.
	/// </summary>
	IEnumerator PlayEventAudioClip(AudioClipData data = null)
	{
		yield return new WaitForSeconds(m_delayBeforeEventAudio);
		AudioManager.Instance.InterruptMusicWithClip(m_eventAudio, data);
	}
}

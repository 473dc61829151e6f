/*
 * Shows and hides a content child, with optional appear and disappear clips, and tells the scene's
 * PopupManager while a transition is running. Start hides the content and marks the popup ready.
 * Open activates the content, plays the appear clip and starts a coroutine that clears the
 * manager's acting flag once the Animation stops playing. Close works the same way but deactivates
 * the content only after its clip ends. Each new transition stops the previous coroutine, so only
 * one sequence is live at a time.
 */
using UnityEngine;
using System.Collections;

public class Popup : MonoBehaviour
{
	[Header("Parent GameObject for all of the popup's content")]
	public GameObject m_content;

	[Header("Animations (optional)")]
	public Animation m_animator;
	public AnimationClip m_appearAnimation;
	public AnimationClip m_disappearAnimation;

	public virtual bool ReadyToOpen { get; private set; }

	PopupManager m_popupManager;
	Coroutine m_onGoingRoutine = null;

	public virtual void Start()
	{
		// find popup manager script
		m_popupManager = FindObjectOfType<PopupManager>();
		if (m_popupManager == null)
			Debug.LogError("Couldn't find Popup Manager!");

		// choose appear and disappear animations
		if (m_animator != null)
			SetClips(
				m_animator,
				m_appearAnimation,
				m_disappearAnimation);

		// if the content is the popup itself, show error, because content is disabled in Start
		if (m_content == gameObject)
			Debug.LogError("Popup Content node cannot be the same than the Popup itself. Define a child under this one.");

		// Readiness is only set here, so Open does nothing until Start has run.
		SetReadiness(true);

		// close content if it's open
		m_content.SetActive(false);
	}

	public void SetReadiness(bool ready)
	{
		ReadyToOpen = ready;
	}

	public void SetClips(Animation animator, AnimationClip appear, AnimationClip disappear)
	{
		m_animator = animator;

		if (appear != null)
		{
			m_animator.AddClip(appear, appear.name);
			m_appearAnimation = appear;
		}

		if (disappear != null)
		{
			m_animator.AddClip(disappear, disappear.name);
			m_disappearAnimation = disappear;
		}
	}

	public virtual void Open()
	{
		if (!ReadyToOpen)
			return;

		// start opening coroutine
		m_content.SetActive(true);
		m_popupManager.SetPopupActing(true);
		PlayAnimation(m_appearAnimation);
		// Stopping the earlier routine keeps a pending close from deactivating content that is now
		// being opened.
		StopOnGoingRoutine();
		m_onGoingRoutine = StartCoroutine(OpenSequence());
	}

	IEnumerator OpenSequence()
	{
		// Without an appear clip, the coroutine finishes inside StartCoroutine and clears the flag
		// at once.
		if (m_appearAnimation != null)
			while(m_animator.isPlaying)
				yield return null;

		m_popupManager.SetPopupActing(false);
	}

	public virtual void Close()
	{
		// start closing coroutine
		m_popupManager.SetPopupActing(true);
		PlayAnimation(m_disappearAnimation);
		StopOnGoingRoutine();
		m_onGoingRoutine = StartCoroutine(CloseSequence());
	}

	IEnumerator CloseSequence()
	{
		if (m_disappearAnimation != null)
			while(m_animator.isPlaying)
				yield return null;

		m_popupManager.SetPopupActing(false);
		m_content.SetActive(false);
	}

	void PlayAnimation(AnimationClip clip)
	{
		if (m_animator != null && clip != null)
			m_animator.Play(clip.name);
	}

	void StopOnGoingRoutine()
	{
		if (m_onGoingRoutine != null)
			StopCoroutine(m_onGoingRoutine);
	}
}

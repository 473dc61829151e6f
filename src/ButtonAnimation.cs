/*
 * Plays one clip on the assigned Animation when the button is pressed and another when it is
 * released, looking both clips up by their names.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ButtonAnimation : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	public Animation m_animator;
	public AnimationClip m_downClip;
	public AnimationClip m_upClip;

	void Start ()
	{
		SetClips( m_animator, m_downClip, m_upClip );
	}

	public void SetClips( Animation animator, AnimationClip down, AnimationClip up )
	{
		m_animator = animator;
		// Each clip is registered under its own name, which is the name OnPointerDown and
		// OnPointerUp later pass to Play.
		m_animator.AddClip( down, down.name );
		m_animator.AddClip( up, up.name );

		m_downClip = down;
		m_upClip = up;
	}

	public void OnPointerDown(PointerEventData data )
	{
		m_animator.Play( m_downClip.name );
	}

	public void OnPointerUp(PointerEventData data)
	{
		m_animator.Play( m_upClip.name );
	}
}

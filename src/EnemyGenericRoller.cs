/*
 * Plays a roller enemy's legacy animation after a start delay and ties sounds and a particle to
 * events from a GenericAnimationProxy in its children. Action 02 plays the pre-attack sound, and
 * action 03 plays the attack sound and the particle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyGenericRoller : MonoBehaviour
{
    private GenericAnimationProxy m_animProxy;
    public AudioClipData m_preAttackClip;
    public AudioClipData m_attackClip;
    public ParticleSystem m_attackParticle;
    public float attackDelay;
    public Animation rollerAnimation;
    private void Start()
    {
        // Start runs once, so re-enabling the object does not replay the delay.
        StartCoroutine(WaitBeforeAnimation());
    }

    IEnumerator WaitBeforeAnimation()
    {
        yield return new WaitForSeconds(attackDelay);
        rollerAnimation.Play();

    }
    private void OnEnable()
    {
        // The proxy is looked up on every enable. OnDisable unsubscribes from this same proxy, so
        // the child must exist while the object is enabled.
        m_animProxy = GetComponentInChildren<GenericAnimationProxy>();
        m_animProxy.OnAction02 += PreAttackSound;
        m_animProxy.OnAction03 += AttackSound;
    }

    private void OnDisable()
    {
        m_animProxy.OnAction02 -= PreAttackSound;
        m_animProxy.OnAction03 -= AttackSound;
    }

    void PreAttackSound()
    {
        if (m_preAttackClip != null)
            SingletonBehaviour<AudioManager>.Instance.PlaySFX(m_preAttackClip, transform.position);
    }

    void AttackSound()
    {
        if (m_attackClip != null)
        {
            SingletonBehaviour<AudioManager>.Instance.PlaySFX(m_attackClip, transform.position);
        }

        if (m_attackParticle != null)
        {
            m_attackParticle.Play();
        }
    }
}

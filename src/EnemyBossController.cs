/*
 * Drives the boss's Animator by setting named triggers, one public method per state. Each string
 * must match a trigger parameter in the Animator controller.
 */
using UnityEngine;

public class EnemyBossController : MonoBehaviour {

	public Animator m_animator;

    string m_animIDWalk = "Walk";
    string m_animIDIdle = "Idle";


    string m_animIDAttack = "BeginAttack";
    string m_animIDShake = "Shake";
    string m_animIDSquish = "Squish";

    public void Idle() {
        m_animator.SetTrigger(m_animIDIdle);
    }

    public void Walk() {
        m_animator.SetTrigger(m_animIDWalk);
    }

    public void Attack() {
        m_animator.SetTrigger(m_animIDAttack);
    }

    public void Shake() {
        m_animator.SetTrigger(m_animIDShake);
    }

    public void Squish() {
        m_animator.SetTrigger(m_animIDSquish);
    }
}

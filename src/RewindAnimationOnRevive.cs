/*
 * On each revive, steps the default animation clip back by a percentage of its length, clamped at
 * zero.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class RewindAnimationOnRevive : MonoBehaviour
{
    Animation m_animation;

    [Range(0, 100)]
    public float m_rewindByPercent = 100f; // Completely rewind on revive

    void Start()
    {
        m_animation = GetComponent<Animation>();
    }

    void OnEnable()
    {
        GameManager.OnRevive += OnRevive;
    }

    void OnDisable()
    {
        GameManager.OnRevive -= OnRevive;
    }

    void OnRevive()
    {
        // Example: a 4 s clip at 50% rewinds 2 s, so time 3 becomes 1 and time 1 becomes 0 after
        // the clamp.
        float rewindAmount = m_animation.clip.length * (m_rewindByPercent * 0.01f);
        float currentTime = m_animation[m_animation.clip.name].time;
        float newTime = currentTime - rewindAmount;

        newTime = Mathf.Clamp(newTime, 0, Mathf.Infinity);

        m_animation[m_animation.clip.name].time = newTime;
    }
}

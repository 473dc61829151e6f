/*
 * Plays the start-move sound at the car each time the animation proxy raises OnAction01, and is
 * subscribed only while this component is enabled.
 */
using UnityEngine;

public class RcCarGeneric : MonoBehaviour
{
    public GenericAnimationProxy m_animProxy;

    public AudioClipData rcSoundBeginMove;

    public GameObject rcCar;

    private void OnEnable()
    {
        m_animProxy.OnAction01 += RCSound;
    }

    private void OnDisable()
    {
        m_animProxy.OnAction01 -= RCSound;
    }

    void RCSound()
    {
        SingletonBehaviour<AudioManager>.Instance.PlaySFX(rcSoundBeginMove, rcCar.transform, false);
    }
}

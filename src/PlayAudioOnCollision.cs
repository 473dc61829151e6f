/*
 * Plays m_audio at this position on the first collision, then removes this component so it plays
 * only once.
 */
using UnityEngine;

public class PlayAudioOnCollision : MonoBehaviour
{
    public AudioClipData m_audio;

    public void OnCollisionEnter(Collision coll)
    {
        AudioManager.Instance.PlaySFX(m_audio, gameObject.transform.position, false);
        Destroy(this);
    }
}

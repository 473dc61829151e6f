/*
 * Kills the player when the player enters this object's trigger collider, then plays an optional
 * sound and shakes the camera. Disable switches it off, and no code shown turns it back on.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class DeathObject : MonoBehaviour {
    [Header("Requires a trigger collider to activate on Player-collision.")]
    [Space(10)]
    public PlayerCharacter.DeathCause m_causeOfDeath;
    public AudioClipData m_audioOnDeath;
    public CameraShakeValues m_cameraShakeValues;

    bool m_active = true;

    public void Disable() {
        m_active = false;
    }

    private void OnTriggerEnter(Collider col) {
        if (!m_active) {
            return;
        }

        if (col.tag == "Player") {
            Die();
        }
    }

    private void Die() {
        // Touching the object after the level has ended does nothing, so a finished level cannot
        // be turned into a death.
        if(SingletonBehaviour<GameManager>.Instance.GameState == GameState.LevelEnd) {
            return;
        }

        SingletonBehaviour<PlayerCharacter>.Instance.Die(m_causeOfDeath);

        // The sound is skipped when no clip is assigned, but the camera shake always runs.
        if (m_audioOnDeath.Clip != null) {
            SingletonBehaviour<AudioManager>.Instance.PlaySFX(m_audioOnDeath);
        }

        SingletonBehaviour<CameraManager>.Instance.Shake(m_cameraShakeValues);
    }
}

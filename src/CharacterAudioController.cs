/*
 * Plays the character's sounds through the shared AudioManager, all non-looping: a clip set from
 * the Steps list for both steps and bumps, and one fixed clip per death cause.
 */
using UnityEngine;

/// <summary>
/// Serializable so the whole set is edited inline in the controller's inspector.
/// </summary>
[System.Serializable]
public class CharacterAudioSet
{
	public AudioClipDataList Steps;
	public AudioClipDataList Bumps;
	public AudioClipDataList Dash;
	public AudioClipData DeathByFalling;
	public AudioClipData DeathByBurnt;
	public AudioClipData DeathBySquished;
	public AudioClipData DeathByCut;
	public AudioClipData DeathByDrown;
    public AudioClipData DeathByHit;
}

public class CharacterAudioController : MonoBehaviour
{
    [SerializeField]

    public CharacterAudioSet AudioSet;

    public void PlayStep()
    {
        SingletonBehaviour<AudioManager>.Instance.PlaySFX(AudioSet.Steps.GetRandomClipSet(), false);
    }

    public void PlayBump()
    {
        SingletonBehaviour<AudioManager>.Instance.PlaySFX(AudioSet.Steps.GetRandomClipSet(), false);
    }


    public void PlayDead(PlayerCharacter.DeathCause cause)
    {
        // Each DeathCause value maps to a single clip; a cause without a case plays nothing.
        switch (cause)
        {
			case PlayerCharacter.DeathCause.NotOnGround:
            {
                SingletonBehaviour<AudioManager>.Instance.PlaySFX(AudioSet.DeathByFalling, false);
                break;
            }
			case PlayerCharacter.DeathCause.Burnt:
            {
                SingletonBehaviour<AudioManager>.Instance.PlaySFX(AudioSet.DeathByBurnt, false);
                break;
            }
			case PlayerCharacter.DeathCause.Squished:
            {
                SingletonBehaviour<AudioManager>.Instance.PlaySFX(AudioSet.DeathBySquished, false);
                break;
            }
            case PlayerCharacter.DeathCause.Cut:
            {
                SingletonBehaviour<AudioManager>.Instance.PlaySFX(AudioSet.DeathByCut, false);
                break;
            }
			case PlayerCharacter.DeathCause.Drown:
            {
				SingletonBehaviour<AudioManager>.Instance.PlaySFX(AudioSet.DeathByDrown, false);
                break;
            }
			case PlayerCharacter.DeathCause.Hit:
            {
                SingletonBehaviour<AudioManager>.Instance.PlaySFX(AudioSet.DeathByHit, false);
                break;
            }
        }
    }

    /// <summary>
    /// Random.Range with int bounds excludes the upper bound, so the index runs from 0 to Length-1;
    /// an empty array throws on the lookup.
    /// </summary>
    AudioClip GetRandomClipFromArray(AudioClip[] clips)
    {
        int randIndex = Random.Range(0, clips.Length);
        return clips[randIndex];
    }
}

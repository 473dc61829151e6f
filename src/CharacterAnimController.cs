/*
 * Plays the character's body and hop animations and stages its death effects. Awake calls
 * Initialize, which looks up the two legacy Animation components once; later calls skip it.
 * PlayDie stops both animators, swaps in the death-only objects and runs an effect for the cause,
 * then throws the physics parts outward on the first death. Revive undoes the color, scale and
 * visibility changes but not the explosion. Burning darkens every child renderer and then flattens
 * the character through ScaleDownSequence; squishing flattens it at once.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Clip and particle references set in the inspector; clips are played by name, so each one must
/// also exist in the matching Animation component.
/// </summary>
[System.Serializable]
public class CharacterAnimations
{
	public AnimationClip Idle;
	public AnimationClip WalkLeft;
	public AnimationClip WalkRight;

	public AnimationClip HopStill;
	public AnimationClip HopWalk;
	public ParticleSystem DieByBurningParticle;
	public ParticleSystem DieByCutParticle;
}

public class CharacterAnimController : MonoBehaviour
{
	[SerializeField]
	CharacterAnimations Animations;
	public GameObject m_characterAnimParent;
	public GameObject m_hopAnimParent;
	Animation m_characterAnimator;
	Animation m_hopAnimator;
	public GameObject[] m_objectsToShowOnDeath;
	public GameObject[] m_objectsToHideOnDeath;

	public Rigidbody[] m_physicObjects;

	bool m_hasExploded = false;
	bool m_initialized = false;
	Renderer[] m_renderers;

	Character m_myCharacter;

	void Awake()
    {
		Initialize ();
	}

	public void Initialize()
    {
		// Awake and any explicit call both land here, so the lookups run only once.
		if (m_initialized)
			return;
		m_initialized = true;
		m_characterAnimator = m_characterAnimParent.GetComponent<Animation> ();
		m_hopAnimator = m_hopAnimParent.GetComponent<Animation> ();
		m_renderers = GetComponentsInChildren<Renderer> ();
		m_myCharacter = GetComponent<Character> ();
	}

	public void PlayIdle()
    {
		PlayAnimation (Animations.Idle);
	}

	public void PlayWalkLeft()
    {
		PlayAnimation (Animations.WalkLeft, 0.2f);
	}

	public void PlayWalkRight()
    {
		PlayAnimation (Animations.WalkRight, 0.2f);
	}

	public void PlayHop(bool walkHop = false)
    {
		// A still hop plays HopStill directly; a walking hop stops the hop animator and
		// cross-fades into HopWalk over 0.15 seconds.
		if (walkHop == false)
        {
			m_hopAnimator.Play (Animations.HopStill.name);
		}
        else
        {
			m_hopAnimator.Stop ();
			m_hopAnimator.CrossFade (Animations.HopWalk.name, 0.15f);
		}
	}

	public bool IsHopping()
    {
		// True while any clip on the hop animator is playing, not only the hop clips.
		return m_hopAnimator.isPlaying;
	}

	public void PlayDie(PlayerCharacter.DeathCause cause)
    {
		StopAnimations ();
		SetExtraObjectsVisibility (true);
		
		switch (cause)
		{
			// A fall just blends the body back to Idle. Drown and Hit have no case here, so they
			// get only the shared steps before and after the switch.
			case PlayerCharacter.DeathCause.NotOnGround:
			{
				PlayAnimation (Animations.Idle);
				break;
			}
			case PlayerCharacter.DeathCause.Burnt:
            {
				StartCoroutine (DeathBurnSequence ());
				Animations.DieByBurningParticle.Play ();
				SingletonBehaviour<PlayerCharacter>.Instance.ResetTilt ();
				break;
			}
			case PlayerCharacter.DeathCause.Squished:
            {
				StartCoroutine (ScaleDownSequence (0f, 0f));
				SingletonBehaviour<PlayerCharacter>.Instance.ResetTilt ();
				break;
			}
            case PlayerCharacter.DeathCause.Cut:
            {
                SetCharacterVisibility(false);
				Animations.DieByCutParticle.Play ();
				SingletonBehaviour<PlayerCharacter>.Instance.ResetTilt ();
				break;
			}
		}

		// m_hasExploded limits the explosion to the first death, because the parts stay detached
		// and non-kinematic afterwards.
		if (m_hasExploded == false)
        {
			ExplodePhysicsObjects ();
		}
	}

	void ExplodePhysicsObjects()
    {
		for (int i = 0; i < m_physicObjects.Length; i++)
        {
			Rigidbody rigid = m_physicObjects [i];
			rigid.transform.parent = null;
			rigid.isKinematic = false;
			// The force of 200 comes from one unit above the character with a radius of 100,
			// pushing each part up and away from that point.
			rigid.AddExplosionForce (200f, transform.position + (Vector3.up * 1.0f), 100f);

			Transform[] allTrans = m_physicObjects [i].GetComponentsInChildren<Transform>();
			foreach (Transform t in allTrans)
            {
				// Each part and all of its children become Untagged, so tag lookups no longer
				// match them.
				t.tag = "Untagged";
			}
			m_physicObjects [i].gameObject.tag = "Untagged";
		}
		m_hasExploded = true;
	}

	void StopAnimations()
    {
		m_hopAnimator.Stop ();
		m_characterAnimator.Stop ();
	}

	void PlayAnimation(AnimationClip clip, float fadeTime = 0.25f)
    {
		m_characterAnimator.CrossFade (clip.name, fadeTime);
	}

	void SetCharacterVisibility(bool visible)
    {
		m_hopAnimParent.SetActive (visible);
		m_myCharacter.SetShadowProjectorVisibility (visible);
	}

	void SetExtraObjectsVisibility(bool visible)
    {
		for (int i = 0; i < m_objectsToShowOnDeath.Length; i++)
        {
			m_objectsToShowOnDeath [i].SetActive (visible);
		}
		for (int i = 0; i < m_objectsToHideOnDeath.Length; i++)
        {
			m_objectsToHideOnDeath [i].SetActive (!visible);
		}
	}

	public void Revive()
    {
        // Stopping the coroutines first keeps a running burn or flatten from overwriting the
        // restored color and scale.
        StopAllCoroutines ();
		SetAllChildMaterialsColor (Color.white);
        transform.localScale = Vector3.one;
		SetExtraObjectsVisibility (false);
		SetCharacterVisibility (true);
	}

	IEnumerator DeathBurnSequence()
    {
		yield return new WaitForSeconds (0.1f);
		
		float burnTime = 0f;
		float burnDuration = 0.5f;
		// burnTime advances by deltaTime/0.5, so after the 0.1-second delay the white-to-black
		// fade takes about 0.5 seconds; the flatten then waits 0.75 seconds and runs for 0.25.
		while (burnTime <= 1f)
        {
			SetAllChildMaterialsColor (Color.Lerp (Color.white, Color.black, burnTime));
			burnTime += Time.deltaTime / burnDuration;
			yield return null;
		}
		SetAllChildMaterialsColor (Color.black);
		
		StartCoroutine (ScaleDownSequence (0.75f, 0.25f));
	}

	IEnumerator ScaleDownSequence(float delay, float scaleTime)
    {
		yield return new WaitForSeconds (delay);

		Vector3 fromScale = Vector3.one;
        // The target is wide and nearly flat, 1.2 by 0.1 by 1.2, and the scaling always starts
        // from Vector3.one whatever the current scale.
        Vector3 toScale = new Vector3(1.2f, 0.1f, 1.2f);
		float scaleTimer = 0f;
		// A zero scaleTime, as a squish passes, is raised to 0.01 so the divisor is never zero; at
		// normal frame rates the loop then ends after its first step.
		if (scaleTime <= 0)
			scaleTime = 0.01f;
		while (scaleTimer <= 1f)
        {
			transform.localScale = Vector3.Lerp (fromScale, toScale, scaleTimer);
			scaleTimer += Time.deltaTime / scaleTime;
			yield return null;
		}
		transform.localScale = toScale;
	}

	void SetAllChildMaterialsColor(Color c)
    {
		for (int i = 0; i < m_renderers.Length; i++)
        {
			// Renderer.material gives each renderer its own material instance, so these color
			// changes leave shared materials untouched.
			m_renderers [i].material.color = c;
		}
	}
}

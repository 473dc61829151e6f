/*
 * Drives a toaster enemy that slides along a rail under the player and fires toast at them. Start
 * plays the sleeping clip and InitializeToaster plays the turn-on clip. An animation event fires
 * OnAction01 and sets the active flag. While active, Update tracks the player between the two
 * stoppers and aims the nose at them. Once the delay passes it plays the pre-attack clip. When
 * OnAction02 fires, the timer resets and one toast is launched. ShutdownToaster stops all of this.
 */
using UnityEngine;

public class ToasterRailsEnemy : MonoBehaviour
{
	public GameObject toaster;
	public GameObject LaserSender;
	public GameObject weaponNose;
	public GameObject toastPrefab;
	public GameObject leftStopper;
	public GameObject rightStopper;

	public AudioClipData toastShoot;

	public Animation toasterAnimation;
	public AnimationClip toasterSleeping;
	public AnimationClip toasterTurnOn;
	public AnimationClip toasterPreAttack;
	public AnimationClip toasterTurnOff;

	public float shootingPower = 5;
	public float delayBetweenAttacks;
	private bool hasBeenInitialized = false;

	private float time;
	public float aimOffset;

	public float m_moveSmoothing = 0.5F;

	private GenericAnimationProxy m_animProxy;

	private void OnEnable()
	{
		m_animProxy = GetComponentInChildren<GenericAnimationProxy>();
		// Handlers are added here and removed in OnDisable, so re-enabling does not register them
		// twice.
		m_animProxy.OnAction01 += ToasterAnimationCompleted;
		m_animProxy.OnAction02 += ToasterPreAttackCompleted;
		m_animProxy.OnAction03 += PlaySound;
	}

	private void OnDisable()
	{
		m_animProxy.OnAction01 -= ToasterAnimationCompleted;
		m_animProxy.OnAction02 -= ToasterPreAttackCompleted;
		m_animProxy.OnAction03 -= PlaySound;
	}

	private void Start()
	{
		toasterAnimation.clip = toasterSleeping;
		toasterAnimation.Play();
	}

	private void Update()
	{
		if (hasBeenInitialized)
		{
			time += Time.deltaTime;

			// PreAttack is called on every frame from here until OnAction02 resets time.
			if(time > delayBetweenAttacks)
			{
				PreAttack();
			}

			Vector3 playerPos = SingletonBehaviour<PlayerCharacter>.Instance.transform.position;
			playerPos.y = transform.position.y;
			playerPos.z = transform.position.z;
			// Only x follows the player: y and z are held at this object's own. Fraction 0.5*0.02
			// moves 1% of the gap per frame.
			Vector3 target = Vector3.Lerp(toaster.transform.position, playerPos, m_moveSmoothing * Time.deltaTime);
			
			// Clamping keeps the toaster between the two stoppers, assuming the left stopper has
			// the lower x.
			target.x = Mathf.Clamp(target.x, leftStopper.transform.position.x, rightStopper.transform.position.x);
			toaster.transform.position = target;
		  
			// The nose only re-aims while the player is between the stoppers; otherwise it keeps
			// its last direction.
			if(playerPos.x > leftStopper.transform.position.x)
			{
				if(playerPos.x < rightStopper.transform.position.x)
				{
					// aimOffset raises or lowers the aim point from the player's origin.
					weaponNose.transform.LookAt(new Vector3(SingletonBehaviour<PlayerCharacter>.Instance.transform.position.x, SingletonBehaviour<PlayerCharacter>.Instance.transform.position.y + aimOffset, SingletonBehaviour<PlayerCharacter>.Instance.transform.position.z));
				}
			}			
		}
	}

	private void PreAttack()
	{
		toasterAnimation.clip = toasterPreAttack;
		toasterAnimation.Play();
	}

	public void ToasterPreAttackCompleted()
	{
		time = 0f;
		Shoot();
	}

	private void Shoot()
	{
		GameObject toast = Instantiate(toastPrefab, weaponNose.transform.position, weaponNose.transform.rotation);
		// A single impulse along the nose's forward axis; shootingPower sets its strength.
		toast.GetComponent<Rigidbody>().AddForce(weaponNose.transform.forward * shootingPower, ForceMode.Impulse);
		
		SingletonBehaviour<AudioManager>.Instance.PlaySFX(toastShoot, toaster.transform.position);
	}

	public void InitializeToaster()
	{
		toasterAnimation.clip = toasterTurnOn;
		toasterAnimation.Play();
	}

	public void ToasterAnimationCompleted()
	{
		// Called by the turn-on animation's OnAction01 event; until then Update does nothing.
		hasBeenInitialized = true;
	}

	public void ShutdownToaster()
	{
		// Clearing the flag stops tracking and attacks on the next frame, before the turn-off clip
		// ends.
		hasBeenInitialized = false;
		toasterAnimation.clip = toasterTurnOff;
		toasterAnimation.Play();
	}

	private void PlaySound()
	{
		SingletonBehaviour<AudioManager>.Instance.PlaySFX(toastShoot, toaster.transform.position);
	}
}

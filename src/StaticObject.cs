/*
 * Makes an immovable obstacle that pushes the player back while they touch it during play. The
 * collision callbacks record the push direction and whether the player is in contact. Update then
 * applies the push each frame, and clears contact whenever the game is not in play. A bump sound
 * plays on first contact at most about once per second.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
[RequireComponent(typeof(Rigidbody))]

public class StaticObject : MonoBehaviour
{
	private bool				m_canPlayAudio;
	private float				m_audioTimer;

	private Vector3				m_direction;

	private bool				m_touching = false;

	[Space(20)]
	[Header("Requires a non-trigger collider and a non-kinematic rigidbody to activate on Player-collision.")]
	[Space(20)]
	private float				m_bounceForce = 0.1F;


	private void Start()
	{
		// Requires a layer named "StaticObject" to exist.
		gameObject.layer = LayerMask.NameToLayer("StaticObject");
		gameObject.isStatic = true;
		Rigidbody rb = GetComponent<Rigidbody>();
		// Freezing all position and rotation axes keeps the rigidbody from being moved by player
		// collisions.
		rb.constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation;
		rb.collisionDetectionMode = CollisionDetectionMode.Continuous;
	}


	private void Update()
	{
		// This is read before the timer advances, so audio becomes allowed once one second has
		// built up since the last bump.
		m_canPlayAudio = m_audioTimer >= 1;
		m_audioTimer += Time.deltaTime;

		// Leaving play clears contact at once, since OnCollisionExit ignores exits outside Ingame.
		if (SingletonBehaviour<GameManager>.Instance.GameState != GameState.Ingame)
			m_touching = false;

		if (!m_touching)
			return;
		
		SingletonBehaviour<PlayerCharacter>.Instance.StopForceMove();
		Vector3 force = m_direction * m_bounceForce;
		// The push is a fixed 0.1 units along m_direction per frame, not scaled by deltaTime, so
		// its speed depends on frame rate.
		SingletonBehaviour<PlayerCharacter>.Instance.transform.position += force;
	}


	private void OnCollisionEnter(Collision col)
	{
		if (SingletonBehaviour<GameManager>.Instance.GameState != GameState.Ingame)
			return;
		
		if(col.collider.tag == "Player")
		{
			// Only the first contact point sets the push direction.
			ContactPoint contact = col.contacts[0];
			// The negated, normalized normal becomes the direction Update pushes the player along.
			m_direction = -contact.normal.normalized;

			if (m_canPlayAudio == true)
				PlayAudio();
		}
	}


	private void OnCollisionStay(Collision col)
	{
		if (SingletonBehaviour<GameManager>.Instance.GameState != GameState.Ingame)
			return;
		
		if (col.collider.tag == "Player")
			m_touching = true;
	}


	private void OnCollisionExit(Collision col)
	{
		if (SingletonBehaviour<GameManager>.Instance.GameState != GameState.Ingame)
			return;
		
		if (col.collider.tag == "Player")
			m_touching = false;
	}


	private void PlayAudio()
	{
		if (m_canPlayAudio == true)
		{
			SingletonBehaviour<PlayerCharacter>.Instance.AudioController.PlayBump();
			// Resetting the timer starts a new one-second quiet period.
			m_audioTimer = 0;
			m_canPlayAudio = false;
		}
	}
}

/*
 * Lets the player pick up an object by walking into its trigger, then keeps it hovering above the
 * player until EndCarry destroys it. A pickup needs the Ingame state, a player carrying nothing,
 * and a pickable object. It then registers the object with PlayerCharacter, plays a sound, hides
 * the listed objects, shrinks the object, destroys the highlight particle and starts the follow
 * coroutine before firing the inspector event. Before pickup, Update plays the highlight particle
 * only while the player carries nothing.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

public class CarriableObject : MonoBehaviour
{
	public bool m_enabledOnStart = true;
	bool m_activated = false;
	public float m_scaleFactor = 0.5f;
	public Vector3 m_carryOffset;
	public GameObject[] m_hideObjects;
	public ParticleSystem m_highlightParticle;
	public float m_hoverHeight = 1.0f;
	public float m_hoverSpeed = 1.0f;

	public bool m_rotateWithPlayer = false;

	bool m_canBePickedUp = true;
	public bool HasBeenUsed { get; private set; }

	public AudioClipData m_pickupAudio;

	void Start()
    {
		if (m_enabledOnStart)
        {
			m_canBePickedUp = true;
		}
        else
        {
			m_canBePickedUp = false;
		}
	}

	public void SetPickable(bool pickable)
    {
		m_canBePickedUp = pickable;
	}

	void OnTriggerEnter(Collider col)
    {
		// m_activated is set on the first successful pickup, so any later trigger entry is
		// ignored.
		if (m_activated)
			return;

		if (col.tag == "Player")
        {
			StartCarry ();
		}
	}

	void StartCarry()
    {
		if (SingletonBehaviour<GameManager>.Instance.GameState != GameState.Ingame)
			return;
		
		if (SingletonBehaviour<PlayerCharacter>.Instance.IsCarryingObject || m_canBePickedUp == false)
			return;

		SingletonBehaviour<PlayerCharacter>.Instance.StartCarry (this);
		SingletonBehaviour<AudioManager>.Instance.PlaySFX (m_pickupAudio, false);
		m_activated = true;
		for (int i = 0; i < m_hideObjects.Length; i++)
        {
			m_hideObjects [i].SetActive (false);
		}
		transform.position = SingletonBehaviour<PlayerCharacter>.Instance.transform.position;
		// The scale is multiplied, not set, so the default factor of 0.5 halves whatever size the
		// object had.
		transform.localScale *= m_scaleFactor;
		if (m_highlightParticle)
        {
			Destroy (m_highlightParticle);
		}

		m_keepPositionRoutine = StartCoroutine (KeepPosition ());
		CustomEvents ();
	}

	public void EndCarry()
    {
		if (m_keepPositionRoutine != null)
        {
			StopCoroutine (m_keepPositionRoutine);
		}

		// The object is destroyed rather than dropped, so a carried object cannot be picked up
		// again.
		Destroy (gameObject);
	}

	Coroutine m_keepPositionRoutine;

	IEnumerator KeepPosition()
    {
		while (true)
        {
			transform.position = SingletonBehaviour<PlayerCharacter>.Instance.transform.position;
			transform.position += m_carryOffset;

			Vector3 position = transform.position;
			// Height is rebuilt every frame from a sine bob with an amplitude of half
			// m_hoverHeight, plus m_carryOffset.y and the player's height. With the defaults the
			// object swings 0.5 units above and below that level, and the y value set just above
			// is replaced.
			position.y = Mathf.Sin (Time.timeSinceLevelLoad * m_hoverSpeed) * 0.5f * m_hoverHeight;
			position.y += (m_carryOffset.y + SingletonBehaviour<PlayerCharacter>.Instance.transform.position.y);
			transform.position = position;

			if (m_rotateWithPlayer)
            {
				Vector3 euler = SingletonBehaviour<PlayerCharacter>.Instance.transform.eulerAngles;
				// Only the yaw follows the player; the object keeps its own pitch and roll.
				euler.x = transform.eulerAngles.x;
				euler.z = transform.eulerAngles.z;
				transform.eulerAngles = euler;
			}

			yield return null;
		}
	}

	void Update()
    {
		UpdateParticleState ();
	}

	void UpdateParticleState()
    {
		if (m_highlightParticle == null || m_canBePickedUp == false)
			return;

		if (SingletonBehaviour<PlayerCharacter>.Instance.IsCarryingObject)
        {
			m_highlightParticle.Stop ();
			return;
		}
        else
        {
			bool isCarryingObject = SingletonBehaviour<PlayerCharacter>.Instance.IsCarryingObject;
			if (isCarryingObject && m_highlightParticle.isPlaying)
            {
				m_highlightParticle.Stop ();
			}
            else if (!m_highlightParticle.isPlaying)
            {
				m_highlightParticle.Play ();
			}
		}
	}
	
	// Custom Events
	public EventTrigger.TriggerEvent m_customEventOnCarry;
	
	void CustomEvents()
		{
		// The carry event takes pointer event data, so one is built from the current EventSystem
		// to invoke it.
		PointerEventData eventData = new PointerEventData(EventSystem.current);
		m_customEventOnCarry.Invoke(eventData);
		}

	public void SetUsed(bool used)
    {
		HasBeenUsed = used;
	}
}

/*
 * Once activated, it repeatedly spawns a copy of the prefab at its own position with a random
 * tilt. While the player stands inside the assigned collider's bounds, it slides horizontally to
 * stay above them.
 */
using System.Collections;
using UnityEngine;

public class DeadlyObjectDrop : MonoBehaviour 
{
    public GameObject m_droppableObject;

    private bool canDrop;

    public Collider m_collider;

    public void Activate()
    {
        canDrop = true;
        StartCoroutine(DropCycle());
    }

    IEnumerator DropCycle()
    {
        while (canDrop)
        {
			// Each axis gets up to 20 degrees of random tilt, applied on top of the dropper's own
			// rotation.
			var rotation = gameObject.transform.rotation * Quaternion.Euler(new Vector3(Random.Range(-20f,20f), Random.Range(-20f,20f), Random.Range(-20f,20f)));
			Instantiate(m_droppableObject, gameObject.transform.position, rotation);

            yield return new WaitForSeconds(4);
        }
    }

    void Update()
    {
        if (canDrop)
        {
            if (m_collider.bounds.Contains(PlayerCharacter.Instance.transform.position))
            {
                gameObject.transform.position = new Vector3(PlayerCharacter.Instance.transform.position.x, gameObject.transform.position.y, PlayerCharacter.Instance.transform.position.z);
            }
        }
    }
}

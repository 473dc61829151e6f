/*
 * Deactivates its object at start with a one-in-two chance.
 */
using UnityEngine;

public class OptionalObject : MonoBehaviour {

	void Start () {
        int rand = UnityEngine.Random.Range(0, 2);

        if (rand == 0)
            gameObject.SetActive(false);
	}
}

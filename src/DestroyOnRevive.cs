/*
 * Destroys its own game object whenever the game fires a revive, but only while it is enabled.
 */
using UnityEngine;

public class DestroyOnRevive : MonoBehaviour {

    private void OnEnable() {
        GameManager.OnRevive += OnRevive;
    }

    private void OnDisable() {
        GameManager.OnRevive -= OnRevive;
    }

    private void OnRevive() {

        Destroy(gameObject);
    }

}

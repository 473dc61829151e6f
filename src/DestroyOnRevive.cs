using UnityEngine;

public class DestroyOnRevive : MonoBehaviour {

    /// <summary>
    /// The handler is subscribed only while enabled, so only active instances are destroyed when
    /// OnRevive fires.
    /// </summary>
    private void OnEnable() {
        GameManager.OnRevive += Destroy;
    }

    private void OnDisable() {
        GameManager.OnRevive -= Destroy;
    }

    private void Destroy() {

        Destroy(gameObject);
    }

}

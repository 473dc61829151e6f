/*
 * Revives the player car whenever a player-tagged collider enters this trigger.
 */
using UnityEngine;

public class RacingDeathTrigger : MonoBehaviour
{
    void OnTriggerEnter(Collider col)
    {
        if (col.tag == GameConstants.Tag.Player)
        {
            PlayerCar.Instance.Revive();
        }
    }
}

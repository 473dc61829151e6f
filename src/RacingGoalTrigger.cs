/*
 * Counts laps for player and AI cars: a Midpoint trigger marks the car, and a Goal trigger adds a
 * lap only for a marked car and then clears the mark.
 */
using UnityEngine;

public class RacingGoalTrigger : MonoBehaviour
{
    public enum Type
    {
        Goal,
        Midpoint
    }

    public Type m_type;

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == GameConstants.Tag.Player || col.tag == GameConstants.Tag.AICar)
        {
            // Children are searched first and parents second, so the Car may sit anywhere in the
            // collider's hierarchy.
            Car car = col.gameObject.GetComponentInChildren<Car>();

            if (car == null)
            {
                //car might be deeper in hierarchy, search in parents
                car = col.gameObject.GetComponentInParent<Car>();

                if (car == null)
                {
                    return;
                }
            }

            if (m_type == Type.Goal 
                && car.MidpointAchieved)
            {
                car.AddLap();
                car.SetMidpoint(false);
                
                // Only the player's laps also reach GameManager; AI laps stay on the Car.
                if (col.tag == GameConstants.Tag.Player)
                {
                    GameManager.Instance.AddLap();
                }
            }
            else
            if (m_type == Type.Midpoint)
            {
                car.SetMidpoint(true);
            }
        }
    }

}

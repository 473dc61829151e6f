/*
 * Forwards trigger and collision enters on this object's collider to the OnTrigger and OnCollision
 * callbacks, passing on only objects that the filter chosen by m_triggerType accepts.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class OnCollisionProxy : MonoBehaviour
{
    public enum TriggerType
    {
        Any,
        Player,
        IdentifierIndex
    }

    public System.Action<Collider> OnTrigger;
    public System.Action<Collision> OnCollision;

    public TriggerType m_triggerType;
    /// <summary>
    /// Compared with a TriggerableObject's m_identifierIndex, and read only when m_triggerType is
    /// IdentifierIndex.
    /// </summary>
    public int m_identifierIndex;

    private void OnTriggerEnter(Collider col)
    {
        // With no subscriber the filter is not run at all.
        if (OnTrigger == null)
        {
            return;
        }

        if (ShouldTrigger(col.gameObject))
        {
            OnTrigger(col);
        }
    }

    private void OnCollisionEnter(Collision col)
    {
        if (OnCollision == null)
        {
            return;
        }

        if (ShouldTrigger(col.gameObject))
        {
            OnCollision(col);
        }
    }

    /// <summary>
    /// Any accepts every object. Player needs the player tag. IdentifierIndex needs a
    /// TriggerableObject whose index equals m_identifierIndex, e.g. 3 against 3. Every other case
    /// returns false.
    /// </summary>
    private bool ShouldTrigger(GameObject obj)
    {
        if (m_triggerType == TriggerType.Any)
        {
            return true;
        }
        else
        if (m_triggerType == TriggerType.Player && obj.tag == GameConstants.Tag.Player)
        {
            return true;
        }
        else
        if (m_triggerType == TriggerType.IdentifierIndex)
        {
            var triggerableObject = obj.GetComponent<TriggerableObject>();
            if (!triggerableObject)
            {
                return false;
            }
            if (triggerableObject.m_identifierIndex == m_identifierIndex)
            {
                return true;
            }
        }
        return false;
    }
}

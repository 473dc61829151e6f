/*
 * Detaches this object and makes it follow the player one unit above, through an added
 * FollowTarget, when a player exists.
 */
using UnityEngine;

public class PlayerTrail : MonoBehaviour
{
    void Start ()
    {
        if (!SingletonBehaviour<PlayerCharacter>.Instance)
            return;

        FollowTarget follow = gameObject.AddComponent<FollowTarget>();
        follow.Initialize (15f, SingletonBehaviour<PlayerCharacter>.Instance.transform, true, true);
        follow.m_offset.y = 1f;
        transform.parent = null;
    }
}

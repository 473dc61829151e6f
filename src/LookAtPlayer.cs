/*
 * In LateUpdate, turns this object toward the player's position plus m_offset, blending by
 * Time.timeScale times m_speed; SetActive(false) holds the current rotation.
 */
using UnityEngine;

public class LookAtPlayer : MonoBehaviour
{
    private Transform m_target;

    public float m_speed;
    public Vector3 m_offset;

    private bool m_active = true;

    private void Start()
    {
        m_target = PlayerCharacter.Instance.transform;
    }

    private void LateUpdate()
    {
        if (!m_active)
        {
            return;
        }

        Vector3 pos = m_target.position + m_offset - transform.position;
        Quaternion rot = Quaternion.LookRotation(pos);

        transform.rotation = Quaternion.Lerp(transform.rotation, rot, Time.timeScale * m_speed);
    }

    public void SetActive(bool active) { m_active = active; }
}

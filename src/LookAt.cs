/*
 * Each frame, eases this object's rotation toward the target's position raised by a height offset,
 * then pins any disabled axes back to their starting local Euler angles. Nothing runs until
 * Initialize has captured those starting angles, either from Start or from an outside call, and
 * Stop pauses the effect until Initialize is called again.
 */
using UnityEngine;

public class LookAt : MonoBehaviour 
{
    public Transform m_target;
    public float m_heightOffset;

    public float m_speed;

    public bool m_initializeOnStart = true;

    public bool m_rotateXAxis = true;
    public bool m_rotateYAxis = true;
    public bool m_rotateZAxis = true;

    private bool m_initialized;
    private Vector3 m_startEuler;

	void Start () 
    {
        if (m_initializeOnStart)
            Initialize();
	}


    /// <summary>
    /// Initialize the script so it can start looking at the target.
    /// </summary>
    public void Initialize()
    {
        m_initialized = true;

        m_startEuler = transform.localEulerAngles;
    }
	
	void Update () 
    {
        if (!m_initialized)
            return;

        Vector3 targetPos = m_target.position;
        targetPos.y += m_heightOffset;
        Vector3 currentPos = transform.position;

        Vector3 fromTo = targetPos - currentPos;

        Quaternion targetRotation = Quaternion.LookRotation(fromTo);

        // The blend factor is speed times frame time, so a higher speed closes more of the
        // remaining gap each frame.
        transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, m_speed * Time.deltaTime);

        Vector3 newRotation = transform.localEulerAngles;

        if (!m_rotateXAxis)
            newRotation.x = m_startEuler.x;

        if (!m_rotateYAxis)
            newRotation.y = m_startEuler.y;

        if (!m_rotateZAxis)
            newRotation.z = m_startEuler.z;

        transform.localEulerAngles = newRotation;
	}


    /// <summary>
    /// Stops the look at effect
    /// </summary>
    public void Stop()
    {
        m_initialized = false;
    }

}

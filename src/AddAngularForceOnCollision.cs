/*
 * On hitting anything not tagged Ground, kicks the Rigidbody upward and spins it about world
 * forward.
 */
using UnityEngine;

public class AddAngularForceOnCollision : MonoBehaviour
{
    private Rigidbody m_rb;

	// Use this for initialization
	void Start ()
    {
        m_rb = GetComponent<Rigidbody>();
	
	}

    void OnCollisionEnter(Collision col)
    {
        if(col.collider.tag != "Ground")
        {
            m_rb.AddForce(Vector3.up * 250f);
            // Acceleration mode ignores mass, so the spin is the same for any body.
            m_rb.AddTorque(Vector3.forward * 10000, ForceMode.Acceleration);            
        }
    }
}

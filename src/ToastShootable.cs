/*
 * Makes a shot toast fall freely after its first collision, plays a hit sound and removes the
 * object three seconds later.
 */
using System.Collections;
using UnityEngine;

public class ToastShootable : MonoBehaviour
{

    public Rigidbody toastShootableRigid;
    public DeathObject deathScript;
    public AudioClipData toastHit;

    bool hasCollided;

    private void OnCollisionEnter(Collision coll)
    {
        // hasCollided limits this to the first contact, so later hits do nothing.
        if (!hasCollided)
         {
            // The death component is removed whatever was hit, since the Destroy below also runs.
            if(coll.gameObject.tag != "Player")
                Destroy(deathScript);

            // Gravity, drag and cleared constraints let the toast tumble as a normal physics body.
            toastShootableRigid.useGravity = true;
            toastShootableRigid.drag = 1f;
            toastShootableRigid.constraints = RigidbodyConstraints.None;

            SingletonBehaviour<AudioManager>.Instance.PlaySFX(toastHit, transform.position, false);
            StartCoroutine(DestroyObject());
            hasCollided = true;
            Destroy(deathScript);
        }
    
    }

    IEnumerator DestroyObject()
    {
        yield return new WaitForSeconds(3);
        Destroy(gameObject);
    }
}

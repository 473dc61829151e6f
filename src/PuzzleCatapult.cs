/*
 * Animates a catapult whose ropes track moving attach points. It arms once a weight has dropped
 * and launches when the player then touches it. Update redraws the ropes every frame. The first
 * time the weight sinks more than 0.3 units below distanceCalculatorPos, Update plays the load
 * clip and starts Arming. Arming swaps the static collider sets and, after one second, enables the
 * event collider. OnTriggerEnter then launches at most once.
 */
using System.Collections;
using UnityEngine;

public class PuzzleCatapult : MonoBehaviour
{
    public LineRenderer lineRendererLeft;
    public LineRenderer lineRendererRight;
    public LineRenderer basketLineRenderer;
    public GameObject lineRendererAttachPointLeft;
    public GameObject lineRendererAttachPointRight;
    public GameObject catapultBasket;
    public GameObject distanceCalculatorPos;
    public GameObject edge;
    public GameObject edge2;
    public GameObject weight;
    public Animation basketAnimation;
    public AnimationClip basketLaunchClip;
    public AnimationClip basketLoadClip;
    public AudioClipData basketArm;
    public AudioClipData basketLaunch;
    public GameObject staticColliders1;
    public GameObject staticColliders2;
    bool weightHasFallenDown;
    bool isArmed;
    bool hasLaunched;
    public Collider eventCollider;
   
    void Start()
    {
       
    }

    void Update()
    {
        // Endpoints are converted into each renderer's local space before they are set.
        lineRendererLeft.SetPosition(1, lineRendererLeft.transform.InverseTransformPoint(lineRendererAttachPointLeft.transform.position));
        lineRendererRight.SetPosition(1, lineRendererRight.transform.InverseTransformPoint(lineRendererAttachPointRight.transform.position));

        float distance = distanceCalculatorPos.transform.position.y - weight.transform.position.y;

        // Example: a marker at y 2.0 and a weight at 1.6 give 0.4, which passes. A weight at 1.8
        // gives 0.2, so only point 1 follows the weight.
        if (distance > 0.3f)
        {
            if (!weightHasFallenDown)
            {
                basketAnimation.Play(basketLoadClip.name);
                // Four points let the basket rope run over both edges and down to the weight.
                basketLineRenderer.positionCount = 4;
                weightHasFallenDown = true;
                StartCoroutine(Arming());
            }

            basketLineRenderer.SetPosition(1, basketLineRenderer.transform.InverseTransformPoint(edge.transform.position));
            basketLineRenderer.SetPosition(2, basketLineRenderer.transform.InverseTransformPoint(edge2.transform.position));
            basketLineRenderer.SetPosition(3, basketLineRenderer.transform.InverseTransformPoint(weight.transform.position));
        }

        else
        {
            basketLineRenderer.SetPosition(1, basketLineRenderer.transform.InverseTransformPoint(weight.transform.position));
        }
    }

    IEnumerator Arming()
    {
        staticColliders1.SetActive(false);
        staticColliders2.SetActive(true);

        SingletonBehaviour<AudioManager>.Instance.PlaySFX(basketArm, false);
        yield return new WaitForSeconds(1);
        isArmed = true;
        eventCollider.enabled = true;
    }

    void OnTriggerEnter(Collider coll)
    {
        // Touches before arming finishes are ignored, and hasLaunched blocks repeat launches.
        if (!hasLaunched &&isArmed && coll.gameObject.tag == "Player")
        {
            StartCoroutine(LaunchBasket());
            hasLaunched = true;
        }
    }

    IEnumerator LaunchBasket()
    {
        yield return new WaitForSeconds(1);
        SingletonBehaviour<AudioManager>.Instance.PlaySFX(basketLaunch, false);
        basketAnimation.Play(basketLaunchClip.name);
        basketLineRenderer.enabled = false;
    }
}

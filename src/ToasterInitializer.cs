/*
 * Starts the linked toaster when enabled and shuts it down on disable, but only if it was started.
 */
using UnityEngine;

public class ToasterInitializer : MonoBehaviour
{
    public ToasterRailsEnemy toasterScript;

    bool hasActivated;

    private void OnEnable()
    {
        toasterScript.InitializeToaster();
        hasActivated = true;
    }

    private void OnDisable()
    {
        if (hasActivated)
            toasterScript.ShutdownToaster();

    }
}

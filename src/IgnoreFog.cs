/*
 * Turns global fog off while this camera renders, then restores the previous setting.
 */
using UnityEngine;

public class IgnoreFog : MonoBehaviour {

    private bool revertFogState = true;
    void OnPreRender () {
        revertFogState = RenderSettings.fog;
        RenderSettings.fog = false;
    }

    void OnPostRender () {
        RenderSettings.fog = revertFogState;
    }
}

/*
 * Writes an instantaneous frame rate (one divided by the last frame's delta time, rounded to a
 * whole number) to the attached Text every m_updateInterval seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
[DisallowMultipleComponent]
public class FPSPrinter : MonoBehaviour
{
    public float m_updateInterval = 0.1f;

    private IEnumerator Start()
    {
        while (true)
        {
            GetComponent<Text>().text = "FPS: " + (1 / Time.deltaTime).ToString("N0");

            yield return new WaitForSeconds(m_updateInterval);
        }
    }
}

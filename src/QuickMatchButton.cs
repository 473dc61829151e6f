/*
 * Exposes Quickmatch, whose body is empty, so calling it does nothing.
 */
using UnityEngine;

public class QuickMatchButton : MonoBehaviour
{
    public void Quickmatch()
    {
    }
}

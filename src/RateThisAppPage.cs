/*
 * Defines a Popup subclass with no members, so it behaves exactly like Popup.
 */
using UnityEngine;

public class RateThisAppPage : Popup
{

}

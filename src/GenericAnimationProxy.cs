using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Relays animation events to code-assigned actions or inspector-assigned events, so clips can fire
/// callbacks without knowing their receivers.
/// </summary>
public class GenericAnimationProxy : MonoBehaviour
{
    public System.Action OnAction01; //hook from editor in the animation
    public System.Action OnAction02; //hook from editor in the animation
    public System.Action OnAction03; //hook from editor in the animation

    /// <summary>
    /// Unassigned actions are skipped, so an animation event with no listener does nothing.
    /// </summary>
    public void OnAction001()
    {
        if (OnAction01 != null)
            OnAction01();
    }

    public void OnAction002()
    {
        if (OnAction02 != null)
            OnAction02();
    }

    public void OnAction003()
    {
        if (OnAction03 != null)
            OnAction03();
    }


    public EventTrigger.TriggerEvent CustomEvent01; //hook from editor in the animation
    public EventTrigger.TriggerEvent CustomEvent02; //hook from editor in the animation
    public EventTrigger.TriggerEvent CustomEvent03; //hook from editor in the animation

    /// <summary>
    /// Unlike the actions, the custom events are invoked with no null check, so each must be
    /// assigned before the event fires.
    /// </summary>
    public void OnCustomEvent001()
    {
        var data= new BaseEventData(EventSystem.current);
        CustomEvent01.Invoke(data);
    }

    public void OnCustomEvent002()
    {
        var data= new BaseEventData(EventSystem.current);
        CustomEvent02.Invoke(data);
    }

    public void OnCustomEvent003()
    {
        var data= new BaseEventData(EventSystem.current);
        CustomEvent03.Invoke(data);
    }
}

/*
 * Forwards pointer events on a UI image to the player car as input for one direction.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ImageInput : MonoBehaviour,IPointerDownHandler,IPointerUpHandler,IPointerEnterHandler,IPointerExitHandler {
    public Direction m_direction;

    public void OnPointerDown(PointerEventData data)
    {
        SingletonBehaviour<PlayerCar>.Instance.OnInputDown(m_direction);
    }

    public void OnPointerUp(PointerEventData data)
    {
        SingletonBehaviour<PlayerCar>.Instance.OnInputUp(m_direction);
    }

    /// <summary>
    /// Entering counts as a press and leaving counts as a release, so sliding a held pointer onto
    /// or off the image starts or stops that direction without a new tap.
    /// </summary>
    public void OnPointerEnter(PointerEventData data)
    {
        SingletonBehaviour<PlayerCar>.Instance.OnInputDown(m_direction);
    }

    public void OnPointerExit(PointerEventData data)
    {
        SingletonBehaviour<PlayerCar>.Instance.OnInputUp(m_direction);
    }
}

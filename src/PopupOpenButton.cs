/*
 * Clicking the attached Button asks the scene's PopupManager to open the assigned popup, which the
 * manager may refuse.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class PopupOpenButton : MonoBehaviour
{
	[Header("Drag any Popup from the scene here")]
	public Popup m_popup;

	PopupManager m_popupManager;


	void Start()
	{
		m_popupManager = FindObjectOfType<PopupManager>();
		GetComponent<Button>().onClick.AddListener(OpenPopup);
	}

	void OpenPopup()
	{
		m_popupManager.OpenPopup(m_popup);
	}
}

/*
 * Makes the attached Button close the topmost popup through the scene's PopupManager when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class PopupCloseButton : MonoBehaviour
{
	PopupManager m_popupManager;

	void Start()
	{
		m_popupManager = FindObjectOfType<PopupManager>();
		GetComponent<Button>().onClick.AddListener(Close);
	}

	void Close()
	{
		m_popupManager.CloseTopPopup();
	}
}

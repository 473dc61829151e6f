/*
 * Appends each Unity log message on a new line to a Text while enabled; Toggle shows or hides the
 * content object.
 */
using UnityEngine;
using UnityEngine.UI;
public class DebugLogVisual : MonoBehaviour {

	public GameObject m_content;
	private bool m_isActive;

	public Text m_text;

	void OnEnable()
	{
		Application.logMessageReceived += HandleLog;
	}

	void OnDisable()
	{
		Application.logMessageReceived -= HandleLog;
	}

	public void Toggle(){
		// Starts false, so the first call shows m_content.
		m_isActive = !m_isActive;
		m_content.SetActive (m_isActive);
	}
	void HandleLog(string log, string stack, LogType type)
	{
		m_text.text += "\n";
		m_text.text += log;
	}



	

}

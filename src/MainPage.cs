/*
 * Shows and hides the main page's bottom buttons by playing named clips on one Animation
 * component, and toggles the racing button. MainMenu calls ShowButtons and HideButtons from
 * ShowMainPage and HideMainPage.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainPage : MonoBehaviour
{
	

	public Animation m_bottomButtonsAnimator;

	public AnimationClip m_animBottomButtonsAppear;
	public AnimationClip m_animBottomButtonsDisappear;

	public GameObject m_buttonRacing;

	Coroutine m_buttonsIdleRoutine;

	
	void Start()
	{
	}

	public void ShowButtons()
	{
		Debug.Log("wq debug MainPage::ShowButtons method executed...");
		m_bottomButtonsAnimator.Play(m_animBottomButtonsAppear.name);
	}

	public void HideButtons()
	{
		Debug.Log("wq debug MainPage::HideButtons method executed, this.m_animBottomButtonsDispatcher.name=" + this.m_animBottomButtonsDisappear.name);
		
		m_bottomButtonsAnimator.Play(m_animBottomButtonsDisappear.name);
	}
	

	/// <summary>
	/// SetActive hides the racing button's whole GameObject, not just its interaction.
	/// </summary>
	public void SetRacingButton(bool enabled)
	{
		Debug.Log("wq debug MainPage::ShowButtons method executed, enabled=" + enabled.ToString());
		m_buttonRacing.SetActive(enabled);
	}

	
}

/*
 * Settings popup that drives purchase restoring and the sign-in buttons. RestorePurchases asks
 * IAPManager to restore and swaps the buttons panel for a restoring panel. IAPManager's success or
 * failure event then swaps in the matching result panel and starts a two-second routine that calls
 * Open again, which resets the popup to the buttons panel. Close stops that routine so a closed
 * popup is not reopened.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SettingsPopup : Popup
{
	public GameObject restorePurchasesButton;
	public GameObject signInGoogleButton;
	public GameObject signOutGoogleButton;
	[Space(20)]
	public GameObject m_buttonsContent;
	public GameObject m_restoringContent;
	public GameObject m_restoreSuccessContent;
	public GameObject m_restoreFailedContent;

	/// <summary>
	/// Holds the latest wait-then-reopen coroutine so that Close can stop it; both restore result
	/// handlers set it.
	/// </summary>
	private Coroutine m_restoreRoutine;

	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable keeps restore result events away from an
	/// inactive popup.
	/// </summary>
	private void OnEnable()
	{
		
		Debug.Log ("wq debug SettingsPopup::OnEnable method executed...");
		IAPManager.OnRestoredPurchases += OnRestoredPurchases;
		IAPManager.OnRestoredFailed += OnRestoredFailed;
		
	}

	private void OnDisable()
	{
		Debug.Log ("wq debug SettingsPopup::OnDisable method executed...");
		IAPManager.OnRestoredPurchases -= OnRestoredPurchases;
		IAPManager.OnRestoredFailed -= OnRestoredFailed;
	}

	public override void Open ()
	{
		Debug.Log ("wq debug SettiongsPopup::Open method executed...,Social.localUser.authenticated="+Social.localUser.authenticated);
		// Each Open starts from the buttons panel with all three restore panels hidden, so the
		// reopen after a restore result lands back on the buttons.
		m_buttonsContent.SetActive(true);
		m_restoringContent.SetActive(false);
		m_restoreSuccessContent.SetActive(false);
		m_restoreFailedContent.SetActive(false);
		m_content.SetActive(true);
		base.Open();
		// Find sees only active objects, so a reopen finds none of those an earlier open hid.
		GameObject.Find ("ButtonRestorePurchases")?.SetActive (false);
		GameObject.Find ("ButtonAchievements")?.SetActive (false);
		GameObject.Find ("ButtonLeaderboards")?.SetActive (false);
		GameObject.Find ("ButtonSignInToGoogle")?.SetActive (false);
		GameObject.Find ("PrivacyPolicyButton")?.SetActive (false);
		GameObject.Find ("ButtonIAPStore")?.SetActive (false);
		// The restore button is hidden on every open, whatever the sign-in state.
		restorePurchasesButton.SetActive (false);
		// A signed-in user sees neither the sign-in nor the sign-out button and the method ends
		// here; otherwise only the sign-in button is hidden and the sign-out button keeps its
		// state.
		if (Social.localUser.authenticated){
			signInGoogleButton.SetActive (false);
			signOutGoogleButton.SetActive (false);
			return;
		} else 	{
			signInGoogleButton.SetActive (false);
		}
		Text[] textArray=m_content.GetComponentsInChildren<Text>();
		for (int i = 0; i < textArray.Length; i++) {
			Debug.Log("wq debug SettiongsPopup::Open method executed text name="+textArray[i].name+", txt="+textArray[i].text);
			textArray[i].text="";
		}
	}

	public override void Close()
	{
		Debug.Log ("wq debug SettiongsPopup::Close method executed...,this.m_restoreRoutine="+this.m_restoreRoutine+", this.m_restoreRoutine="+m_restoreRoutine);
		if (m_restoreRoutine != null)
			StopCoroutine(m_restoreRoutine);

		base.Close();
	}

	public void RestorePurchases()
	{
		Debug.Log ("wq debug SettiongsPopup::RestorePurchases method executed...");
		SingletonBehaviour<IAPManager>.Instance.RestorePurchases();

		// The restoring panel stays up until IAPManager raises one of the two result events.
		m_buttonsContent.SetActive(false);
		m_restoringContent.SetActive(true);
	}

	private void OnRestoredPurchases()
	{
		Debug.Log ("wq debug SettiongsPopup::OnRestoredPurchases method executed...");
		m_restoringContent.SetActive(false);
		m_restoreSuccessContent.SetActive(true);
		// The success panel shows for two seconds, then AfterRestoreProcess reopens the popup on
		// its buttons panel.
		m_restoreRoutine = StartCoroutine(AfterRestoreProcess());
	}

	private void OnRestoredFailed()
	{
		Debug.Log ("wq debug SettiongsPopup::OnRestoredFailed method executed...");
		m_restoringContent.SetActive(false);
		m_restoreFailedContent.SetActive(true);
		// Same two-second display and reopen as on the success path.
		m_restoreRoutine = StartCoroutine(AfterRestoreProcess());
	}

	private IEnumerator AfterRestoreProcess()
	{
		Debug.Log ("wq debug SettiongsPopup::AfterRestoreProcess method executed...");
		yield return new WaitForSeconds(2f);
		Open();
	}
	/// <summary>
	/// Swaps to the sign-out button, though a later Open hides both buttons for a signed-in user.
	/// </summary>
	public void HideGoogleSignInButton(){
		Debug.Log ("wq debug SettiongsPopup::HideGoogleSignInButton method executed...");
		signInGoogleButton.SetActive (false);
		signOutGoogleButton.SetActive (true);
	}
	/// <summary>
	/// Shows sign-in and hides sign-out, while a later Open hides the sign-in button again.
	/// </summary>
	public void ShowGoogleSignInButton(){
		Debug.Log ("wq debug SettiongsPopup::ShowGoogleSignInButton method executed...");
		signInGoogleButton.SetActive (true);
		signOutGoogleButton.SetActive (false);
	}
	/// <summary>
	/// Opens the privacy policy page through Application.OpenURL.
	/// </summary>
	public void PrivacyPolicyButton(){
		Debug.Log ("wq debug SettiongsPopup::PrivacyPolicyButton method executed...");
		//iubenda
		Application.OpenURL("https://www.iubenda.com/privacy-policy/00000000");
	}
}

/*
 * Runs the main menu scene. Start adjusts touch input and starts an endless background-camera
 * zoom. Over the next frames it may open the dash purchase popup and the rate-this-app page. Each
 * frame, Update ties the background camera's x position to the level-selection scroll and sends
 * Escape to the quit popup only when no tracked menu is open. Opening character selection or the
 * racing menu switches both menu cameras off, and closing turns them back on; character
 * selection's close arrives through a static event subscribed in OnEnable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GooglePlayGames;
using ALVORIA.CrossPromotion;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class MainMenu : SingletonBehaviour<MainMenu>
{
	public static LevelDefinition NextLevel;
	public MainPage MainPage;
	public LevelSelection LevelSelection;
	public MainMenuCurrencyHUD CurrencyHUD;
	public RateThisAppPage RateThisAppPage;
	public CrossPromotionInterstitial CrossPromo;
	private PopupManager m_popupManager;

	
	public ParticleSystem m_scParticle;
	public SettingsPopup settingsPopup;
	public QuitPopup quitPopup;
	public RectTransform[] rectTransformExtras;

	public GameObject m_inputDisabler;

	public Camera m_sceneCamera;
	public float m_cameraPosMultiplier;
	private Camera m_mainCam;

	private float m_startZPosition;
	public float m_endZPosition;
	public float m_bgCameraSpeed;



	
	private IEnumerator Start()
	{
		Debug.Log("wq debug MainMenu::Start method executed...");
		GameObject.Find("ButtonSpinner").SetActive(false);
		Input.multiTouchEnabled = false;
		int defaultThreshold = EventSystem.current.pixelDragThreshold;
		// Scales the drag threshold by screen density relative to 160 dpi but never lowers it. For
		// example, a default of 10 at 320 dpi gives max(10, 20) = 20. An unknown dpi of 0 keeps
		// the default.
		EventSystem.current.pixelDragThreshold = Mathf.Max(defaultThreshold, (int)(defaultThreshold * Screen.dpi / 160f));

		// Captured before ZoomInOut starts, because that coroutine lerps between this value and
		// m_endZPosition.
		m_startZPosition = m_sceneCamera.transform.position.z;
		StartCoroutine(ZoomInOut());

		m_mainCam = GetComponent<Camera>();
		m_popupManager = GetComponent<PopupManager>();
		SpinnerPage.Instance.Initialize();

		// Waiting a frame lets the pages initialized above settle before any popup opens.
		yield return null;

		// Show dash spinner
		if (SaveData.HasDashLevelCompleted() && !SaveData.HasDashAdBeenShown() && !SaveData.IsDashPurchased())
		{
			InAppPurchasePage.Instance.OpenDashPopup();
		}

		yield return null;

		// Show Rate This App
		if (SaveData.GetLevelPlayCount() >= 40 && SaveData.GetRateThisAppShown() == false)
		{
			RateThisAppPage.Open();
			// Storing the flag keeps the page from opening again, since the check above requires
			// it to be unset.
			SaveData.SaveRateThisAppShown();
		}

		yield return new WaitForSeconds(1f);
	}
	
	private void Update()
	{
		UpdateSceneCameraX();

		if (Input.GetKeyDown(KeyCode.Escape)) //in vs is "quit" in android is "esc"
		{
			PressedBackButton();
		}
	}
	
	//This method is called after press the real (ANDROID) back button of the device.
	private void PressedBackButton()
	{
		Debug.Log("wq debug MainMenu::PressedBackButton method executed...");
		bool noMenuOpen = CheckOpenMenus();
		//if no other menu is open, ask whether to quit the game
		if (noMenuOpen == true)
		{
			quitPopup.Open();
		}

	}
	
	/// <summary>
	/// Returns true only when none of the three pages' content and none of the extra RectTransforms
	/// is active. Every check runs, with no early exit. An empty extras array leaves the decision
	/// to the three pages.
	/// </summary>
	private bool CheckOpenMenus()
	{
		bool result = true;

		if (CharacterSelectionPage.Instance.m_content.activeInHierarchy == true)
		{
			result = false;
		}

		if (SpinnerPage.Instance.m_content.activeInHierarchy == true)
		{
			result = false;
		}

		if (InAppPurchasePage.Instance.m_content.activeInHierarchy == true)
		{
			result = false;
		}

		foreach (RectTransform rectTransform in rectTransformExtras)
		{
			if (rectTransform.transform.gameObject.activeInHierarchy == true)
			{
				result = false;
			}
		}

		return result;
	}

	private void OnEnable()
	{
		Debug.Log("wq debug MainMenu::OnEnable method executed...");
		CharacterSelectionPage.OnPageClosed += CloseCharacterSelection;
		CrossPromotion.OnInitialized += ShowCrossPromo;
	}

	private void OnDisable()
	{
		
		Debug.Log("wq debug MainMenu::OnDisable method executed...");
		CharacterSelectionPage.OnPageClosed -= CloseCharacterSelection;
		CrossPromotion.OnInitialized -= ShowCrossPromo;
	}
	/// <summary>
	/// Runs when CrossPromotion raises OnInitialized. Opens the interstitial only if it is enabled
	/// and the player has not bought an in-app purchase.
	/// </summary>
	private void
		ShowCrossPromo()
	{
		Debug.Log("wq debug MainMenu::OnDisable ShowCrossPromo executed...");
		if (CrossPromotion.InterstitialEnabled && SaveData.HasBoughtIAP() == false)
		{
			m_popupManager.OpenPopup(CrossPromo, false);
			Debug.Log("Opening Cross Promo Interstitial...");
		}
	}

	private void UpdateSceneCameraX()
	{
		var position = m_sceneCamera.transform.position;
		// Maps scroll progress across all snap screens onto x. For example, 0.5 normalized × 4
		// screens × multiplier 2 = 4.
		position.x = LevelSelection.ScrollRect.horizontalNormalizedPosition * LevelSelection.ScrollSnap.ScreenCount * m_cameraPosMultiplier;
		m_sceneCamera.transform.position = position;
	}

	/// <summary>
	/// The disabler object is active while input is disabled, so the argument is inverted.
	/// </summary>
	public void SetInput(bool enabled)
	{
		m_inputDisabler.SetActive(!enabled);
	}

	public void ShowMainPage(bool showHud = true)
	{
		Debug.Log("wq debug MainMenu::ShowMainPage method executed..., showHud=" + showHud.ToString());
		if (showHud) CurrencyHUD.Show();
		MainPage.ShowButtons();
	}

	public void HideMainPage(bool hideHud = true)
	{
		Debug.Log("wq debug MainMenu::HideMainPage method executed..., hideHud=" + hideHud.ToString());
		if (hideHud) CurrencyHUD.Hide();
		MainPage.HideButtons();
	}

	public void OpenRacingMenu()
	{
		Debug.Log("wq debug MainMenu::OpenRacingMenu method executed...");
		// Both cameras stay off until CloseRacingMenu re-enables them.
		m_mainCam.enabled = false;
		m_sceneCamera.GetComponent<Camera>().enabled = false;
	}

	public void CloseRacingMenu()
	{
		Debug.Log("wq debug MainMenu::CloseRacingMenu method executed...");
		m_mainCam.enabled = true;
		m_sceneCamera.GetComponent<Camera>().enabled = true;
	}


	public static System.Action OnBack;

	public void OpenCharacterSelection()
	{
		Debug.Log("wq debug MainMenu::OpenCharacterSelection method executed...");
		m_mainCam.enabled = false;
		m_sceneCamera.GetComponent<Camera>().enabled = false;
		// Fog and both cameras are restored in CloseCharacterSelection, which the page triggers
		// through OnPageClosed.
		RenderSettings.fog = false;
		CharacterSelectionPage.Instance.Open();
	}

	public void CloseCharacterSelection()
	{
		Debug.Log("wq debug MainMenu::CloseCharacterSelection method executed...");
		m_mainCam.enabled = true;
		m_sceneCamera.GetComponent<Camera>().enabled = true;
		RenderSettings.fog = true;
	}
	/// <summary>
	/// Eases z from the start position to m_endZPosition and back with SmoothStep, each leg lasting
	/// about 1/m_bgCameraSpeed seconds; a speed of 0.5 gives 2 seconds per leg. If the speed is 0,
	/// time never advances and the first loop never ends.
	/// </summary>
	IEnumerator ZoomInOut()
	{
		Debug.Log("wq debug MainMenu::ZoomInOut method executed...");
		float time = 0f;
		while (time <= 1F)
		{
			float t = Mathf.SmoothStep(0f, 1f, time);

			Vector3 tempPosition = m_sceneCamera.transform.position;
			tempPosition.z = Mathf.Lerp(m_startZPosition, m_endZPosition, t);
			m_sceneCamera.transform.position = tempPosition;


			time += Time.deltaTime * m_bgCameraSpeed;
			yield return null;
		}

		time = 0f;
		while (time <= 1F)
		{
			float t = Mathf.SmoothStep(0f, 1f, time);

			Vector3 tempPosition = m_sceneCamera.transform.position;
			tempPosition.z = Mathf.Lerp(m_endZPosition, m_startZPosition, t);
			m_sceneCamera.transform.position = tempPosition;


			time += Time.deltaTime * m_bgCameraSpeed;
			yield return null;
		}
		// Starting a fresh coroutine at the end makes the zoom repeat for as long as this
		// behaviour runs its coroutines.
		StartCoroutine(ZoomInOut());
	}
	
	public void PlaySCParticle()
	{
		Debug.Log("wq debug MainMenu::PlaySCParticle method executed...");
		m_scParticle.Play();
	}

	public void SignInGooglePlay()
	{
		Debug.Log("wq debug MainMenu::SignInGooglePlay method executed...");
		// An already signed-in user returns here without touching the stored choice.
		if (Social.localUser.authenticated)
		{
			return;
		}
			
		Social.localUser.Authenticate(success =>
		{
			if (success)
			{
				Debug.Log("Authentication successful");

				// A success records "true" and a failure "false", whether or not a choice was stored.
				PlayerPrefs.SetString("AuthenticationChoise", "true");
				settingsPopup.HideGoogleSignInButton();
			}
			else
			{
				Debug.Log("Authentication failed");
				PlayerPrefs.SetString("AuthenticationChoise", "false");
			}
		});
	}

	public void SignOutGooglePlay()
	{
		Debug.Log("wq debug MainMenu::SignOutGooglePlay method executed...");
		// Signing out records "false" and shows the sign-in button again, undoing what a
		// successful sign-in set.
		PlayGamesPlatform.Instance.SignOut();
		PlayerPrefs.SetString("AuthenticationChoise", "false");
		settingsPopup.ShowGoogleSignInButton();
	}
}

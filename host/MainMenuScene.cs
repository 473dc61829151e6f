// The "MainMenu" scene: the menu's camera with MainMenu and PopupManager, the main page's
// buttons, the coin HUD, the star indicator, the level selection, the popups (settings, quit,
// rate this app, cross-promotion), the per-scene AudioManager and the shared pages.
using System.Linq;
using ALVORIA.CrossPromotion;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace Host
{
	public static partial class Scenes
	{
		static AnimationClip Clip(string name, float length) => new AnimationClip { name = name, length = length };

		/// <summary>An Animation holding the given clips (the scripts play them by name).</summary>
		static Animation Animator(GameObject go, params AnimationClip[] clips)
		{
			var animation = go.AddComponent<Animation>();
			animation.playAutomatically = false;
			foreach (AnimationClip clip in clips) animation.AddClip(clip, clip.name);
			return animation;
		}

		static T Popup<T>(string name, Transform parent) where T : Popup
		{
			var popup = Add<T>(name, parent);
			popup.m_content = Make("Content", popup.transform, typeof(RectTransform));
			popup.m_appearAnimation = Clip(name + "Appear", 0.25f);
			popup.m_disappearAnimation = Clip(name + "Disappear", 0.25f);
			popup.m_animator = popup.gameObject.AddComponent<Animation>();
			return popup;
		}

		static void MainMenuScene()
		{
			Add<EventSystem>("EventSystem");
			var audio = Add<AudioManager>("AudioManager");
			audio.m_dontDestroyOnLoad = false;

			var menu = Make("MainMenu", null, typeof(Camera), typeof(PopupManager)).AddComponent<MainMenu>();
			menu.m_dontDestroyOnLoad = false;
			menu.m_sceneCamera = Add<Camera>("SceneCamera");
			menu.m_sceneCamera.transform.position = new Vector3(0f, 2f, -10f);
			menu.m_endZPosition = -8f;
			menu.m_bgCameraSpeed = 0.1f;
			menu.m_cameraPosMultiplier = 2f;

			Transform canvas = Make("Canvas").transform;
			menu.m_inputDisabler = Make("InputDisabler", canvas);
			menu.m_inputDisabler.SetActive(false);
			menu.m_scParticle = Add<ParticleSystem>("SCParticle", canvas);

			var hud = Add<MainMenuCurrencyHUD>("CurrencyHUD", canvas);
			hud.m_appearClip = Clip("CurrencyHUDAppear", 0.25f);
			hud.m_disappearclip = Clip("CurrencyHUDDisappear", 0.25f);
			hud.m_animator = Animator(hud.gameObject, hud.m_appearClip, hud.m_disappearclip);
			Add<ResourceIndicator>("SCIndicator", hud.transform).m_text = Add<Text>("SCText", hud.transform);

			var stars = Add<StarsIndicator>("StarsIndicator", canvas);
			stars.m_currentStarsText = Add<Text>("CurrentStarsText", stars.transform);
			stars.m_maxStarsText = Add<Text>("MaxStarsText", stars.transform);

			global::SpinnerPage spinner = SpinnerPage(null);
			global::InAppPurchasePage store = InAppPurchasePage(null);
			global::CharacterSelectionPage characters = CharacterSelectionPage(null);
			global::RacingMenu racing = RacingMenu(null);

			menu.MainPage = MainPage(canvas, menu, spinner, racing);
			menu.LevelSelection = LevelSelectionScreens(canvas);
			menu.settingsPopup = Settings(canvas, menu);

			menu.quitPopup = Popup<QuitPopup>("QuitPopup", canvas);
			Button("ButtonQuit", menu.quitPopup.m_content.transform, menu.quitPopup.Quit);
			Button("ButtonCloseQuit", menu.quitPopup.m_content.transform, menu.quitPopup.Close);

			menu.RateThisAppPage = Popup<RateThisAppPage>("RateThisAppPage", canvas);
			Button("ButtonCloseRateThisApp", menu.RateThisAppPage.m_content.transform, menu.RateThisAppPage.Close);

			menu.CrossPromo = Popup<CrossPromotionInterstitial>("CrossPromotionInterstitial", canvas);
			var item = menu.CrossPromo.m_crossPromotionItem = Add<CrossPromotionItem>("CrossPromotionItem", menu.CrossPromo.m_content.transform);
			item.m_buttonPrefab = Prefab("CrossPromotionButton", go =>
			{
				var link = go.AddComponent<CrossPromotionButton>();
				link.m_text = Add<Text>("Text", go.transform);
				go.AddComponent<Button>().onClick.AddListener(link.OnClick);
			});
			Button("ButtonCloseCrossPromo", menu.CrossPromo.m_content.transform, null).gameObject.AddComponent<PopupCloseButton>();

			// The open popups' contents: back opens the quit popup only when none of them shows.
			menu.rectTransformExtras = new[] { menu.settingsPopup, menu.quitPopup, menu.RateThisAppPage, (Popup)menu.CrossPromo }
				.Select(p => p.m_content.GetComponent<RectTransform>()).ToArray();

			Fill(menu.gameObject);
			Fill(canvas.gameObject);
			Fill(audio.gameObject);
		}

		/// <summary>The bottom bar: spinner, store, leaderboards, characters, settings and racing buttons.</summary>
		static MainPage MainPage(Transform canvas, MainMenu menu, global::SpinnerPage spinner, global::RacingMenu racing)
		{
			var page = Add<MainPage>("MainPage", canvas);
			page.m_animBottomButtonsAppear = Clip("BottomButtonsAppear", 0.25f);
			page.m_animBottomButtonsDisappear = Clip("BottomButtonsDisappear", 0.25f);
			page.m_bottomButtonsAnimator = Animator(page.gameObject, page.m_animBottomButtonsAppear, page.m_animBottomButtonsDisappear);
			Transform bar = page.transform;

			var spin = Button("ButtonSpinner", bar, null).gameObject.AddComponent<SpinnerOpenButton>();
			spin.GetComponent<Button>().onClick.AddListener(spin.OpenSpinnerPage);
			var storeButton = Button("ButtonIAPStore", bar, null).gameObject.AddComponent<ButtonOpenIAPStore>();
			storeButton.GetComponent<Button>().onClick.AddListener(storeButton.Open);
			Button("ButtonLeaderboards", bar, null).gameObject.AddComponent<SocialButton>().m_type = SocialButton.Type.Leaderboards;
			Button("ButtonCharacterSelection", bar, menu.OpenCharacterSelection);
			page.m_buttonRacing = Button("ButtonRacing", bar, racing.Open).gameObject;
			return page;
		}

		/// <summary>The level selection: a scroll snap whose screen 0 holds no episode, with its arrows.</summary>
		static LevelSelection LevelSelectionScreens(Transform canvas)
		{
			GameObject go = Make("LevelSelection", canvas);
			var scroll = go.AddComponent<HorizontalScrollSnap>().GetComponent<ScrollRect>();
			scroll.content = Make("Screens", go.transform, typeof(RectTransform)).GetComponent<RectTransform>();
			Make("Screen0", scroll.content);
			var selection = go.AddComponent<LevelSelection>();
			selection.m_arrowLeft = Button("ButtonArrowLeft", go.transform, selection.PreviousPage).gameObject;
			selection.m_arrowRight = Button("ButtonArrowRight", go.transform, selection.NextPage).gameObject;
			return selection;
		}

		/// <summary>The settings popup: audio mutes, restore, achievements, sign-in/out, privacy policy.</summary>
		static SettingsPopup Settings(Transform canvas, MainMenu menu)
		{
			var settings = Popup<SettingsPopup>("SettingsPopup", canvas);
			Transform content = settings.m_content.transform;
			settings.m_buttonsContent = Make("ButtonsContent", content);
			Transform buttons = settings.m_buttonsContent.transform;
			Button("ButtonMusic", buttons, null).gameObject.AddComponent<ButtonToggleAudioMute>().m_type = ButtonToggleAudioMute.Type.Music;
			Button("ButtonSFX", buttons, null).gameObject.AddComponent<ButtonToggleAudioMute>().m_type = ButtonToggleAudioMute.Type.SFX;
			settings.restorePurchasesButton = Button("ButtonRestorePurchases", buttons, settings.RestorePurchases).gameObject;
			Button("ButtonAchievements", buttons, null).gameObject.AddComponent<SocialButton>().m_type = SocialButton.Type.Achievements;
			settings.signInGoogleButton = Button("ButtonSignInToGoogle", buttons, menu.SignInGooglePlay).gameObject;
			settings.signOutGoogleButton = Button("ButtonSignOutFromGoogle", buttons, menu.SignOutGooglePlay).gameObject;
			Button("PrivacyPolicyButton", buttons, settings.PrivacyPolicyButton);
			Button("ButtonCloseSettings", content, null).gameObject.AddComponent<PopupCloseButton>();
			Button("ButtonSettings", canvas, null).gameObject.AddComponent<PopupOpenButton>().m_popup = settings;
			return settings;
		}
	}
}

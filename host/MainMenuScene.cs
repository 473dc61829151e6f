// The "MainMenu" scene: the menu's camera with MainMenu and PopupManager, the main page's
// buttons, the coin HUD, the star indicator, the level selection, the popups (settings, quit,
// rate this app, cross-promotion, more games), the per-scene AudioManager and the shared pages.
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
		/// <summary>
		/// The clip has only a name and a length. No curves are set, so playing it changes nothing.
		/// </summary>
		static AnimationClip Clip(string name, float length) => new AnimationClip { name = name, length = length };

		/// <summary>An Animation holding the given clips (the scripts play them by name).</summary>
		static Animation Animator(GameObject go, params AnimationClip[] clips)
		{
			// With playAutomatically false, the Animation does not play a default clip on start.
			// Each clip is registered under its own name; with no clips the Animation starts
			// empty.
			var animation = go.AddComponent<Animation>();
			animation.playAutomatically = false;
			foreach (AnimationClip clip in clips) animation.AddClip(clip, clip.name);
			return animation;
		}

		/// <summary>
		/// The clip names come from the popup's name, so "QuitPopup" gets QuitPopupAppear and
		/// QuitPopupDisappear.
		/// </summary>
		static T Popup<T>(string name, Transform parent) where T : Popup
		{
			var popup = Add<T>(name, parent);
			// Content is made with a RectTransform, which the back-key array in MainMenuScene
			// looks up on each popup's content.
			popup.m_content = Make("Content", popup.transform, typeof(RectTransform));
			popup.m_appearAnimation = Clip(name + "Appear", 0.25f);
			popup.m_disappearAnimation = Clip(name + "Disappear", 0.25f);
			popup.m_animator = popup.gameObject.AddComponent<Animation>();
			return popup;
		}

		/// <summary>
		/// The top-level pages are made before MainPage so that it can wire racing.Open, and so the
		/// close-button search near the end can reach them.
		/// </summary>
		static void MainMenuScene()
		{
			Add<EventSystem>("EventSystem");
			var audio = Add<AudioManager>("AudioManager");
			audio.m_dontDestroyOnLoad = false;

			var menu = Make("MainMenu", null, typeof(Camera), typeof(PopupManager)).AddComponent<MainMenu>();
			menu.m_dontDestroyOnLoad = false;
			// SceneCamera is a separate top-level camera at (0, 2, -10). With m_endZPosition at
			// -8, the end lies 2 units further along z.
			menu.m_sceneCamera = Add<Camera>("SceneCamera");
			menu.m_sceneCamera.transform.position = new Vector3(0f, 2f, -10f);
			menu.m_endZPosition = -8f;
			menu.m_bgCameraSpeed = 0.1f;
			menu.m_cameraPosMultiplier = 2f;

			Transform canvas = Make("Canvas").transform;
			// Made with a RectTransform and then hidden; the BackButtons added below use that
			// RectTransform as their overlap rectangle.
			menu.m_inputDisabler = Make("InputDisabler", canvas, typeof(RectTransform));
			menu.m_inputDisabler.SetActive(false);
			menu.m_scParticle = Add<ParticleSystem>("SCParticle", canvas);

			var hud = Add<MainMenuCurrencyHUD>("CurrencyHUD", canvas);
			hud.m_appearClip = Clip("CurrencyHUDAppear", 0.25f);
			hud.m_disappearclip = Clip("CurrencyHUDDisappear", 0.25f);
			hud.m_animator = Animator(hud.gameObject, hud.m_appearClip, hud.m_disappearclip);
			// The SC indicator's text is made on the HUD object, as a sibling of the indicator,
			// not as its child.
			Add<ResourceIndicator>("SCIndicator", hud.transform).m_text = Add<Text>("SCText", hud.transform);

			var stars = Add<StarsIndicator>("StarsIndicator", canvas);
			stars.m_currentStarsText = Add<Text>("CurrentStarsText", stars.transform);
			stars.m_maxStarsText = Add<Text>("MaxStarsText", stars.transform);

			// These four are built with no parent, outside the canvas, which is why the
			// close-button search below lists them by hand.
			var spinner = SpinnerPage(null);
			var store = InAppPurchasePage(null);
			var characters = CharacterSelectionPage(null);
			var racing = RacingMenu(null);
			// MainPage needs racing to wire its racing button. LevelSelection must exist before
			// rectTransformExtras reads its episode pages.
			menu.MainPage = MainPage(canvas, menu, racing);
			menu.LevelSelection = LevelSelectionScreens(canvas);
			// Settings takes menu for the Google sign-in and sign-out handlers.
			menu.settingsPopup = Settings(canvas, menu);

			menu.quitPopup = Popup<QuitPopup>("QuitPopup", canvas);
			// Both buttons sit in the popup's content and call the popup's own Quit and Close.
			Button("ButtonQuit", menu.quitPopup.m_content.transform, menu.quitPopup.Quit);
			Button("ButtonCloseQuit", menu.quitPopup.m_content.transform, menu.quitPopup.Close);

			menu.RateThisAppPage = Popup<RateThisAppPage>("RateThisAppPage", canvas);
			Button("ButtonCloseRateThisApp", menu.RateThisAppPage.m_content.transform, menu.RateThisAppPage.Close);
			var rate = Button("ButtonRate", menu.RateThisAppPage.m_content.transform, null).gameObject.AddComponent<ButtonOpenUrl>();
			// Both URLs are copied from ShareToServices.Instance at build time, so that instance
			// must already exist, and later changes to it do not reach the button.
			rate.m_urlIOS = ShareToServices.Instance.m_urlIOS;
			rate.m_urlAndroid = ShareToServices.Instance.m_urlAndroid;

			menu.CrossPromo = Popup<CrossPromotionInterstitial>("CrossPromotionInterstitial", canvas);
			var item = menu.CrossPromo.m_crossPromotionItem = Add<CrossPromotionItem>("CrossPromotionItem", menu.CrossPromo.m_content.transform);
			// The link prefab is kept in linkPrefab so the more-games items below reuse the same
			// link buttons.
			GameObject linkPrefab = item.m_buttonPrefab = Prefab("CrossPromotionButton", go =>
			{
				var link = go.AddComponent<CrossPromotionButton>();
				link.m_text = Add<Text>("Text", go.transform);
				// The Button is added after the CrossPromotionButton, and its listener calls that
				// prefab object's own OnClick.
				go.AddComponent<Button>().onClick.AddListener(link.OnClick);
			});
			Button("ButtonCloseCrossPromo", menu.CrossPromo.m_content.transform, null).gameObject.AddComponent<PopupCloseButton>();

			// The more-games page: one item per promoted game (its links on the same buttons), or the offline content.
			var games = Popup<CrossPromotionPage>("CrossPromotionPage", canvas);
			games.m_onlineContent = Make("OnlineContent", games.m_content.transform);
			games.m_offlineContent = Make("OfflineContent", games.m_content.transform);
			// Items go under the online content, so they show and hide with it.
			games.m_itemParent = Make("Items", games.m_onlineContent.transform).transform;
			games.m_itemPrefab = Prefab("CrossPromotionPageItem", go =>
			{
				// Each page item uses the interstitial's link prefab, and Fill runs on the item
				// once that field is set.
				go.AddComponent<CrossPromotionItem>().m_buttonPrefab = linkPrefab;
				Fill(go);
			});
			Button("ButtonCloseMoreGames", games.m_content.transform, null).gameObject.AddComponent<PopupCloseButton>();
			// Made on the canvas, outside the popup; its PopupOpenButton points at the more-games
			// popup.
			Button("ButtonMoreGames", canvas, null).gameObject.AddComponent<PopupOpenButton>().m_popup = games;

			// The open popups' and pages' contents that MainMenu does not check itself: back opens the quit popup only when none of them shows.
			menu.rectTransformExtras = new Popup[] { menu.settingsPopup, menu.quitPopup, menu.RateThisAppPage, menu.CrossPromo, games }.Select(p => p.m_content)
				.Concat(menu.LevelSelection.GetComponentsInChildren<global::EpisodePage>(true).Select(e => e.m_prewarmContent)).Append(racing.m_content)
				.Select(c => c.GetComponent<RectTransform>()).ToArray();

			// Each page's close button is pressed by the back key too, unless the input disabler shows over it.
			string[] closes = { "ButtonCloseSettings", "ButtonCloseSpinner", "ButtonCloseStore", "ButtonCloseDash", "ButtonCloseCharacterSelection", "ButtonCloseRacing", "ButtonClosePrewarm", "ButtonCloseMoreGames" };
			// Searching the canvas alone would miss the four parentless pages, and passing true
			// also searches inactive children. A name in closes that matches no button is passed
			// over. The quit, rate and cross-promo close buttons are not listed, so they get no
			// BackButton.
			foreach (Button close in new Component[] { canvas, spinner, store, characters, racing }.SelectMany(c => c.GetComponentsInChildren<Button>(true)).Where(b => closes.Contains(b.name)))
				close.gameObject.AddComponent<BackButton>().overlapRect = menu.m_inputDisabler.GetComponent<RectTransform>();

			// Runs last on the canvas and the audio manager, after every reference above is set.
			Fill(canvas.gameObject);
			Fill(audio.gameObject);
		}

		/// <summary>The bottom bar: spinner, store, leaderboards, characters and racing buttons.</summary>
		static MainPage MainPage(Transform canvas, MainMenu menu, global::RacingMenu racing)
		{
			var page = Add<MainPage>("MainPage", canvas);
			page.m_animBottomButtonsAppear = Clip("BottomButtonsAppear", 0.25f);
			page.m_animBottomButtonsDisappear = Clip("BottomButtonsDisappear", 0.25f);
			// Both bottom-bar clips go on the page's own Animation, since the bar is the page
			// object itself.
			page.m_bottomButtonsAnimator = Animator(page.gameObject, page.m_animBottomButtonsAppear, page.m_animBottomButtonsDisappear);
			Transform bar = page.transform;

			// The open-spinner script sits on the bar, which stays active: SpinnerPage.Initialize finds it with
			// FindObjectOfType after MainMenu.Start has hidden ButtonSpinner, and a spin uses it unchecked.
			var spin = page.gameObject.AddComponent<SpinnerOpenButton>();
			// The spinner button is made on the bar and calls spin.OpenSpinnerPage.
			// FreeSpinNotification is a child of that button, so it hides with it.
			spin.m_freeSpinNotification = Make("FreeSpinNotification", Button("ButtonSpinner", bar, spin.OpenSpinnerPage).transform);
			var storeButton = Button("ButtonIAPStore", bar, null).gameObject.AddComponent<ButtonOpenIAPStore>();
			// Button is called with no handler, so the Open listener is added once the
			// ButtonOpenIAPStore exists.
			storeButton.GetComponent<Button>().onClick.AddListener(storeButton.Open);
			Button("ButtonLeaderboards", bar, null).gameObject.AddComponent<SocialButton>().m_type = SocialButton.Type.Leaderboards;
			// The character button calls menu.OpenCharacterSelection, and the preview component
			// keeps its CharacterNode child.
			var preview = Button("ButtonCharacterSelection", bar, menu.OpenCharacterSelection).gameObject.AddComponent<CharacterSelectionButton>();
			preview.m_characterNode = Make("CharacterNode", preview.transform).transform;
			// Of the bar's buttons, only the racing button is kept on the page, as a GameObject.
			page.m_buttonRacing = Button("ButtonRacing", bar, racing.Open).gameObject;
			return page;
		}

		/// <summary>The level selection: a scroll snap whose screen 0 holds no episode, then one EpisodePage per story episode.</summary>
		static LevelSelection LevelSelectionScreens(Transform canvas)
		{
			GameObject go = Make("LevelSelection", canvas);
			// GetComponent finds the ScrollRect that adding HorizontalScrollSnap brings with it.
			// Without one, scroll would be null and the next line would throw.
			var scroll = go.AddComponent<HorizontalScrollSnap>().GetComponent<ScrollRect>();
			scroll.content = Make("Screens", go.transform, typeof(RectTransform)).GetComponent<RectTransform>();
			Make("Screen0", scroll.content);
			// Enum.GetValues returns the IDs sorted by numeric value, so the episode pages follow
			// that order after Screen0.
			foreach (EpisodeDefinitions.StoryEpisodeID id in System.Enum.GetValues(typeof(EpisodeDefinitions.StoryEpisodeID)))
				EpisodePage(scroll.content, id);
			// LevelSelection is added after the screens exist; the arrows call its PreviousPage
			// and NextPage.
			var selection = go.AddComponent<LevelSelection>();
			selection.m_arrowLeft = Button("ButtonArrowLeft", go.transform, selection.PreviousPage).gameObject;
			selection.m_arrowRight = Button("ButtonArrowRight", go.transform, selection.NextPage).gameObject;
			return selection;
		}

		static void EpisodePage(Transform screens, EpisodeDefinitions.StoryEpisodeID id)
		{
			EpisodeDefinition episode = EpisodeDefinitions.GetStoryEpisodeDefinition(id);
			// Named by the definition's Index, so an episode with Index 2 gives Episode2, and
			// ButtonUnlockEpisode2 below.
			var page = Add<global::EpisodePage>("Episode" + episode.Index, screens);
			page.m_episode = id;
			Transform t = page.transform;
			page.m_episodeTopics = new[] { Add<Text>("Topic", t) };

			// The idle clip loops and is also the default clip. PageSwitch plays once, and its
			// default clip is fetched back by name from the Animation.
			var idle = Clip("EpisodeIdle01", 2f);
			idle.wrapMode = WrapMode.Loop;
			page.m_idleAnimator = Animator(Make("Idle", t), idle);
			page.m_idleAnimator.clip = idle;
			page.m_pageSwitchAnimator = Animator(Make("PageSwitch", t), Clip("PageSwitch", 0.2f));
			page.m_pageSwitchAnimator.clip = page.m_pageSwitchAnimator.GetClip("PageSwitch");

			page.m_levelContent = Make("LevelContent", t);
			page.m_levelsParent = Make("Levels", page.m_levelContent.transform);
			// Makes one LevelButton per level definition of the episode; an episode with no levels
			// gets none.
			int levels = LevelDefinitions.GetLevelDefinitionsFromEpisode(episode).Count;
			for (int i = 0; i < levels; i++) LevelButton(page.m_levelsParent.transform);

			// Made with a RectTransform, which the back-key array in MainMenuScene reads, and
			// hidden until the page shows it.
			page.m_prewarmContent = Make("PrewarmContent", t, typeof(RectTransform));
			page.m_prewarmContent.SetActive(false);
			page.m_prewarmTopic = Add<Text>("PrewarmTopic", page.m_prewarmContent.transform);
			Button("ButtonPlay", page.m_prewarmContent.transform, page.Play);
			Button("ButtonClosePrewarm", page.m_prewarmContent.transform, page.ClosePrewarm);
			// Found by EpisodePage.Start among active children only, so the missions sit beside the prewarm content.
			page.m_missionsParent = Make("Missions", t);
			// n runs from 1 to 3, so the names are Mission1, MissionText1 and so on, unlike the
			// in-game loop, which counts from 0.
			for (int i = 1; i <= 3; i++) MissionItem(page.m_missionsParent.transform, i);

			// The unlockable and locked contents both stay active here.
			page.m_unlockableContent = Make("UnlockableContent", t);
			page.m_currentStarsText = Add<Text>("CurrentStars", page.m_unlockableContent.transform);
			page.m_requiredStarsText = Add<Text>("RequiredStars", page.m_unlockableContent.transform);
			page.m_priceText = Add<Text>("Price", page.m_unlockableContent.transform);
			Button("ButtonUnlockEpisode" + episode.Index, page.m_unlockableContent.transform, page.UnlockViaSC);
			page.m_lockedContent = Make("LockedContent", t);
		}

		static void LevelButton(Transform levels)
		{
			// Made with no handler; Open is wired once the LevelButton script exists.
			GameObject go = Button("LevelButton", levels, null).gameObject;
			var button = go.AddComponent<global::LevelButton>();
			go.GetComponent<Button>().onClick.AddListener(button.Open);
			button.m_lvlNumberTexts = Add<Text>("Number", go.transform);
			button.m_contentLocked = Make("Locked", go.transform);
			button.m_contentUnlocked = Make("Unlocked", go.transform);
			button.m_unlockEffectPrefab = Prefab("LevelUnlockEffect", fx => fx.AddComponent<ParticleSystem>());
			// There are always three stars, each with a hidden Active child and a visible Deactive
			// child, so all start in their inactive look.
			button.m_levelButtonStars = new LevelButtonStar[3];
			for (int i = 0; i < 3; i++)
			{
				var star = button.m_levelButtonStars[i] = Add<LevelButtonStar>("Star" + (i + 1), go.transform);
				star.m_active = Make("Active", star.transform);
				star.m_active.SetActive(false);
				star.m_deactive = Make("Deactive", star.transform);
			}
		}

		static void MissionItem(Transform missions, int n)
		{
			var item = Add<MissionUIItem>("Mission" + n, missions);
			item.m_descText = new[] { Add<Text>("MissionText" + n, item.transform) };
			item.m_descIcon = new[] { Add<Image>("MissionIcon" + n, item.transform) };
			item.m_descCount = new[] { Add<Text>("MissionCount" + n, item.transform) };
			item.m_contentAchieved = Make("MissionDone" + n, item.transform);
			item.m_contentNotAchieved = Make("MissionNotDone" + n, item.transform);
		}

		/// <summary>The overlay that SceneController instantiates from Resources "LoadingScreen".</summary>
		static GameObject LoadingScreen() => Prefab("LoadingScreen", go =>
		{
			var screen = go.AddComponent<global::LoadingScreen>();
			// The background Image is on the screen's root object itself.
			screen.m_bg = go.AddComponent<Image>();
			// These are RGB values; Color's three-argument constructor sets alpha to 1.
			screen.m_bgColors = new[] { new Color(0.9f, 0.5f, 0.2f), new Color(0.3f, 0.6f, 0.9f), new Color(0.5f, 0.8f, 0.3f) };
			screen.m_appearAnimation = Clip("LoadingScreenAppear", 0.3f);
			screen.m_disappearAnimation = Clip("LoadingScreenDisappear", 0.3f);
			screen.m_animator = Animator(go, screen.m_appearAnimation, screen.m_disappearAnimation);
			screen.m_tipText = Add<Text>("TipText", go.transform);
			screen.m_delayBeforeLoad = 1f;
		});

		/// <summary>The settings popup: audio mutes, restore, achievements, sign-in/out, privacy policy.</summary>
		static SettingsPopup Settings(Transform canvas, MainMenu menu)
		{
			var settings = Popup<SettingsPopup>("SettingsPopup", canvas);
			// All four contents start active under the popup content. The buttons go in
			// ButtonsContent and the close button in the content itself.
			Transform content = settings.m_content.transform;
			settings.m_buttonsContent = Make("ButtonsContent", content);
			settings.m_restoringContent = Make("RestoringContent", content);
			settings.m_restoreSuccessContent = Make("RestoreSuccessContent", content);
			settings.m_restoreFailedContent = Make("RestoreFailedContent", content);
			Transform buttons = settings.m_buttonsContent.transform;
			// Music and SFX use the same component, told apart only by m_type.
			Button("ButtonMusic", buttons, null).gameObject.AddComponent<ButtonToggleAudioMute>().m_type = ButtonToggleAudioMute.Type.Music;
			Button("ButtonSFX", buttons, null).gameObject.AddComponent<ButtonToggleAudioMute>().m_type = ButtonToggleAudioMute.Type.SFX;
			settings.restorePurchasesButton = Button("ButtonRestorePurchases", buttons, settings.RestorePurchases).gameObject;
			Button("ButtonAchievements", buttons, null).gameObject.AddComponent<SocialButton>().m_type = SocialButton.Type.Achievements;
			// The sign-in and sign-out buttons call menu's methods but are kept on the settings
			// popup.
			settings.signInGoogleButton = Button("ButtonSignInToGoogle", buttons, menu.SignInGooglePlay).gameObject;
			settings.signOutGoogleButton = Button("ButtonSignOutFromGoogle", buttons, menu.SignOutGooglePlay).gameObject;
			Button("PrivacyPolicyButton", buttons, settings.PrivacyPolicyButton);
			// Its name is in the back-key list of MainMenuScene, so it also gets a BackButton.
			Button("ButtonCloseSettings", content, null).gameObject.AddComponent<PopupCloseButton>();
			// The open button is made on the canvas, outside the popup.
			Button("ButtonSettings", canvas, null).gameObject.AddComponent<PopupOpenButton>().m_popup = settings;
			return settings;
		}
	}
}

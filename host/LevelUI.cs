// The in-game UI of a story level: IngameUIManager with its camera, the tap prompt, the pause
// button and every page it routes to, each with the buttons that call the scripts' handlers.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// Goes through Make, then SetActive(false), so the caller gets an inactive object, and any
		/// children added to it afterwards stay hidden with it until something activates it.
		/// </summary>
		static GameObject Hidden(string name, Transform parent)
		{
			GameObject go = Make(name, parent);
			go.SetActive(false);
			return go;
		}

		/// <summary>
		/// The default empty text leaves the label blank, as for most labels here, which get no
		/// text from this code.
		/// </summary>
		static Text Label(string name, Transform parent, string text = "")
		{
			var label = Add<Text>(name, parent);
			label.text = text;
			return label;
		}

		/// <summary>
		/// The manager comes first because every page below is parented to its transform or wires
		/// buttons to its methods. Its fields are then set one by one, and Fill runs last.
		/// </summary>
		static void LevelUI()
		{
			// Made with no parent, the root carries a Camera beside IngameUIManager.
			var ui = Make("IngameUI", null, typeof(Camera)).AddComponent<IngameUIManager>();
			ui.m_dontDestroyOnLoad = false;
			Transform root = ui.transform;

			// TapToStart stays active, unlike the dash tutorial and racing input below, so the
			// prompt shows from the start.
			ui.m_tapToStart = Make("TapToStart", root);
			Label("TapToStartText", ui.m_tapToStart.transform, "TAP TO START");
			// The pause button calls ui.ShowPause when clicked; only its GameObject is kept on the
			// manager.
			ui.m_pauseButton = Button("ButtonPause", root, ui.ShowPause).gameObject;
			ui.m_dashTutorial = Hidden("DashTutorial", root);
			Label("DashTutorialText", ui.m_dashTutorial.transform, "SWIPE TO DASH");
			ui.m_racingInput = Hidden("RacingInput", root);

			// The meter object is both the manager's m_dashMeterContent and the holder of
			// SpecialCooldownTimer, whose ready animation sits on a hidden child.
			ui.m_dashMeterContent = Make("DashMeter", root);
			var dashTimer = ui.m_dashMeterContent.AddComponent<SpecialCooldownTimer>();
			dashTimer.m_content = Make("DashMeterContent", dashTimer.transform);
			dashTimer.m_readyAnimation = Hidden("DashReady", dashTimer.transform).AddComponent<Animation>();
			// The 0.5 s clip becomes the Animation's default clip only; it is not registered under
			// a name as Animator does.
			dashTimer.m_readyAnimation.clip = Clip("DashReady", 0.5f);

			ui.CutsceneUI = Add<CutsceneUI>("CutsceneUI", root);
			// The letterbox is hidden while the CutsceneUI object itself stays active.
			ui.CutsceneUI.m_content = Hidden("Letterbox", ui.CutsceneUI.transform);
			ui.CutsceneUI.m_letterboxAppear = Clip("LetterboxAppear", 0.3f);
			ui.CutsceneUI.m_letterboxDisappear = Clip("LetterboxDisappear", 0.3f);
			// The Animation sits on the CutsceneUI object and registers both letterbox clips under
			// their own names.
			ui.CutsceneUI.m_animator = Animator(ui.CutsceneUI.gameObject, ui.CutsceneUI.m_letterboxAppear, ui.CutsceneUI.m_letterboxDisappear);

			ui.DeathCauseEffect = Add<DeathCauseEffect>("DeathCauseEffect", root);
			ui.DeathCauseEffect.m_content = Hidden("DeathCauseContent", ui.DeathCauseEffect.transform);
			// This is a one-element array whose label is a child of the hidden content, so it
			// hides and shows with it.
			ui.DeathCauseEffect.m_texts = new[] { Label("DeathCauseText", ui.DeathCauseEffect.m_content.transform) };
			// Animator with no clips gives an empty Animation; the 1 s clip is then set only as
			// its default clip.
			ui.DeathCauseEffect.m_animator = Animator(ui.DeathCauseEffect.gameObject);
			ui.DeathCauseEffect.m_animator.clip = Clip("DeathCause", 1f);

			// The currency HUD, game-over page and pause page take ui to wire buttons to its
			// methods. The missions and revive pages need only the root.
			ui.IngameCurrencyHUD = CurrencyHUD(root, ui);
			ui.IngameMissionsPage = MissionsPage(root);
			ui.GameOverPage = GameOverPage(root, ui);
			ui.RevivePage = RevivePage(root);
			ui.PausePage = PausePage(root, ui);

			ui.VideoResult = Add<VideoResultPopup>("VideoResultPopup", root);
			// Success and Failed both stay active here. The amount label sits under Success, and
			// the close button under the shared content calls VideoResult.Close.
			ui.VideoResult.m_content = Make("Content", ui.VideoResult.transform);
			ui.VideoResult.m_contentSuccess = Make("Success", ui.VideoResult.m_content.transform);
			ui.VideoResult.m_contentFailed = Make("Failed", ui.VideoResult.m_content.transform);
			ui.VideoResult.m_textAmount = Label("AmountText", ui.VideoResult.m_contentSuccess.transform);
			Button("ButtonCloseVideoResult", ui.VideoResult.m_content.transform, ui.VideoResult.Close);

			// RacingHUD gets no children or fields from here. The prewarm gets an active content,
			// and the walk challenge a hidden one holding its time label.
			ui.RacingHUD = Add<RacingHUD>("RacingHUD", root);
			ui.RacingPrewarm = Add<RacingPrewarm>("RacingPrewarm", root);
			ui.RacingPrewarm.m_content = Make("Content", ui.RacingPrewarm.transform);
			ui.WalkChallengeHUD = Add<WalkChallengeHUD>("WalkChallengeHUD", root);
			ui.WalkChallengeHUD.m_content = Hidden("Content", ui.WalkChallengeHUD.transform);
			ui.WalkChallengeHUD.m_timeText = Label("TimeText", ui.WalkChallengeHUD.m_content.transform);
			// Called last, once every field of the manager and its pages has been assigned.
			Fill(ui.gameObject);
		}

		static IngameCurrencyHUD CurrencyHUD(Transform root, IngameUIManager ui)
		{
			// Both the more button and the wide input area below call ui.OpenIAPStore.
			var hud = Make("IngameCurrencyHUD", root, typeof(RectTransform)).AddComponent<IngameCurrencyHUD>();
			hud.m_scContent = Make("SCContent", hud.transform);
			hud.m_scAmountText = Label("SCAmountText", hud.m_scContent.transform);
			// SCIcon is made with a RectTransform so GetComponent finds one; the highlight
			// Animation also goes on that object.
			hud.m_scIcon = Make("SCIcon", hud.m_scContent.transform, typeof(RectTransform)).GetComponent<RectTransform>();
			hud.m_scClipAppear = Clip("SCAppear", 0.3f);
			hud.m_scClipDisappear = Clip("SCDisappear", 0.3f);
			hud.m_highlightClip = Clip("SCHighlight", 0.3f);
			// Appear and disappear play on the content object and the highlight on the icon, each
			// in its own Animation.
			hud.m_scParentAnimator = Animator(hud.m_scContent, hud.m_scClipAppear, hud.m_scClipDisappear);
			hud.m_scHighlightAnimator = Animator(hud.m_scIcon.gameObject, hud.m_highlightClip);
			// When built here, the flying-coin prefab holds only a RectTransform.
			hud.m_scPrefab = Prefab("SCFlying", go => go.AddComponent<RectTransform>());
			hud.m_animSpeed = 2f;
			hud.m_moreButton = Button("ButtonMoreSC", hud.transform, ui.OpenIAPStore).gameObject;
			hud.m_iapStoreInputArea = Button("IAPStoreInputArea", hud.transform, ui.OpenIAPStore).gameObject;
			return hud;
		}

		/// <summary>
		/// The missions popup: the panel that slides in (off screen otherwise), its content with the
		/// topic, and beside it one item for each of the level's three missions (Start looks for
		/// them after the content is hidden), its achieved part hidden until the page shows it.
		/// </summary>
		static IngameMissionsPage MissionsPage(Transform root)
		{
			var page = Add<IngameMissionsPage>("IngameMissionsPage", root);
			page.m_animator = Make("Panel", page.transform, typeof(RectTransform), typeof(Animation)).GetComponent<Animation>();
			page.m_content = Make("Content", page.m_animator.transform);
			page.m_topic = Label("Topic", page.m_content.transform);
			page.m_missionItemParent = Make("Missions", page.m_animator.transform);
			// For i = 0 the item is Mission1, with Mission1Text, Icon, Mission1Count and a hidden
			// Achieved holding a star label. Each description field is a one-element array.
			for (int i = 0; i < 3; i++)
			{
				var item = Add<MissionUIItem>("Mission" + (i + 1), page.m_missionItemParent.transform);
				item.m_descText = new[] { Label("Mission" + (i + 1) + "Text", item.transform) };
				item.m_descIcon = new[] { Add<Image>("Icon", item.transform) };
				item.m_descCount = new[] { Label("Mission" + (i + 1) + "Count", item.transform) };
				item.m_contentAchieved = Hidden("Achieved", item.transform);
				Label("Mission" + (i + 1) + "Star", item.m_contentAchieved.transform, "*");
				// NotAchieved is left active, so each item starts showing its not-achieved part.
				item.m_contentNotAchieved = Make("NotAchieved", item.transform);
			}
			return page;
		}

		/// <summary>The game-over page: the end content's buttons (the second one found is always hidden), the racing content, the cross-promotion square.</summary>
		static GameOverPage GameOverPage(Transform root, IngameUIManager ui)
		{
			var page = Add<GameOverPage>("GameOverPage", root);
			page.m_content = Make("Content", page.transform);
			page.m_endContent = Make("EndContent", page.m_content.transform);
			Transform end = page.m_endContent.transform;
			// All end-content buttons share one parent, in this order: menu, leaderboard, next,
			// big restart, small restart, rewarded ad, characters, share.
			page.m_buttonMenu = Button("ButtonMenu", end, ui.ReturnToMenus).gameObject;
			// Made with no handler and kept in no field.
			Button("ButtonLeaderboard", end, null);
			page.m_nextLevelButton = Button("ButtonNext", end, ui.LoadNextLevel).gameObject;
			page.m_restartButtonBig = Button("ButtonRestartBig", end, ui.Restart).gameObject;
			page.m_restartButtonSmall = Button("ButtonRestart", end, ui.Restart).gameObject;
			// The RewardedAdButton exists only after Button returns, so its ViewAd listener is
			// added to the Button afterwards; its label is a child of the button.
			var rewarded = Button("ButtonRewardedAd", end, null).gameObject.AddComponent<RewardedAdButton>();
			rewarded.GetComponent<Button>().onClick.AddListener(rewarded.ViewAd);
			rewarded.m_text = Label("RewardedAdText", rewarded.transform);
			page.m_rewardedAdButton = rewarded.gameObject;
			Button("ButtonCharacters", end, ui.OpenCharacterSelectionPage);
			// Share gets no handler here; only a ButtonShareToServices component is added to the
			// button.
			Button("ButtonShare", end, null).gameObject.AddComponent<ButtonShareToServices>();
			// The racing content is a sibling of the end content under Content, and it is left
			// empty.
			page.m_racingContent = Make("RacingContent", page.m_content.transform);
			// The square is made with a Button and an Image before CrossPromotionDisplay is added
			// to it.
			page.m_crossPromoSquare = Make("CrossPromoSquare", page.m_content.transform, typeof(Button), typeof(Image)).AddComponent<ALVORIA.CrossPromotion.CrossPromotionDisplay>();
			return page;
		}

		/// <summary>The revive page: the 5 s timer, the price, the coin and ad buttons and skip.</summary>
		static RevivePage RevivePage(Transform root)
		{
			var page = Add<RevivePage>("RevivePage", root);
			page.m_content = Make("Content", page.transform);
			Transform content = page.m_content.transform;
			page.m_timer = Add<Slider>("Timer", content);
			// The SC button is made with a Button so that the ReviveWithSC listener can be added
			// to it. ObjectWithStates goes on the same object.
			page.m_scButton = Make("ButtonReviveSC", content, typeof(Button)).AddComponent<ObjectWithStates>();
			page.m_scButton.GetComponent<Button>().onClick.AddListener(page.ReviveWithSC);
			// The price label, held in a one-element array, is a child of the SC button.
			page.m_revivePriceTexts = new[] { Label("RevivePriceText", page.m_scButton.transform) };
			page.m_adButton = Make("ButtonReviveAd", content, typeof(Button)).AddComponent<ObjectWithStates>();
			page.m_adButton.GetComponent<Button>().onClick.AddListener(page.ReviveWithAd);
			// Skip calls page.SkipRevive and gets no ObjectWithStates.
			Button("ButtonSkipRevive", content, page.SkipRevive);
			// The tick-tock audio is an AudioClip set up with only a name and a 1 s length,
			// wrapped in AudioClipData.
			page.m_tickTockAudio = new AudioClipData { Clip = new AudioClip { name = "TickTock", length = 1f } };
			return page;
		}

		static PausePage PausePage(Transform root, IngameUIManager ui)
		{
			var page = Add<PausePage>("PausePage", root);
			// Content is hidden, so the page shows nothing until it is activated.
			page.m_content = Hidden("Content", page.transform);
			page.m_regularContent = new[] { Make("RegularContent", page.m_content.transform) };
			// Resume goes through the manager's ClosePause, while restart and menu call the page's
			// own methods.
			Button("ButtonResume", page.m_regularContent[0].transform, ui.ClosePause);
			Button("ButtonPauseRestart", page.m_regularContent[0].transform, page.Restart);
			Button("ButtonPauseMenu", page.m_regularContent[0].transform, page.GoToMenus);
			return page;
		}
	}
}

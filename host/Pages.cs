// The pages that several scenes hold (the main menu and the levels): one builder each, so that
// every scene composes them the same way. Each page sits on its own object under parent, its
// content hidden until the page opens.
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// The character store: its camera, the content with the name text, the characters' display list on a
		/// scroll snap (one display per library character, made when the page first opens), the arrows, the
		/// action button with its use / coins / ad / IAP contents, and the close button.
		/// </summary>
		public static global::CharacterSelectionPage CharacterSelectionPage(Transform parent)
		{
			var page = Make("CharacterSelectionPage", parent, typeof(Camera)).AddComponent<global::CharacterSelectionPage>();
			page.m_dontDestroyOnLoad = false;
			page.m_content = Hidden("Content", page.transform);
			Transform content = page.m_content.transform;
			page.m_nameText = new[] { Add<Text>("NameText", content) };

			page.m_snapRect = Add<HorizontalScrollSnap>("Characters", content);
			var scroll = page.m_snapRect.GetComponent<ScrollRect>();
			scroll.content = Make("CharacterDisplays", scroll.transform, typeof(RectTransform)).GetComponent<RectTransform>();
			page.m_displayList = page.m_snapRect.gameObject.AddComponent<CharacterDisplayList>();
			page.m_displayList.m_contentParent = scroll.content;
			page.m_displayList.m_displayPrefab = Prefab("CharacterDisplay", go =>
				go.AddComponent<CharacterDisplay>().m_characterNode = Make("CharacterNode", go.transform).transform).GetComponent<CharacterDisplay>();

			page.m_arrowLeft = Button("ButtonArrowLeftCharacter", content, page.PreviousScreen).gameObject;
			page.m_arrowRight = Button("ButtonArrowRightCharacter", content, page.NextPage).gameObject;

			GameObject action = Button("ButtonCharacterAction", content, null).gameObject;
			var button = page.m_actionButton = action.AddComponent<CharacterSelectionActionButton>();
			action.GetComponent<Button>().onClick.AddListener(button.OnPress);
			button.m_useContent = Make("UseContent", action.transform);
			button.m_buySCContent = Make("BuySCContent", action.transform);
			button.m_SCPriceText = Add<Text>("SCPriceText", button.m_buySCContent.transform);
			button.m_buyAdContent = Make("BuyAdContent", action.transform);
			button.m_buyIAPContent = Make("BuyIAPContent", action.transform);
			button.m_IAPPriceText = Add<Text>("IAPPriceText", button.m_buyIAPContent.transform);
			button.m_appearAnim = Clip("CharacterActionAppear", 0.2f);
			button.m_disappearAnim = Clip("CharacterActionDisappear", 0.2f);
			button.m_animator = Animator(action, button.m_appearAnim, button.m_disappearAnim);

			Button("ButtonCloseCharacterSelection", content, page.Close);
			Fill(page.gameObject);
			return page;
		}

		/// <summary>
		/// The store: its camera, the content with the online store (PackAd, the four coin packs, the dash)
		/// and offline store, the ad-for-coins button, the dash popup; the purchasing and video-result popups.
		/// </summary>
		public static global::InAppPurchasePage InAppPurchasePage(Transform parent)
		{
			var page = Make("InAppPurchasePage", parent, typeof(Camera)).AddComponent<global::InAppPurchasePage>();
			page.m_dontDestroyOnLoad = false;
			page.m_content = Hidden("Content", page.transform);
			Transform content = page.m_content.transform;
			page.m_storeContent = Hidden("StoreContent", content);
			page.m_storeOnline = Make("StoreOnline", page.m_storeContent.transform);
			Transform online = page.m_storeOnline.transform;
			Make("PackAd", online);
			Add<Text>("RemoveAdsText", online).text = "Any purchase removes ads!";
			for (int i = 1; i <= 4; i++)
			{
				GameObject go = Button("ButtonBuySCPack" + i, online, null).gameObject;
				var pack = go.AddComponent<ButtonBuyIAPSCPack>();
				go.GetComponent<Button>().onClick.AddListener(pack.Buy);
				pack.m_iap = (IAPDefinitions.IAP_ID)i;
				pack.m_iapItem = (IAPItem)(i - 1);
				pack.m_amountText = Add<Text>("Amount" + i, go.transform);
				pack.m_bonusText = Add<Text>("Bonus" + i, go.transform);
				pack.m_priceText = Add<Text>("Price" + i, go.transform);
			}
			BuyDash("ButtonBuyDash", online);
			page.m_storeOffline = Make("StoreOffline", page.m_storeContent.transform);
			Transform ad = Button("ButtonAdSC", page.m_storeContent.transform, page.ShowAdToGetSC).transform;
			page.m_adSCText = Add<Text>("AdSCText", ad);
			Button("ButtonCloseStore", page.m_storeContent.transform, page.Close);

			page.m_dashPopup = Make("DashPopup", content);
			page.m_dashPopup.SetActive(false);
			BuyDash("ButtonBuyDashPopup", page.m_dashPopup.transform);
			Button("ButtonCloseDash", page.m_dashPopup.transform, page.Close);

			// Beside the content, so that they are ready (Start) before the store first opens.
			var purchasing = page.m_purchasingPopup = Popup<PurchasingPopup>("PurchasingPopup", page.transform);
			Transform panels = purchasing.m_content.transform;
			purchasing.m_contentInProgress = Make("PurchaseInProgress", panels);
			purchasing.m_contentSuccess = Make("PurchaseSuccess", panels);
			purchasing.m_contentFailed = Make("PurchaseFailed", panels);
			Button("ButtonClosePurchasing", panels, purchasing.Close);
			var video = page.m_videoResultPopup = Popup<VideoResultPopup>("VideoResultPopup", page.transform);
			panels = video.m_content.transform;
			video.m_contentSuccess = Make("VideoSuccess", panels);
			video.m_textAmount = Add<Text>("VideoAmount", video.m_contentSuccess.transform);
			video.m_contentFailed = Make("VideoFailed", panels);
			Button("ButtonCloseVideoResult", panels, video.Close);
			Fill(page.gameObject);
			return page;

			static void BuyDash(string name, Transform parent)
			{
				GameObject go = Button(name, parent, null).gameObject;
				var dash = go.AddComponent<ButtonBuyIAPDash>();
				go.GetComponent<Button>().onClick.AddListener(dash.Buy);
				dash.m_iapItem = IAPItem.UnlimitedDash;
				dash.m_priceText = Add<Text>("DashPrice", go.transform);
				dash.m_boughtContent = Make("DashBought", go.transform);
			}
		}

		/// <summary>The prize wheel page: its Animation, the hidden content with the wheel (two rings of eight slots,
		/// highlighters, effects, audio, arrow), the timer with the ad spin button, the bonus spin, collect and close
		/// buttons, the swipe tutorial and the ad-failed popup.</summary>
		public static global::SpinnerPage SpinnerPage(Transform parent)
		{
			var page = Make("SpinnerPage", parent, typeof(SpinnerTimer)).AddComponent<global::SpinnerPage>();
			page.m_dontDestroyOnLoad = false;
			page.m_appearClip = Clip("SpinnerAppear", 0.4f);
			page.m_disappearClip = Clip("SpinnerDisappear", 0.4f);
			page.m_animator = Animator(page.gameObject, page.m_appearClip, page.m_disappearClip);
			page.m_content = Hidden("Content", page.transform);
			Transform content = page.m_content.transform;

			Spinner spinner = page.m_spinner = Make("Spinner", content, typeof(SpinnerAudio)).AddComponent<Spinner>();
			// A ring turns about z with drag enough to stop a spin in seconds; its eight slots sit 45 degrees apart.
			SpinnerRing Ring(string name, SpinnerRing.Type type, Spinner.State afterState)
			{
				var body = Add<Rigidbody>(name, spinner.transform);
				body.useGravity = false;
				body.angularDrag = 2f;
				var ring = body.gameObject.AddComponent<SpinnerRing>();
				ring.m_type = type;
				ring.m_afterState = afterState;
				ring.m_forceMinMax = new Vector2(20f, 30f);
				ring.m_idleForce = 20f;
				ring.m_slots = new SpinnerSlot[8];
				for (int i = 0; i < 8; i++)
				{
					ring.m_slots[i] = Make("Slot" + (i + 1), ring.transform, typeof(TextMesh)).AddComponent<SpinnerSlot>();
					ring.m_slots[i].transform.localEulerAngles = new Vector3(0f, 0f, -45f * i);
				}
				ring.m_dimFull = Make("DimFull", ring.transform);
				ring.m_dimHole = Make("DimHole", ring.transform);
				return ring;
			}
			spinner.m_topRing = Ring("TopRing", SpinnerRing.Type.Top, Spinner.State.AfterSpin);
			spinner.m_bottomRing = Ring("BottomRing", SpinnerRing.Type.Bottom, Spinner.State.AfterBonusSpin);
			spinner.m_highlighters = new SpinnerHighlighter[3];
			for (int i = 0; i < 3; i++)
			{
				spinner.m_highlighters[i] = Add<SpinnerHighlighter>("Highlight" + (Spinner.Highlight)i, spinner.transform);
				spinner.m_highlighters[i].m_type = (Spinner.Highlight)i;
			}
			var arrow = Clip("ArrowPoint", 0.5f);
			spinner.m_arrow = Animator(Make("Arrow", spinner.transform), arrow);
			spinner.m_arrow.clip = arrow;
			Add<SpinnerEffects>("Effects", spinner.transform).m_flashFadeTime = 0.5f;

			var timer = page.GetComponent<SpinnerTimer>();
			timer.m_content = Make("Timer", content);
			timer.m_hours = Add<Text>("Hours", timer.m_content.transform);
			timer.m_minutes = Add<Text>("Minutes", timer.m_content.transform);
			timer.m_seconds = Add<Text>("Seconds", timer.m_content.transform);
			page.m_buttonSpin = Button("ButtonSpin", timer.m_content.transform, page.ActivateSpinThroughVideo).gameObject;
			page.m_buttonBonusSpin = Button("ButtonBonusSpin", content, page.ActivateSpinThroughVideo).gameObject;
			page.m_buttonCollect = Button("ButtonCollect", content, null).gameObject.AddComponent<SpinnerButtonCollect>();
			page.m_buttonCollect.GetComponent<Button>().onClick.AddListener(page.m_buttonCollect.Collect);
			page.m_buttonCollect.m_prize = Add<Text>("CollectPrize", page.m_buttonCollect.transform);
			page.m_buttonClose = Button("ButtonCloseSpinner", content, page.Close).gameObject;
			page.m_swipeTutorial = Make("SwipeTutorial", content);
			page.m_swipeFinger = Make("SwipeFinger", page.m_swipeTutorial.transform).transform;
			page.m_adFailedPopup = Make("AdFailedPopup", content);
			Button("ButtonCloseAdFailed", page.m_adFailedPopup.transform, page.CloseAdResult);
			page.m_adFailedPopup.SetActive(false);
			Fill(page.gameObject);
			return page;
		}

		/// <summary>
		/// The racing menu: its camera, the hidden content with the episodes' scroll snap (one RacingEpisodePage per
		/// racing episode: topic, level button that plays the level, locked and unlockable contents with their texts),
		/// the arrows and the close button.
		/// </summary>
		public static global::RacingMenu RacingMenu(Transform parent)
		{
			GameObject go = Make("RacingMenu", parent, typeof(Camera));
			GameObject content = Make("Content", go.transform, typeof(RectTransform));
			content.SetActive(false);
			var scroll = Make("Episodes", content.transform).AddComponent<HorizontalScrollSnap>();
			scroll.GetComponent<ScrollRect>().content = Make("EpisodePages", scroll.transform, typeof(RectTransform)).GetComponent<RectTransform>();
			foreach (EpisodeDefinitions.RacingEpisodeID id in System.Enum.GetValues(typeof(EpisodeDefinitions.RacingEpisodeID)))
			{
				int n = EpisodeDefinitions.GetRacingEpisodeDefinition(id).Index;
				var page = Add<RacingEpisodePage>("RacingEpisode" + n, scroll.GetComponent<ScrollRect>().content);
				page.m_episode = id;
				Transform t = page.transform;
				page.m_episodeTopics = new[] { Add<Text>("RacingTopic" + n, t) };
				var idle = Clip("RacingEpisodeIdle", 2f);
				page.m_idleAnimator = Animator(Make("Idle", t), idle);
				page.m_idleAnimator.clip = idle;

				page.m_levelContent = Make("LevelContent", t);
				GameObject button = Button("LevelButton", page.m_levelContent.transform, page.Play).gameObject;
				page.m_lvlBtn = button.AddComponent<global::LevelButton>();
				page.m_lvlBtn.m_lvlNumberTexts = Add<Text>("Number", button.transform);
				page.m_lvlBtn.m_contentLocked = Make("Locked", button.transform);
				page.m_lvlBtn.m_contentUnlocked = Make("Unlocked", button.transform);

				page.m_unlockableContent = Make("UnlockableContent", t);
				page.m_currentStarsText = Add<Text>("RacingCurrentStars" + n, page.m_unlockableContent.transform);
				page.m_requiredStarsText = Add<Text>("RacingRequiredStars" + n, page.m_unlockableContent.transform);
				page.m_priceText = Add<Text>("RacingPrice" + n, page.m_unlockableContent.transform);
				Button("ButtonUnlockRacing" + n, page.m_unlockableContent.transform, page.UnlockViaSC);
				page.m_lockedContent = Make("LockedContent", t);
			}
			var menu = go.AddComponent<global::RacingMenu>();
			menu.m_dontDestroyOnLoad = false;
			menu.m_content = content;
			menu.m_arrowLeft = Button("ButtonRacingArrowLeft", content.transform, menu.PreviousPage).gameObject;
			menu.m_arrowRight = Button("ButtonRacingArrowRight", content.transform, menu.NextPage).gameObject;
			Button("ButtonCloseRacing", content.transform, menu.Close);
			Fill(go);
			return menu;
		}
	}
}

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
		static GameObject Content(Transform page)
		{
			GameObject content = Make("Content", page);
			content.SetActive(false);
			return content;
		}

		/// <summary>
		/// The character store: its camera, the content with the name text, the characters' display list on a
		/// scroll snap (one display per library character, made when the page first opens), the arrows, the
		/// action button with its use / coins / ad / IAP contents, and the close button.
		/// </summary>
		public static global::CharacterSelectionPage CharacterSelectionPage(Transform parent)
		{
			var page = Make("CharacterSelectionPage", parent, typeof(Camera)).AddComponent<global::CharacterSelectionPage>();
			page.m_dontDestroyOnLoad = false;
			page.m_content = Content(page.transform);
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

		/// <summary>The store: its camera, the content with the online store (PackAd) and offline store, the dash popup.</summary>
		public static global::InAppPurchasePage InAppPurchasePage(Transform parent)
		{
			var page = Make("InAppPurchasePage", parent, typeof(Camera)).AddComponent<global::InAppPurchasePage>();
			page.m_dontDestroyOnLoad = false;
			page.m_content = Content(page.transform);
			Transform content = page.m_content.transform;
			page.m_storeContent = Make("StoreContent", content);
			page.m_storeOnline = Make("StoreOnline", page.m_storeContent.transform);
			Make("PackAd", page.m_storeOnline.transform);
			page.m_storeOffline = Make("StoreOffline", page.m_storeContent.transform);
			page.m_dashPopup = Make("DashPopup", content);
			Button("ButtonCloseDash", page.m_dashPopup.transform, page.Close);
			page.m_adSCText = Add<Text>("AdSCText", page.m_storeContent.transform);
			Button("ButtonCloseStore", content, page.Close);
			Fill(page.gameObject);
			return page;
		}

		/// <summary>The prize wheel page: the wheel with its audio and the timer's texts under the hidden content.</summary>
		public static global::SpinnerPage SpinnerPage(Transform parent)
		{
			var page = Make("SpinnerPage", parent, typeof(SpinnerTimer)).AddComponent<global::SpinnerPage>();
			page.m_dontDestroyOnLoad = false;
			page.m_content = Content(page.transform);
			page.m_spinner = Make("Spinner", page.m_content.transform, typeof(SpinnerAudio)).AddComponent<Spinner>();
			var timer = page.GetComponent<SpinnerTimer>();
			timer.m_content = Make("Timer", page.m_content.transform);
			timer.m_hours = Add<Text>("Hours", timer.m_content.transform);
			timer.m_minutes = Add<Text>("Minutes", timer.m_content.transform);
			timer.m_seconds = Add<Text>("Seconds", timer.m_content.transform);
			Fill(page.gameObject);
			return page;
		}

		/// <summary>The racing menu: its camera, the hidden content with the episodes' scroll snap.</summary>
		public static global::RacingMenu RacingMenu(Transform parent)
		{
			GameObject go = Make("RacingMenu", parent, typeof(Camera));
			GameObject content = Content(go.transform);
			var scroll = Make("Episodes", content.transform).AddComponent<HorizontalScrollSnap>();
			scroll.GetComponent<ScrollRect>().content = Make("EpisodePages", scroll.transform, typeof(RectTransform)).GetComponent<RectTransform>();
			var menu = go.AddComponent<global::RacingMenu>();
			menu.m_dontDestroyOnLoad = false;
			menu.m_content = content;
			Button("ButtonCloseRacing", content.transform, menu.Close);
			Fill(go);
			return menu;
		}
	}
}

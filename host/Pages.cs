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

		/// <summary>The character store: its camera, the content with the name texts and the characters' scroll snap.</summary>
		public static global::CharacterSelectionPage CharacterSelectionPage(Transform parent)
		{
			var page = Make("CharacterSelectionPage", parent, typeof(Camera)).AddComponent<global::CharacterSelectionPage>();
			page.m_dontDestroyOnLoad = false;
			page.m_content = Content(page.transform);
			page.m_nameText = new[] { Add<Text>("NameText", page.m_content.transform) };
			page.m_snapRect = Add<HorizontalScrollSnap>("Characters", page.m_content.transform);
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

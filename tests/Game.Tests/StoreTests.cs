using System.Reflection;
using Host;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class StoreTests : GameTest
	{
		static InAppPurchasePage Page => InAppPurchasePage.Instance;

		[Fact]
		public void StoreOpensOnlineWithPricesAndPacksOfflineBeforeIAPAndClosesToTheMainPage()
		{
			Run(0.5f);
			Assert.True(IAPManager.IsInitialized());
			Assert.True(Device.Tap("ButtonIAPStore"));
			Run(0.1f);
			Assert.True(Page.m_storeOnline.activeInHierarchy && !Page.m_storeOffline.activeSelf);
			Assert.False(Page.m_dashPopup.activeSelf);
			string screen = Device.Show();
			// Each expected text ends in a newline, so a longer number sharing the same prefix
			// cannot pass.
			foreach (string text in new[] { "Amount1: 600", "Bonus1: +0%", "Amount2: 1650", "Bonus2: +10%", "Amount3: 3750", "Bonus3: +25%",
				"Amount4: 9000", "Bonus4: +50%", "AdSCText: 50" })
				Assert.Contains("text " + text + "\n", screen);
			// In the online store neither the remove-ads note nor the ad pack is shown.
			Assert.DoesNotContain("Any purchase removes ads!", screen);
			Assert.DoesNotContain("PackAd", screen);

			Assert.True(Device.Tap("ButtonCloseStore"));
			Run(0.1f);
			Assert.False(Page.m_content.activeSelf);
			// Closing the store starts the main page's BottomButtonsAppear animation, so its time
			// has moved past zero.
			Assert.True(MainMenu.Instance.MainPage.m_bottomButtonsAnimator["BottomButtonsAppear"].time > 0f);
			// Opened again, the online store shows without the pack its first opening hid.
			Assert.True(Device.Tap("ButtonIAPStore"));
			Run(0.1f);
			Assert.True(Page.m_storeOnline.activeInHierarchy && !Page.m_storeOffline.activeSelf);
			Assert.True(Device.Tap("ButtonCloseStore"));
			Run(0.1f);

			// Before IAP is initialised (its controller not yet given), "not enough coins" opens the offline store.
			typeof(IAPManager).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			// With zero coins, unlocking episode 2 cannot be paid for and leads to the store,
			// which must be the offline one.
			SaveData.SaveSCAmount(0);
			Assert.True(Device.Tap("ButtonUnlockEpisode2"));
			Run(0.1f);
			Assert.True(Page.m_storeOffline.activeInHierarchy && !Page.m_storeOnline.activeSelf);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void PurchasesFailUnpaidAndOnlyAPaidOneCreditsTheDashOrThePackOnce()
		{
			Run(0.5f);
			int coins = SaveData.GetSCAmount();
			PurchasingPopup popup = Page.m_purchasingPopup;
			Assert.True(Device.Tap("ButtonIAPStore"));
			Run(0.1f);
			Assert.True(Device.Tap("ButtonBuySCPack2"));
			Assert.True(popup.m_content.activeSelf && popup.m_contentInProgress.activeSelf);
			Run(0.1f);
			Assert.True(popup.m_contentFailed.activeSelf && !popup.m_contentInProgress.activeSelf && !popup.m_contentSuccess.activeSelf);
			Assert.True(Device.Tap("ButtonBuyDash"));
			Run(0.1f);
			Assert.True(popup.m_contentFailed.activeSelf);
			// Neither failure credits coins or marks the dash or any IAP as bought.
			Assert.Equal(coins, SaveData.GetSCAmount());
			Assert.False(SaveData.IsDashPurchased() || SaveData.HasBoughtIAP());

			// At 100 plays both counters would call for skippable ads and cross promotion. After a
			// paid IAP both checks must report false.
			GameManager.GameplaysSinceLoadForSkippableAds = GameManager.GameplaysSinceLastCrossPromoSquare = 100;
			StoreController.CompleteNextPurchase();
			Assert.True(Device.Tap("ButtonBuySCPack2"));
			Run(0.5f);
			Assert.True(popup.m_contentSuccess.activeSelf && !popup.m_contentFailed.activeSelf);
			// Pack 2 credits its 1650 once, and the menu's coin text shows the new total.
			Assert.Equal(coins + 1650, SaveData.GetSCAmount());
			Assert.Contains("text SCText: " + (coins + 1650), Device.Show());
			Assert.True(SaveData.HasBoughtIAP());
			Assert.False(AdManager.ShouldShowSkippableVideoAd() || AdManager.ShouldShowCrossPromo());
			Assert.False(SaveData.IsDashPurchased());

			StoreController.CompleteNextPurchase();
			Assert.True(Device.Tap("ButtonBuyDash"));
			Run(0.1f);
			Assert.True(SaveData.IsDashPurchased());
			// Once bought, the dash button is no longer interactable and shows its bought content
			// in place of the price. The dash adds no coins.
			var dash = GameObject.Find("ButtonBuyDash").GetComponent<ButtonBuyIAPDash>();
			Assert.False(dash.GetComponent<Button>().interactable);
			Assert.True(dash.m_boughtContent.activeSelf && !dash.m_priceText.gameObject.activeSelf);
			Assert.Equal(coins + 1650, SaveData.GetSCAmount());

			// A paid pack delivered with no page's callbacks set, as a pending one at launch, is credited too.
			StoreController.CompleteNextPurchase();
			// Buying SCPack03 straight through IAPManager, with no page involved, still adds its
			// 3750 to the total.
			IAPManager.Instance.BuyProductID(IAPManager.GetIAPDefinition(IAPItem.SCPack03));
			Run(0.1f);
			Assert.Equal(coins + 1650 + 3750, SaveData.GetSCAmount());
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void AnAdForCoinsAddsFiftyAndAFailedAdOnlyShowsItsPanel()
		{
			Run(0.5f);
			int coins = SaveData.GetSCAmount();
			VideoResultPopup popup = Page.m_videoResultPopup;
			Assert.True(Device.Tap("ButtonIAPStore"));
			Run(0.1f);
			// A completed ad credits 50 and shows the success content with the text 50.
			Assert.True(Device.Tap("ButtonAdSC"));
			Run(0.5f);
			Assert.Equal(coins + 50, SaveData.GetSCAmount());
			Assert.True(popup.m_content.activeSelf && popup.m_contentSuccess.activeSelf);
			Assert.Equal("50", popup.m_textAmount.text);
			Assert.Contains("text SCText: " + (coins + 50), Device.Show());
			Assert.True(Device.Tap("ButtonCloseVideoResult"));
			Run(0.5f);

			Advertisement.NextResult = ShowResult.Failed;
			// The failed result switches to the failed content and credits nothing, and the
			// popup's root content stays inactive.
			Assert.True(Device.Tap("ButtonAdSC"));
			Assert.Equal(coins + 50, SaveData.GetSCAmount());
			Assert.True(popup.m_contentFailed.activeSelf && !popup.m_contentSuccess.activeSelf);
			Assert.False(popup.m_content.activeSelf);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void TheNoRewardPopupPaysOnceThoughCollectIsPressedAgainWhileItCloses()
		{
			Run(0.5f);
			// The popup is built by hand and given a 0.5 s disappear clip, so the second Collect
			// lands while it is still closing.
			var popup = Scenes.Add<RaldeNoRewardUI>("NoRewardUI");
			Scenes.Fill(popup.gameObject);
			popup.m_disappearClip.length = 0.5f;
			popup.m_animator.AddClip(popup.m_disappearClip, popup.m_disappearClip.name);
			popup.Initialize(30);
			popup.Open();
			popup.Collect();
			Run(0.1f);
			popup.Collect();
			Run(1f);
			// The 30 is paid once, 200 + 30 = 230; paying it twice would give 260.
			Assert.Equal(230, ResourceManager.CurrentSCAmount);
			Assert.False(popup.m_content.activeSelf);
		}

		[Fact]
		public void RestoreShowsRestoringThenItsResultThenTheButtonsAfterTwoSeconds()
		{
			Run(0.5f);
			SettingsPopup settings = MainMenu.Instance.settingsPopup;
			Assert.True(Device.Tap("ButtonSettings"));
			Run(0.5f);
			// SettingsPopup.Open hid the restore button itself; its handler is what the button calls.
			settings.RestorePurchases();
			Assert.True(settings.m_restoringContent.activeSelf && !settings.m_buttonsContent.activeSelf);
			Run(0.1f);
			Assert.True(settings.m_restoreFailedContent.activeSelf && !settings.m_restoringContent.activeSelf);
			// The failed content stays up for two seconds before the buttons return.
			Run(2f);
			Assert.True(settings.m_buttonsContent.activeSelf && !settings.m_restoreFailedContent.activeSelf);
			Assert.Equal(0, Engine.ExceptionCount);

			// The next restore completes, so the success content replaces the restoring content.
			StoreController.CompleteNextRestore();
			settings.RestorePurchases();
			Run(0.1f);
			Assert.True(settings.m_restoreSuccessContent.activeSelf && !settings.m_restoringContent.activeSelf);
		}
	}
}

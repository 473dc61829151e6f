/*
 * Drives the main menu through the test host by tapping named buttons, sending keys and swipes,
 * restarting the game and reading the rendered screen text. It then asserts on menu pages, saved
 * preferences and audio sources. Most tests run half a second so the menu is up, change saved
 * state, and restart so the launch path has to read that state back. Whatever is written before
 * Restart is what the next launch sees. Every test ends by requiring Engine.ExceptionCount to be
 * zero, so an exception anywhere in the flow fails it even when the visible result looks right.
 */
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MainMenuTests : GameTest
	{

		[Fact]
		public void MainMenuOpensFromInitWithSavedCoinsAndStars()
		{
			Run(0.5f);
			// The amount is saved before Restart, so the 350 shown must come from the save read at
			// launch and not from an in-memory value.
			SaveData.SaveSCAmount(350);
			Restart();
			Run(0.5f);

			string screen = Device.Show();
			Assert.Contains("scene: MainMenu", screen);
			Assert.Contains("text SCText: 350", screen);
			Assert.Contains("text CurrentStarsText: 0", screen);
			// Max stars is three per story level; for example, 20 story levels would give 60.
			// Current stars are 0 because nothing has been played.
			Assert.Contains("text MaxStarsText: " + LevelDefinitions.GetStoryLevelCount() * 3, screen);
			Assert.Null(GameObject.Find("ButtonSpinner"));
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void MutesArePersistedAndAppliedToTheAudioManagersSources()
		{
			Run(0.5f);
			AudioManager audio = AudioManager.Instance;
			// The pool holds ten sources after launch. The later check that every pooled source is
			// muted covers this whole pool.
			Assert.Equal(10, Object.FindObjectsOfType<PooledAudioSource>().Length);
			// A click played without a position goes to m_sfxSourceFlat, and PlaySFX returns the
			// source it used, which lets the mute checks read it directly.
			Assert.Equal(audio.m_sfxSourceFlat, audio.PlaySFX(audio.GenericUIAudioClips.ButtonClickPositive));
			Assert.False(audio.m_sfxSourceFlat.mute);

			Assert.True(Device.Tap("ButtonSettings"));
			Run(0.5f);
			Assert.True(Device.Tap("ButtonMusic"));
			Assert.True(Device.Tap("ButtonSFX"));
			Assert.True(audio.m_musicSourcePrimary.mute && audio.m_musicSourceSecondary.mute);
			Assert.True(audio.m_ambientSourcePrimary.mute && audio.m_sfxSourceFlat.mute);
			// A positioned sound takes a pooled source, and that source must be muted too, so the
			// mute reaches beyond the manager's fixed fields.
			Assert.True(audio.PlaySFX(audio.GenericUIAudioClips.ButtonClickNegative, Vector3.one).mute);

			// After the restart the mutes must come back from SaveData and be applied to a new
			// AudioManager, which is why Instance is read again.
			Restart();
			Run(0.5f);
			audio = AudioManager.Instance;
			Assert.True(SaveData.IsMusicMuted() && SaveData.IsSFXMuted());
			Assert.True(audio.m_musicSourcePrimary.mute && audio.m_sfxSourceFlat.mute);
			Assert.True(Object.FindObjectsOfType<PooledAudioSource>().All(p => p.ASource.mute));

			Assert.True(Device.Tap("ButtonSettings"));
			Run(0.5f);
			// Unmuting music alone leaves SFX muted, so the two toggles stay independent across
			// the saved state.
			Assert.True(Device.Tap("ButtonMusic"));
			Assert.False(audio.m_musicSourcePrimary.mute);
			Assert.True(audio.m_sfxSourceFlat.mute);
			Assert.True(Device.Tap("ButtonCloseSettings"));
			Run(0.5f);
			Assert.False(MainMenu.Instance.settingsPopup.m_content.activeSelf);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void BackKeyClosesTheOpenPageThenOpensTheQuitPopup()
		{
			Run(0.5f);
			MainMenu menu = MainMenu.Instance;
			Assert.True(Device.Tap("ButtonSettings"));
			Run(0.5f);
			// With settings open, Escape closes that popup and does not open the quit popup.
			Device.Execute("key Escape");
			Run(0.5f);
			Assert.False(menu.settingsPopup.m_content.activeSelf);

			// No frames run between opening the store and the check, so the store's close on
			// Escape takes effect at once.
			InAppPurchasePage.Instance.OpenStore();
			Device.Execute("key Escape");
			Assert.False(InAppPurchasePage.Instance.m_content.activeSelf);

			// A level button puts the selection into prewarm. Escape must leave prewarm without
			// opening the quit popup.
			Assert.True(Device.Tap("LevelButton_Ep001Level001"));
			Run(0.5f);
			Device.Execute("key Escape");
			Run(0.5f);
			Assert.False(LevelSelection.InPrewarm);
			Assert.False(menu.quitPopup.m_content.activeSelf);

			// Escape opens the quit popup only when no page and no prewarm is open.
			Device.Execute("key Escape");
			Run(0.5f);
			Assert.True(menu.quitPopup.m_content.activeSelf);
			Assert.True(Device.Tap("ButtonCloseQuit"));
			Run(0.5f);
			Assert.False(menu.quitPopup.m_content.activeSelf);

			Device.Execute("key Escape");
			Run(0.5f);
			Assert.True(Device.Tap("ButtonQuit"));
			// ButtonQuit ends in a quit request, which Engine.QuitRequested records.
			Assert.True(Engine.QuitRequested);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void RateThisAppOpensOnceFromFortyLevelPlays()
		{
			Run(0.5f);
			// The count is written straight to PlayerPrefs at 39, one short of forty, so this
			// launch must not show the page.
			PlayerPrefs.SetInt("LevelPlayCount", 39);
			Restart();
			Run(0.5f);
			Assert.False(MainMenu.Instance.RateThisAppPage.m_content.activeSelf);

			// SaveLevelPlayCount must take the count from 39 to 40, and the launch after it opens
			// the page.
			SaveData.SaveLevelPlayCount();
			Restart();
			Run(0.5f);
			Assert.True(MainMenu.Instance.RateThisAppPage.m_content.activeSelf);
			Assert.True(Device.Tap("ButtonRate"));
			// The last logged line is checked, so opening the Android link must be the most recent
			// thing Rate did.
			Assert.Equal("Application.OpenURL: " + ShareToServices.Instance.m_urlAndroid, Logged[Logged.Count - 1]);
			Assert.True(Device.Tap("ButtonCloseRateThisApp"));
			Run(0.5f);
			Assert.False(MainMenu.Instance.RateThisAppPage.m_content.activeSelf);

			// Once shown and closed, the page stays shut on later launches even though the count
			// is still at or past forty.
			Restart();
			Run(0.5f);
			Assert.False(MainMenu.Instance.RateThisAppPage.m_content.activeSelf);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void DashPopupOpensOnceAfterTheDashLevelUnlessBought()
		{
			Run(0.5f);
			Assert.False(InAppPurchasePage.Instance.m_dashPopup.activeInHierarchy);
			// With the dash level marked completed, the next launch opens the purchase page on its
			// dash popup with the store content hidden.
			SaveData.SaveDashLevelCompleted();
			Restart();
			Run(0.5f);
			Assert.True(InAppPurchasePage.Instance.m_dashPopup.activeInHierarchy);
			Assert.False(InAppPurchasePage.Instance.m_storeContent.activeInHierarchy);
			Assert.True(Device.Tap("ButtonCloseDash"));
			Assert.False(InAppPurchasePage.Instance.m_content.activeSelf);

			// The second launch does not show the popup again.
			Restart();
			Run(0.5f);
			Assert.False(InAppPurchasePage.Instance.m_dashPopup.activeInHierarchy);

			// Deleting DashAdShown clears the record of the earlier showing, so only the saved
			// purchase can keep the popup closed on this launch.
			PlayerPrefs.DeleteKey("DashAdShown");
			SaveData.SaveDashPurchased();
			Restart();
			Run(0.5f);
			Assert.False(InAppPurchasePage.Instance.m_dashPopup.activeInHierarchy);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void SettingsSignOutSignInAndPrivacyPolicy()
		{
			Run(0.5f);
			MainMenu menu = MainMenu.Instance;
			Assert.True(Device.Tap("ButtonSettings"));
			Run(0.5f);
			// GameObject.Find returns only active objects, so neither sign button is active at
			// this point.
			Assert.Null(GameObject.Find("ButtonSignInToGoogle"));
			Assert.Null(GameObject.Find("ButtonSignOutFromGoogle"));

			// After the sign-out, sign-in becomes tappable. Signing in saves "true" under
			// AuthenticationChoise, and signing out brings the sign-in button back.
			menu.SignOutGooglePlay();
			Assert.False(Social.localUser.authenticated);
			Assert.True(Device.Tap("ButtonSignInToGoogle"));
			Assert.True(Social.localUser.authenticated);
			Assert.Equal("true", PlayerPrefs.GetString("AuthenticationChoise"));
			Assert.True(Device.Tap("ButtonSignOutFromGoogle"));
			Assert.False(Social.localUser.authenticated);
			Assert.NotNull(GameObject.Find("ButtonSignInToGoogle"));

			// The policy button opens an external URL, which is checked through its logged prefix.
			menu.settingsPopup.PrivacyPolicyButton();
			Assert.Contains(Logged, l => l.StartsWith("Application.OpenURL: https://www.iubenda.com/privacy-policy/"));
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void APopupWithoutItsClipsOpensAndCloses()
		{
			Run(0.5f);
			QuitPopup quit = MainMenu.Instance.quitPopup;
			// With both clips null, the popup must still open and close without throwing and leave
			// m_content in the expected state.
			quit.m_appearAnimation = quit.m_disappearAnimation = null;
			Device.Execute("key Escape");
			Run(0.1f);
			Assert.True(quit.m_content.activeSelf);
			Assert.True(Device.Tap("ButtonCloseQuit"));
			Run(0.1f);
			Assert.False(quit.m_content.activeSelf);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void TheRacingMenuOpensAgainOverTheButtonsThatItOrTheSettingsHid()
		{
			Run(0.5f);
			Assert.True(Device.Tap("ButtonSettings"));
			Run(0.5f);
			Assert.True(Device.Tap("ButtonCloseSettings"));
			// Settings are closed first and a left swipe follows. Each racing-menu round must
			// leave ButtonRacing tappable again, because Assert.True on Tap fails when the button
			// cannot be tapped.
			Device.Execute("swipe -200 0");
			Run(0.5f);
			for (int i = 0; i < 2; i++)
			{
				Assert.True(Device.Tap("ButtonRacing"));
				Run(0.5f);
				Assert.True(Device.Tap("ButtonCloseRacing"));
				Run(0.5f);
			}
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void ASwipeHeldPastItsDistanceIsReportedOnce()
		{
			Run(0.5f);
			// A fresh SwipeInput is added and OnSwipe is hooked before the press, so every swipe
			// it reports lands in the list.
			new GameObject("SwipeInput").AddComponent<SwipeInput>();
			var swipes = new List<SwipeInput.Direction>();
			SwipeInput.OnSwipe += swipes.Add;
			Input.Press(new Vector2(100f, 100f));
			Run(0.1f);
			// The finger moves 50 right and 10 down and is held 0.2 s past the swipe distance. The
			// list must still hold a single Right, not one entry per frame.
			Input.MoveTo(new Vector2(150f, 90f));
			Run(0.2f);
			Input.Release();
			Run(0.1f);
			Assert.Equal(new[] { SwipeInput.Direction.Right }, swipes);
			Assert.Equal(0, Engine.ExceptionCount);
		}
	}
}

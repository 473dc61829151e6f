/*
 * Checks how completion screenshots reach the share services and how sign-in gates social reports
 * and screens. Tests that play a level use LevelTest's loading and walking; the rest start at the
 * menu. iOS-only paths are chosen through the GAME_PLATFORM environment variable, which is cleared
 * in finally so later tests keep the default platform.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Host;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

namespace Game.Tests
{
	public class SocialShareTests : LevelTest
	{
		[Fact]
		public void CompletingALevelTakesTheScreenshotAndSharesIt()
		{
			LoadLevel();
			SkipIntro();
			WalkTo(Scenes.GoalPosition.z);
			// Four seconds after reaching the goal, the end sequence must have written
			// Screenshot.png and given the game over page its sprite.
			Run(4f);
			Assert.Equal("LEVEL COMPLETED!", Text("Topic"));

			Assert.True(File.Exists(Path.Combine(DataDir, "Screenshot.png")));
			Assert.NotNull(IngameUIManager.Instance.GameOverPage.m_screenshotImage.sprite);

			Assert.True(Device.Tap("ButtonShare"));
			// The Android share text ends with the store URL, and the file is Screenshot.png under
			// persistentDataPath.
			Assert.EndsWith(ShareToServices.Instance.m_urlAndroid, NativeShare.LastText);
			Assert.Equal(Application.persistentDataPath + "/Screenshot.png", NativeShare.LastFilePath);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void OnIOSTheShareCarriesTheScreenshotAndTheIOSLink()
		{
			Run(0.5f);
			Environment.SetEnvironmentVariable("GAME_PLATFORM", "IPhonePlayer");
			try { ShareToServices.Instance.Share(); }
			finally { Environment.SetEnvironmentVariable("GAME_PLATFORM", null); }
			Assert.Equal(ShareToServices.Instance.m_urlIOS, iOS_PostToServices.LastUrl);
			// On iOS the URL goes as its own argument, so the text carries no link, and the image
			// is the same object CaptureScreenshot holds.
			Assert.DoesNotContain("http", iOS_PostToServices.LastText);
			Assert.Same(ShareToServices.Instance.GetComponent<CaptureScreenshot>().Screenshot, iOS_PostToServices.LastImage);
		}

		[Fact]
		public void ReportsAndSocialScreensNeedSignInAndADeclinedSignInIsKept()
		{
			Run(0.5f);
			Assert.True(Social.localUser.authenticated);
			Assert.True(Device.Tap("ButtonLeaderboards"));
			// While signed in, a single report reaches Local.Achievements.
			ReportAchievement.DoReport(AchievementID.ID.Toasty);
			Assert.Single(Local.Achievements);

			// Once signed out, the report, the highscore and the leaderboards screen are all
			// dropped. The counts stay at one and zero, and the UI log line appears only from the
			// first tap.
			MainMenu.Instance.SignOutGooglePlay();
			ReportAchievement.DoReport(AchievementID.ID.Toasty);
			SocialManager.ReportHighscore(LeaderboardID.GetPlatformSpecificID(LeaderboardID.ID.KitchenScore), 10);
			Assert.True(Device.Tap("ButtonLeaderboards"));
			Assert.Single(Local.Achievements);
			Assert.Empty(Local.Scores);
			Assert.Single(Logged.FindAll(l => l == "Social: leaderboards UI shown"));

			// The sign-out is remembered, so the next launch does not sign in.
			Restart();
			Run(0.5f);
			Assert.False(Social.localUser.authenticated);
		}

		[Fact]
		public void AFailedSignInIsKeptAndNotTriedAgainOnTheNextLaunch()
		{
			// Set before the first Run so that the sign-in attempt at launch fails. The restart
			// then must not try again.
			Local.SignInSucceeds = false;
			Run(0.5f);
			Assert.Contains("Authentication failed", Logged);

			Restart();
			Run(0.5f);
			Assert.False(Social.localUser.authenticated);
		}

		[Fact]
		public void OpeningTheStoreTheCharactersAndTheRacingMenuReachAnalytics()
		{
			Run(0.5f);
			Assert.True(Device.Tap("ButtonIAPStore"));
			InAppPurchasePage.Instance.Close();
			Assert.True(Device.Tap("ButtonCharacterSelection"));
			CharacterSelectionPage.Instance.Close();
			RacingMenu.Instance.Open();
			foreach (string name in new[] { "IAPStoreOpened", "CharacterStoreOpened", "RacingMenuOpened" })
				Assert.Contains("Analytics: custom event '" + name + "'", Logged);
		}
	}
}

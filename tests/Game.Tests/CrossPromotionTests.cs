/*
 * Tests the cross-promotion feature, in two ways. Some tests run against a local promo server; the
 * others set CrossPromotion.Data directly and check item picking, link resolution and the ad
 * counters. PromoServer starts a Python script on a random port and waits until the script accepts
 * TCP connections. It then redirects the game's promotion base address to that port through
 * GAME_URL_MAP and switches the host device to real time; Dispose switches real time off and kills
 * the process. A server test must create the server before Restart, so that the game's first fetch
 * after startup goes to the stub.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using ALVORIA.CrossPromotion;
using Host;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

namespace Game.Tests
{
	public class CrossPromotionTests : LevelTest
	{
		/// <summary>Serves stubs/promo-server on 127.0.0.1 with its serve.py, as the start does.</summary>
		sealed class PromoServer : IDisposable
		{
			readonly Process m_process;
			/// <summary>
			/// Random.Next(1000) yields 0 to 999, so the port falls between 8800 and 9799. A new
			/// port is drawn for each server instance.
			/// </summary>
			public readonly int Port = 8800 + new System.Random().Next(1000);

			public PromoServer()
			{
				// Walks up from the test binary's directory, one parent at a time, until it
				// reaches a directory that contains stubs/promo-server. That directory becomes the
				// working directory, so the relative script path resolves.
				string root = AppContext.BaseDirectory;
				while (!Directory.Exists(Path.Combine(root, "stubs", "promo-server"))) root = Path.GetDirectoryName(root);
				// serve.py receives the chosen port as its only argument. Standard output and
				// standard error are redirected, so they do not reach the test console.
				m_process = Process.Start(new ProcessStartInfo("python3", $"stubs/promo-server/serve.py {Port}")
				{
					WorkingDirectory = root, RedirectStandardError = true, RedirectStandardOutput = true
				});
				// Polls at most 100 times, 50 ms apart, which is about five seconds, until a TCP
				// connect succeeds. If the server never answers, the loop ends quietly and the
				// test's later RunUntil on IsInitialized fails instead.
				for (int i = 0; i < 100; i++)
				{
					try { new TcpClient("127.0.0.1", Port).Dispose(); break; }
					catch (SocketException) { System.Threading.Thread.Sleep(50); }
				}
				// Requests the game makes under the promotion base address are rewritten to the
				// local server's root. The game reads this mapping when it starts, which is why it
				// has to be set before Restart.
				Environment.SetEnvironmentVariable("GAME_URL_MAP", $"https://promo.example/=http://127.0.0.1:{Port}/");
				Device.RealTime = true;
			}

			/// <summary>
			/// Real time is turned off before the process is killed, so tests that follow run on
			/// simulated frames again. GAME_URL_MAP is left as it was set.
			/// </summary>
			public void Dispose() { Device.RealTime = false; m_process.Kill(); m_process.Dispose(); }
		}

		/// <summary>
		/// With the served data, the intervals become 3 and 2 and the interstitial is enabled,
		/// unlike the offline defaults of 5 and 4 that the malformed-file test checks. Both the
		/// main-menu interstitial and the more-games page open the same Android download link.
		/// </summary>
		[Fact]
		public void ServedDataSetsThisGamesIntervalsAndTheMenuOpensTheInterstitial()
		{
			using (new PromoServer())
			{
				Restart();
				// Waits up to ten seconds of run time for the served file to be loaded. The extra
				// half second lets the main menu open the interstitial.
				RunUntil(() => CrossPromotion.IsInitialized, 10);
				Run(0.5f);

				Assert.Equal("MainMenu", Engine.ActiveScene);
				Assert.Equal(3, CrossPromotion.AdInterval);
				Assert.Equal(2, CrossPromotion.SquareInterval);
				Assert.True(CrossPromotion.InterstitialEnabled);
				// On Android only the other game shown there can come up; its two links open their URLs.
				string screen = Host.Device.Show();
				Assert.Contains("title: Other game A", screen);
				Assert.Contains("Text: Download", screen);
				Assert.True(Host.Device.Tap("CrossPromotionButton(Clone)"));
				// The tap's OpenURL call is expected to be the last entry logged.
				Assert.Equal("Application.OpenURL: https://promo.example/download/android/other-game-a", Logged[Logged.Count - 1]);

				// The more-games page lists the same game, with its links.
				Assert.True(Host.Device.Tap("ButtonCloseCrossPromo"));
				Run(0.5f);
				Assert.True(Host.Device.Tap("ButtonMoreGames"));
				Run(0.5f);
				// Each entry on the more-games page is found by its title followed by
				// "CrossPromo".
				Assert.NotNull(GameObject.Find("Other game ACrossPromo"));
				Assert.True(Host.Device.Tap("CrossPromotionButton(Clone)"));
				Assert.Equal("Application.OpenURL: https://promo.example/download/android/other-game-a", Logged[Logged.Count - 1]);
				Assert.Equal(0, Engine.ExceptionCount);
			}
		}

		/// <summary>
		/// Covers two consecutive failures. The first failure brings the square, showing the sprite
		/// of ItemData[1]. After a restart, the second failure brings the rewarded button instead,
		/// and tapping it shows the rewardedLevelEnd ad and leaves the coin total at 350.
		/// Presetting the skippable counter then makes the next restart show a second ad.
		/// </summary>
		[Fact]
		public void GameplaysBringTheSquareThenTheRewardedButtonThenASkippableAdOnRestart()
		{
			using (new PromoServer())
			{
				Restart();
				RunUntil(() => CrossPromotion.IsInitialized, 10);
				LoadLevel();
				Run(0.1f);
				Engine.LoadNow(Level);
				SkipIntro();
				Game.OnLevelFailed(PlayerCharacter.DeathCause.NotOnGround);
				Run(1.5f);
				Assert.True(Device.Tap("ButtonSkipRevive"));
				Run(0.5f);
				// The square is reached through the game-over page's field, so its content and
				// image can be checked directly.
				CrossPromotionDisplay square = IngameUIManager.Instance.GameOverPage.m_crossPromoSquare;
				Assert.True(square.m_content.activeInHierarchy);
				Assert.Same(CrossPromotion.Data.ItemData[1].Sprite, square.m_image.sprite);
				int logged = Logged.Count;
				Assert.True(Device.Tap("CrossPromoSquare"));
				// Only the log entries added by this tap are counted. Exactly one of them has to
				// be an OpenURL call, so earlier calls from the menu cannot satisfy the check.
				Assert.Single(Logged.GetRange(logged, Logged.Count - logged), l => l.StartsWith("Application.OpenURL"));
				Assert.False(Shown("ButtonRewardedAd"));

				Assert.True(Device.Tap("ButtonRestartBig"));
				Run(2f);
				SkipIntro();
				Game.OnLevelFailed(PlayerCharacter.DeathCause.NotOnGround);
				Run(1.5f);
				Assert.True(Device.Tap("ButtonSkipRevive"));
				Run(0.5f);
				Assert.Empty(Advertisement.Shown);
				Assert.True(Device.Tap("ButtonRewardedAd"));
				Assert.Equal(new[] { "rewardedLevelEnd" }, Advertisement.Shown);
				Assert.Equal(350, ResourceManager.CurrentSCAmount);

				// The counter is preset so that this restart brings a skippable ad, which makes
				// two ads shown in total.
				GameManager.GameplaysSinceLoadForSkippableAds = 3;
				Assert.True(Device.Tap("ButtonRestartBig"));
				Assert.Equal(2, Advertisement.Shown.Count);
				Assert.Equal(0, Engine.ExceptionCount);
			}
		}

		/// <summary>
		/// The game is pointed at a path the server does not have, so it receives the server's 404
		/// page instead of JSON. The game then keeps its offline defaults: 5 and 4, no
		/// interstitial, and the offline content on the more-games page.
		/// </summary>
		[Fact]
		public void AMissingOrMalformedFileKeepsTheOfflineDefaultsAndNoInterstitial()
		{
			using (var server = new PromoServer())
			{
				// The address answers with the server's 404 page, which is no JSON.
				Environment.SetEnvironmentVariable("GAME_URL_MAP", $"https://promo.example/=http://127.0.0.1:{server.Port}/missing/");
				Restart();
				// With no IsInitialized to wait for, a fixed 1.5 seconds gives the failed request
				// time to finish.
				Run(1.5f);

				Assert.False(CrossPromotion.IsInitialized);
				Assert.Equal(5, CrossPromotion.AdInterval);
				Assert.Equal(4, CrossPromotion.SquareInterval);
				Assert.False(CrossPromotion.InterstitialEnabled);
				Assert.False(UnityEngine.Object.FindObjectOfType<CrossPromotionInterstitial>().m_content.activeSelf);
				Assert.True(Host.Device.Tap("ButtonMoreGames"));
				Assert.True(UnityEngine.Object.FindObjectOfType<CrossPromotionPage>().m_offlineContent.activeSelf);
			}
		}

		/// <summary>
		/// Needs no server, because Data is replaced directly. Opening the interstitial when only
		/// "this-game" is listed shows no title. A later Open, after a second item has been added,
		/// shows that item, so the item is chosen again on each open.
		/// </summary>
		[Fact]
		public void AnInterstitialOpenedWithNoItemToShowFillsOnALaterOpen()
		{
			Run(0.5f);
			var interstitial = UnityEngine.Object.FindObjectOfType<CrossPromotionInterstitial>();
			CrossPromotion.Data = new Data { ItemData = new[] { Item("this-game", "1", "true", "true") } };
			interstitial.Open();
			Assert.DoesNotContain("title:", Host.Device.Show());
			interstitial.Close();
			Run(0.5f);

			CrossPromotion.Data = new Data { ItemData = new[] { Item("this-game", "1", "true", "true"), Item("a", "1", "true", "true") } };
			CrossPromotion.Data.ItemData[1].Title = "Game A";
			// An empty Buttons array means the interstitial builds no link buttons for this item.
			CrossPromotion.Data.ItemData[1].Buttons = new Link[0];
			interstitial.Open();
			Assert.Contains("title: Game A", Host.Device.Show());
		}

		/// <summary>
		/// Skippable ads come when the counter reaches 5, and the query itself resets the counter
		/// to 0. At 4 square gameplays the square is due but the rewarded level end is not; at 5
		/// the rewarded level end is due. After any purchase, the skippable ad and the square never
		/// come, while the rewarded level end still can.
		/// </summary>
		[Fact]
		public void GameplayCountersDecideAdsAndAnyPurchaseStopsSkippableAdsAndPromotion()
		{
			Run(0.5f);
			GameManager.GameplaysSinceLoadForSkippableAds = 4;
			Assert.False(AdManager.ShouldShowSkippableVideoAd());
			GameManager.GameplaysSinceLoadForSkippableAds = 5;
			Assert.True(AdManager.ShouldShowSkippableVideoAd());
			// Calling ShouldShowSkippableVideoAd has a side effect: when it returns true, it also
			// clears the counter.
			Assert.Equal(0, GameManager.GameplaysSinceLoadForSkippableAds);

			GameManager.GameplaysSinceLastCrossPromoSquare = 4;
			Assert.True(AdManager.ShouldShowCrossPromo());
			Assert.False(AdManager.ShouldShowRewardedLevelEnd());
			GameManager.GameplaysSinceLastCrossPromoSquare = 5;
			Assert.True(AdManager.ShouldShowRewardedLevelEnd());

			SaveData.SaveHasBoughtIAP();
			GameManager.GameplaysSinceLoadForSkippableAds = 5;
			Assert.False(AdManager.ShouldShowSkippableVideoAd());
			Assert.False(AdManager.ShouldShowCrossPromo());
			Assert.True(AdManager.ShouldShowRewardedLevelEnd());
		}

		/// <summary>
		/// Every field is a string, as in the served file. The URLs are built from the id, so a
		/// result such as "a-ios" shows which field a link came from.
		/// </summary>
		static ItemData Item(string id, string priority, string android, string ios, string type = "game") => new ItemData
		{
			ID = id, Priority = priority, ShowOnAndroid = android, ShowOnIOS = ios, Type = type,
			URLDownloadIOS = id + "-ios", URLDownloadAndroid = id + "-android", URLYoutube = id + "-video"
		};

		/// <summary>
		/// Fixes Unity's random seed at 1 so that the 400 draws repeat exactly from run to run. "c"
		/// has a higher priority than "a" and is shown on Android, yet the draws with the true
		/// argument return only "a", so that argument leaves out type "link". "b" is not shown on
		/// Android, and "this-game" is never drawn.
		/// </summary>
		[Fact]
		public void RandomItemsFollowPriorityAndPlatformAndLinksFollowTheirType()
		{
			Run(0.1f);
			CrossPromotion.Data = new Data
			{
				ItemData = new[] { Item("this-game", "9", "true", "true"), Item("a", "3", "true", "true"), Item("b", "1", "false", "true"), Item("c", "5", "true", "true", "link") },
				URLFacebook = "fb", URLTwitter = "tw"
			};
			UnityEngine.Random.InitState(1);
			try
			{
				var picks = new System.Collections.Generic.List<string>();
				for (int i = 0; i < 400; i++) picks.Add(CrossPromotion.GetRandomPromoItem(true).ID);
				Assert.All(picks, id => Assert.Equal("a", id));

				// Switches the platform the promotion code reads to iPhone, so "b" becomes
				// eligible.
				Environment.SetEnvironmentVariable("GAME_PLATFORM", "IPhonePlayer");
				picks.Clear();
				for (int i = 0; i < 400; i++) picks.Add(CrossPromotion.GetRandomPromoItem().ID);
				Assert.DoesNotContain("this-game", picks);
				// The eligible priorities are a=3, b=1 and c=5, which add up to 9. If picks are
				// weighted by priority, "c" is expected about 400·5/9 ≈ 222 times and "b" about
				// 400/9 ≈ 44 times. The ranges allow for this spread.
				Assert.InRange(picks.FindAll(id => id == "c").Count, 200, 300);
				Assert.InRange(picks.FindAll(id => id == "b").Count, 20, 80);

				ItemData item = CrossPromotion.Data.ItemData[1];
				// A download link resolves to the item's URL for the current platform, and a
				// youtube link to its video URL. Social link types come from Data itself, and any
				// other type falls back to "Default" and a fixed site.
				Assert.Equal(new[] { "Download", "a-ios" }, CrossPromotion.GetLinkData(new Link { Type = "download" }, item));
				Assert.Equal(new[] { "Watch Video", "a-video" }, CrossPromotion.GetLinkData(new Link { Type = "youtube" }, item));
				Assert.Equal(new[] { "Facebook", "fb" }, CrossPromotion.GetLinkData(new Link { Type = "facebook" }, item));
				Assert.Equal(new[] { "Twitter", "tw" }, CrossPromotion.GetLinkData(new Link { Type = "twitter" }, item));
				Assert.Equal(new[] { "Default", "www.promo.example" }, CrossPromotion.GetLinkData(new Link { Type = "blog" }, item));
				Environment.SetEnvironmentVariable("GAME_PLATFORM", "Android");
				Assert.Equal(new[] { "Download", "a-android" }, CrossPromotion.GetLinkData(new Link { Type = "download" }, item));
			}
			finally
			{
				// The platform override is cleared even if an assertion throws, so later tests see
				// the default platform.
				Environment.SetEnvironmentVariable("GAME_PLATFORM", null);
			}
		}
	}
}

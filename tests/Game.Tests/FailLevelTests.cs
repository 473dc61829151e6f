/*
 * Tests the death and revive flow on a loaded level. A death moves the game to WaitingForRevive.
 * After about a second the revive page offers a coin revive at a rising price and an ad revive,
 * and skipping either leads to the LEVEL FAILED page. Die and DieInBay cause deaths either
 * directly or through a hazard. Each test ends by requiring that the engine logged no exceptions.
 */
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

namespace Game.Tests
{
	public class FailLevelTests : LevelTest
	{
		[Fact]
		public void DashingOffDiesRevivesWithCoinsThenTheStoveBurnsAndSkippingEndsTheLevel()
		{
			// The first death comes from dashing right off the path at 12.5. A coin revive resets
			// the player to height 0 and brings the key back. The second death comes from dashing
			// into the stove at 14.5, which costs 100 and earns the Toasty achievement. Skipping
			// then shows the failed page with Menu and Restart but no Next, and no stars are
			// saved.
			LoadLevel();
			SkipIntro();
			WalkTo(12.5f);
			Assert.False(GameObject.Find("Key"));
			Device.Execute("swipe 100 0");
			Run(0.5f);
			Assert.Equal(GameState.WaitingForRevive, Game.GameState);
			Assert.Contains(Text("DeathCauseText"), new[] { "OH NO!", "UH OH!", "NOOOO!" });
			Run(1f);
			Assert.Equal("50", Text("RevivePriceText"));
			Assert.True(Shown("ButtonReviveSC"));

			Vector3 revivePoint = Player.transform.position;
			Assert.True(Device.Tap("ButtonReviveSC"));
			// Checks the coin total left after the 50-coin revive.
			Assert.Equal(153, ResourceManager.CurrentSCAmount);
			Assert.Equal(GameState.WaitingForStart, Game.GameState);
			Assert.Equal(0f, Player.transform.position.y);
			Assert.True(GameObject.Find("Key"));
			Run(1f);
			Assert.Equal("TAP TO START", Text("TapToStartText"));

			WalkTo(14.5f);
			Device.Execute("swipe 100 0");
			Run(0.2f);
			Assert.Contains(Text("DeathCauseText"), new[] { "BURRRN!", "HOT!" });
			Assert.True(UnityEngine.SocialPlatforms.Local.Achievements.ContainsKey(AchievementID.GetPlatformSpecificID(AchievementID.ID.Toasty)));
			Run(1.2f);
			Assert.Equal("100", Text("RevivePriceText"));
			Assert.True(Device.Tap("ButtonSkipRevive"));
			Run(0.5f);
			Assert.Equal("LEVEL FAILED!", Text("Topic"));
			Assert.True(Shown("ButtonMenu") && Shown("ButtonRestartBig") && !Shown("ButtonNext"));
			Assert.Equal(0, SaveData.GetLevelSaveData(GameManager.CurrentLevel).StarsAchieved);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		/// <summary>
		/// A second shake begins 0.3 seconds into the first. After both have finished, the camera
		/// must be back at the local position it had before the first shake.
		/// </summary>
		[Fact]
		public void AShakeDuringAnotherLeavesTheCameraWhereItWas()
		{
			LoadLevel();
			SkipIntro();
			IngameCamera camera = CameraManager.Instance.IngameCamera;
			Vector3 at = camera.transform.localPosition;
			camera.Shake(new CameraShakeValues(0.5f, 1f));
			Run(0.3f);
			camera.Shake(new CameraShakeValues(0.5f, 1f));
			Run(1.5f);
			Assert.Equal(at, camera.transform.localPosition);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		/// <summary>Dies where the player stands, as a hazard's trigger makes it.</summary>
		static void Die()
		{
			// The one-second wait after the death lets the revive page show its price and buttons
			// before callers tap.
			Touch();
			Player.Die(PlayerCharacter.DeathCause.NotOnGround);
			Run(1.2f);
		}

		/// <summary>
		/// The price doubles with each try, 50, 100 and then 200. The 200 start coins pay the first
		/// two revives and leave 50. At 200 the coin button is hidden, and an ad revive leaves the
		/// coins unchanged. The fourth death skips the revive page and ends the level at once.
		/// </summary>
		[Fact]
		public void ThePriceRisesEachTryTooFewCoinsLeaveTheAdAndTheFourthDeathEndsAtOnce()
		{
			LoadLevel();
			SkipIntro();
			Die();
			// A second death while the game is already waiting for a revive must not add a try, so
			// TryCount stays 1.
			Player.Die(PlayerCharacter.DeathCause.Hit);
			Assert.Equal(1, Game.TryCount);
			Assert.Equal("50", Text("RevivePriceText"));
			Assert.True(Device.Tap("ButtonReviveSC"));
			Die();
			Assert.Equal("100", Text("RevivePriceText"));
			Assert.True(Device.Tap("ButtonReviveSC"));
			Assert.Equal(50, ResourceManager.CurrentSCAmount);

			Die();
			Assert.Equal("200", Text("RevivePriceText"));
			Assert.False(Shown("ButtonReviveSC"));
			Assert.True(Device.Tap("ButtonReviveAd"));
			Assert.Equal(GameState.WaitingForStart, Game.GameState);
			Assert.Equal(50, ResourceManager.CurrentSCAmount);

			Die();
			Assert.Null(Text("RevivePriceText"));
			Assert.Equal("LEVEL FAILED!", Text("Topic"));
			Assert.Equal(GameState.LevelEnd, Game.GameState);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		/// <summary>
		/// Each revive button is shown or hidden again at every death. The ad button is shown only
		/// when an ad is ready, and the coin button only when the coins cover the price. Worked
		/// through: 200 − 50 leaves 150, all of it is deducted, the ad revive follows, and adding
		/// 200 meets the third price of 200.
		/// </summary>
		[Fact]
		public void AReviveButtonLeftOffOnceComesBackWhenItCanBeUsed()
		{
			LoadLevel();
			SkipIntro();
			Advertisement.Ready = false;
			Die();
			Assert.False(Shown("ButtonReviveAd"));
			Assert.True(Device.Tap("ButtonReviveSC"));

			Advertisement.Ready = true;
			ResourceManager.DeductSC(ResourceManager.CurrentSCAmount);
			Die();
			Assert.True(Shown("ButtonReviveAd"));
			Assert.False(Shown("ButtonReviveSC"));
			Assert.True(Device.Tap("ButtonReviveAd"));

			ResourceManager.AddSC(200);
			Die();
			Assert.True(Shown("ButtonReviveSC"));
			Assert.Equal(0, Engine.ExceptionCount);
		}

		/// <summary>
		/// A failed ad result leaves the game waiting, with the price unchanged. The revive
		/// countdown keeps running: the page is still up after 4 more seconds and is replaced by
		/// the failed page within the next one. No coins are spent.
		/// </summary>
		[Fact]
		public void AFailedAdDoesNotReviveAndTheTimerEndsInGameOver()
		{
			LoadLevel();
			SkipIntro();
			Die();
			Advertisement.NextResult = ShowResult.Failed;
			Assert.True(Device.Tap("ButtonReviveAd"));
			Assert.Equal(GameState.WaitingForRevive, Game.GameState);
			Assert.Equal("50", Text("RevivePriceText"));
			Run(4f);
			Assert.Equal("50", Text("RevivePriceText"));
			Run(1f);
			Assert.Null(Text("RevivePriceText"));
			Assert.Equal("LEVEL FAILED!", Text("Topic"));
			Assert.Equal(200, ResourceManager.CurrentSCAmount);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		/// <summary>
		/// Restart goes through the loading screen and reloads the same scene, with a new
		/// GameManager whose TryCount is 0. Menu returns to MainMenu with
		/// ReturningWithoutCompletion set.
		/// </summary>
		[Fact]
		public void RestartReloadsTheLevelAndMenuReturnsWithoutTheUnlock()
		{
			LoadLevel();
			SkipIntro();
			Die();
			Assert.True(Device.Tap("ButtonSkipRevive"));
			Run(0.5f);
			GameManager failed = Game;
			Assert.True(Device.Tap("ButtonRestartBig"));
			Run(0.1f);
			Assert.NotNull(Object.FindObjectOfType<LoadingScreen>());
			Run(1.5f);
			Assert.Equal(Level, Engine.ActiveScene);
			Assert.NotSame(failed, Game);
			Assert.Equal(0, Game.TryCount);

			SkipIntro();
			Die();
			Assert.True(Device.Tap("ButtonSkipRevive"));
			Run(0.5f);
			Assert.True(Device.Tap("ButtonMenu"));
			Run(1.5f);
			Assert.Equal("MainMenu", Engine.ActiveScene);
			Assert.True(LevelSelection.ReturningWithoutCompletion);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		/// <summary>Dashes left off the path at the bay's z into the hazard there, which kills: the same path as any death, with the cause's text.</summary>
		static void DieInBay(float z, params string[] texts)
		{
			WalkTo(z);
			Device.Execute("swipe -100 0");
			// Steps single frames, at most 60 of them, until the game leaves Ingame. This bounds
			// how long the hazard may take to kill.
			for (int i = 0; i < 60 && Game.GameState == GameState.Ingame; i++) Engine.Step(Device.Frame);
			Assert.Equal(GameState.WaitingForRevive, Game.GameState);
			Run(0.1f);
			Assert.Contains(Text("DeathCauseText"), texts);
		}

		static bool Achieved(AchievementID.ID id) => UnityEngine.SocialPlatforms.Local.Achievements.ContainsKey(AchievementID.GetPlatformSpecificID(id));

		/// <summary>
		/// Four hazard deaths, each followed by an ad revive. The sprinkler earns no achievement,
		/// the drop earns Splat and the balls earn Ouch. The mower adds none, so the count stays at
		/// 2.
		/// </summary>
		[Fact]
		public void TheSprinklerTheDropTheBallsAndTheMowerKillWithTheirCauses()
		{
			LoadLevel();
			SkipIntro();
			DieInBay(Scenes.SprinklerBay, "GRPLBLPR!", "AIR?!");
			Assert.Empty(UnityEngine.SocialPlatforms.Local.Achievements);
			// 1.1 seconds lets the ad revive button appear before it is tapped.
			Run(1.1f);
			Assert.True(Device.Tap("ButtonReviveAd"));

			DieInBay(Scenes.DropBay, "SPLAT!", "SQUISH!");
			Assert.True(Achieved(AchievementID.ID.Splat));
			Run(1.1f);
			Assert.True(Device.Tap("ButtonReviveAd"));

			DieInBay(Scenes.BallBay, "OUCH!", "WHY?!");
			Assert.True(Achieved(AchievementID.ID.Ouch));
			Run(1.1f);
			Assert.True(Device.Tap("ButtonReviveAd"));

			DieInBay(Scenes.MowerBay, "SLICED!", "CUT!");
			Assert.Equal(2, UnityEngine.SocialPlatforms.Local.Achievements.Count);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		/// <summary>
		/// After the mower death, both the mower and the lamp keep moving. A coin revive puts the
		/// mower back at its start and the lamp's Swing animation back to time 0 at once. The
		/// crumbs are gone one frame later, and the mower then passes the player without killing
		/// them.
		/// </summary>
		[Fact]
		public void ARevivePutsTheMowerBackToRunPastThePlayerClearsTheCrumbsAndRewindsTheLamp()
		{
			LoadLevel();
			SkipIntro();
			DieInBay(Scenes.MowerBay, "SLICED!", "CUT!");
			Transform mower = GameObject.Find("Mower").transform;
			AnimationState swing = GameObject.Find("SwingingLamp").GetComponent<Animation>()["Swing"];
			Run(1.1f);
			Assert.NotEqual(Scenes.MowerStart, mower.position);
			Assert.True(swing.time > 1f);

			Assert.True(Device.Tap("ButtonReviveSC"));
			Assert.Equal(Scenes.MowerStart, mower.position);
			Assert.Equal(0f, swing.time);
			Engine.Step(Device.Frame);
			Assert.False(GameObject.Find("Crumbs"));
			Run(2f);
			Assert.Equal(GameState.WaitingForStart, Game.GameState);
			Assert.Equal(0, Engine.ExceptionCount);
		}
	}
}

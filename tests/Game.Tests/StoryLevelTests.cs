/*
 * Plays story levels through the same input a player gives. LevelTest loads a level as Play does
 * and skips the intro. It walks the character by timing touches while the body swings around its
 * planted leg, and reads progress from position.z because the path runs along +z. Tests then check
 * game states, coins, stars, unlocks, missions, play counters, the ways out of pause, and the
 * editor-only keys. Engine.Step advances single frames where a test needs the exact frame after an
 * input, and Run covers longer spans.
 */
using System;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>A story level played as a player does: the path runs along +z from the start.</summary>
	public abstract class LevelTest : GameTest
	{
		/// <summary>
		/// Default level for these tests. Its goal and pickups fix the numbers asserted below, such
		/// as 203 coins at the end.
		/// </summary>
		protected const string Level = "Ep001Level001";

		protected static GameManager Game => GameManager.Instance;
		protected static PlayerCharacter Player => PlayerCharacter.Instance;

		/// <summary>Launches, then loads the level as the level selection's Play does.</summary>
		protected void LoadLevel(string scene = Level)
		{
			Run(0.5f);
			// CurrentLevel is set before LoadNow, as Play would set it.
			GameManager.CurrentLevel = LevelDefinitions.LevelDefinitionsDict[scene];
			Engine.LoadNow(scene);
		}

		/// <summary>A touch skips the intro once it has run 0.5 s; then the tap prompt shows.</summary>
		protected static void SkipIntro()
		{
			// 0.6 s is just past the 0.5 s after which a touch can skip the intro, and the extra
			// second lets the skip finish.
			Run(0.6f);
			Touch();
			Run(1f);
		}

		/// <summary>
		/// Maps eulerAngles.y from 0 to 360 onto -180 to 180. For example, 315 becomes (495 % 360)
		/// - 180 = -45.
		/// </summary>
		protected static float Yaw => (Player.transform.eulerAngles.y + 180f) % 360f - 180f;

		/// <summary>
		/// The body keeps turning around its planted leg (clockwise on the right one); a touch, once
		/// it faces the given yaw, plants the other leg.
		/// </summary>
		protected static void StepAt(float yaw)
		{
			// On the right leg the body turns clockwise, so yaw rises toward the target; on the
			// left leg it falls.
			bool clockwise = Player.CurrentLeg.LegSide == LegPivotPoint.Side.Right;
			// Capped at 300 frames, after which the touch happens anyway.
			for (int i = 0; i < 300; i++)
			{
				float y = Yaw;
				// The window runs from 4° before the target to 30° past it in the turn direction,
				// so a large step in one frame cannot jump over it. Clockwise toward 45, anything
				// from 41 up to 75 is accepted.
				if (clockwise ? y >= yaw - 4f && y < yaw + 30f : y <= yaw + 4f && y > yaw - 30f) break;
				Engine.Step(Device.Frame);
			}
			Touch();
		}

		/// <summary>A touch, then the frame in which its release is read (as the host runs one after each command).</summary>
		protected static void Touch()
		{
			Device.Execute("touch");
			Engine.Step(Device.Frame);
		}

		/// <summary>Steps straight along the path, swinging 45° each way, until the body passes z.</summary>
		protected static void WalkTo(float z)
		{
			// Capped at 60 steps, so a walk that stops advancing ends instead of looping forever.
			for (int i = 0; Player.transform.position.z < z && i < 60; i++)
				StepAt(Player.CurrentLeg.LegSide == LegPivotPoint.Side.Right ? 45f : -45f);
		}

		/// <summary>
		/// Returns null when no Text has that name.
		/// </summary>
		protected static string Text(string name) => UnityEngine.Object.FindObjectsOfType<Text>().FirstOrDefault(t => t.name == name)?.text;
		/// <summary>
		/// Unlike the spinner's screen-text check, a button counts here only if it exists and is
		/// interactable.
		/// </summary>
		protected static bool Shown(string button) => UnityEngine.Object.FindObjectsOfType<Button>().Any(b => b.name == button && b.interactable);
	}

	public class StoryLevelTests : LevelTest
	{
		[Fact]
		public void PlaysALevelFromTheMainMenuToLevelCompletedAndBack()
		{
			Run(0.5f);
			Assert.True(Device.Tap("LevelButton_" + Level));
			Run(0.2f);
			Assert.True(Device.Tap("ButtonPlay"));
			// 1.5 s after Play, the level scene must be the active one.
			Run(1.5f);
			Assert.Equal(Level, Engine.ActiveScene);
			SkipIntro();
			Assert.Equal("TAP TO START", Text("TapToStartText"));

			WalkTo(Scenes.GoalPosition.z);
			Run(4f);

			Assert.Equal(GameState.LevelEnd, Game.GameState);
			Assert.Equal("LEVEL COMPLETED!", Text("Topic"));
			Assert.True(Shown("ButtonNext") && Shown("ButtonRestart"));
			// 203 is the 200 a fresh save starts with plus the coins picked up on the way to the
			// goal.
			Assert.Equal(203, ResourceManager.CurrentSCAmount);
			LevelDefinition level = LevelDefinitions.LevelDefinitionsDict[Level];
			// Three stars are saved and Ep001Level002 is unlocked.
			Assert.Equal(3, SaveData.GetLevelSaveData(level).StarsAchieved);
			Assert.False(SaveData.GetLevelSaveData(LevelDefinitions.LevelDefinitionsDict["Ep001Level002"]).Locked);
			LevelGoal goal = UnityEngine.Object.FindObjectOfType<LevelGoal>();
			// The goal's fireworks clips must each be on some AudioSource in the scene.
			AudioClip[] sounds = UnityEngine.Object.FindObjectsOfType<AudioSource>().Select(s => s.clip).ToArray();
			Assert.Contains(goal.m_goalFireworks02Clip.Clip, sounds);
			Assert.Contains(goal.m_goalFireworks03Clip.Clip, sounds);

			Assert.True(Device.Tap("ButtonNext"));
			// Next returns to the main menu, and after three more seconds the newly unlocked
			// level's button is interactable.
			Run(2f);
			Assert.Equal("MainMenu", Engine.ActiveScene);
			Run(3f);
			Assert.True(Shown("LevelButton_Ep001Level002"));
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void ASoundWhoseObjectIsDestroyedLeavesThePoolSoTheNextTakesAFreeSource()
		{
			LoadLevel();
			Run(0.5f);
			// The sound follows a transform whose object is then destroyed, which must release its
			// pooled source.
			var sound = new AudioClipData { Clip = new AudioClip { name = "Beep" } };
			var follower = new GameObject("Follower");
			AudioManager.Instance.PlaySFX(sound, follower.transform);
			Run(0.1f);
			UnityEngine.Object.Destroy(follower);
			Run(0.1f);
			int logged = Logged.Count;
			Assert.True(AudioManager.Instance.PlaySFX(sound, Vector3.zero));
			// Only the log lines written by the second PlaySFX are searched. No new source may be
			// created, so the freed source was reused.
			Assert.DoesNotContain(Logged.GetRange(logged, Logged.Count - logged), l => l.StartsWith("Creating new Audio Source"));
		}

		[Fact]
		public void TheFirstTouchAfterTheIntroStartsTheGame()
		{
			LoadLevel();
			// At 0.3 s a touch is too early to skip: the game stays in the cutscene at normal
			// time.
			Run(0.3f);
			Device.Execute("touch");
			Assert.Equal(GameState.InCutscene, Game.GameState);
			Assert.Equal(1f, Time.timeScale);

			Run(0.3f);
			// Past 0.5 s the touch skips by running the intro at 5x. A second later the game waits
			// for start at 1x with the play timer at zero.
			Device.Execute("touch");
			Assert.Equal(5f, Time.timeScale);
			Run(1f);
			Assert.Equal(GameState.WaitingForStart, Game.GameState);
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal(0f, Game.PlayTimer);

			// The next touch starts play, and the timer then counts about one second per second
			// run.
			Device.Execute("touch");
			Run(1f);
			Assert.Equal(GameState.Ingame, Game.GameState);
			Assert.InRange(Game.PlayTimer, 0.9f, 1.1f);
		}

		[Fact]
		public void QuickTapsSpeedUpAndASwipeDashesAfterTheCooldown()
		{
			LoadLevel();
			SkipIntro();
			WalkTo(3f);
			// Quick taps while walking push the rotation speed past 230, and a second without taps
			// brings it back to 230.
			Assert.True(Math.Abs(Player.RotationSpeed) > 230f);
			Run(1f);
			Assert.Equal(230f, Math.Abs(Player.RotationSpeed));

			Vector3 before = Player.transform.position;
			// An upward swipe dashes 4 to 6 units forward without leaving the game.
			Device.Execute("swipe 0 100");
			Run(1f);
			Assert.InRange(Player.transform.position.z - before.z, 4f, 6f);
			Assert.Equal(GameState.Ingame, Game.GameState);

			before = Player.transform.position;
			// A second swipe right after is still within the cooldown and moves the body less than
			// 2 units.
			Device.Execute("swipe 0 100");
			Run(0.5f);
			Assert.True(Player.transform.position.z - before.z < 2f);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void MissionsCountUpAndACompletedOneIsSavedAndKept()
		{
			LoadLevel();
			SkipIntro();
			WalkTo(3.5f);
			Run(1f);
			// Walking to 3.5 picks up one cube, so the coin text reads 201 and mission 1 reads
			// 1/3.
			Assert.Equal("201", Text("SCAmountText"));
			Assert.Equal("1/3", Text("Mission1Count"));
			LevelDefinition level = GameManager.CurrentLevel;
			Assert.False(SaveData.IsMissionCompleted(level, level.Missions[0]));

			// Two more reported sugar cubes take it from 1/3 to 3/3, completing the mission and
			// saving it at once.
			MissionManager.Instance.ReportProgress(new MissionDefinition(MissionType.Collect, MissionSubType.Collectible_SugarCube), 2);
			Assert.True(MissionManager.Instance.CurrentMissions[0].Completed);
			Assert.True(SaveData.IsMissionCompleted(level, level.Missions[0]));
			Game.OnLevelCompleted();
			// With one mission completed, the level awards one star.
			Assert.Equal(1, SaveData.GetLevelSaveData(level).StarsAchieved);

			LoadLevel();
			// The completed mission comes back from the save on reload, and exactly one
			// MissionStar is found.
			Assert.True(MissionManager.Instance.CurrentMissions[0].Completed);
			Run(0.3f);
			Assert.Single(UnityEngine.Object.FindObjectsOfType<MissionStar>());
			// With 3 stars already saved, completing again with one mission done keeps the higher
			// 3.
			SaveData.SaveLevelData(level, 3);
			Game.OnLevelCompleted();
			Assert.Equal(3, SaveData.GetLevelSaveData(level).StarsAchieved);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void CompletingUnlocksTheNextLevelOnceAndHandsItToTheMainMenu()
		{
			LoadLevel("Ep001Level005");
			SkipIntro();
			// Finishing Ep001Level005 unlocks Ep002Level001 and hands that definition to
			// MainMenu.NextLevel.
			Game.OnLevelCompleted();
			LevelDefinition next = LevelDefinitions.LevelDefinitionsDict["Ep002Level001"];
			Assert.False(SaveData.GetLevelSaveData(next).Locked);
			Assert.Same(next, MainMenu.NextLevel);
			Assert.False(LevelSelection.NextLevelWasUnlockedAlready);

			// The flag stays false on a second completion in the same load. Only a fresh load that
			// finds the next level already unlocked sets it.
			Game.OnLevelCompleted();
			Assert.False(LevelSelection.NextLevelWasUnlockedAlready);

			LoadLevel("Ep001Level005");
			SkipIntro();
			Game.OnLevelCompleted();
			Assert.True(LevelSelection.NextLevelWasUnlockedAlready);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void EachStartOfALevelCountsAPlay()
		{
			LoadLevel();
			Run(0.1f);
			// Each level start adds one to the saved play count and to both ad counters.
			Assert.Equal(1, SaveData.GetLevelPlayCount());
			Assert.Equal(1, GameManager.GameplaysSinceLastCrossPromoSquare);
			Assert.Equal(1, GameManager.GameplaysSinceLoadForSkippableAds);

			LoadLevel("Ep001Level002");
			Run(0.1f);
			Assert.Equal(2, SaveData.GetLevelPlayCount());
			Assert.Equal(2, GameManager.GameplaysSinceLastCrossPromoSquare);
			Assert.Equal(2, GameManager.GameplaysSinceLoadForSkippableAds);
		}

		[Fact]
		public void PauseFreezesTimeAndEveryWayOutOfItRestoresTime()
		{
			LoadLevel();
			SkipIntro();
			Touch();
			// A time scale other than 1 shows that resuming restores the level's own scale, not 1.
			LevelData.Instance.TimeScale = 0.8f;
			Assert.True(Device.Tap("ButtonPause"));
			Assert.Equal(0f, Time.timeScale);
			float timer = Game.PlayTimer;
			Run(0.5f);
			Assert.Equal(timer, Game.PlayTimer);
			Assert.True(Device.Tap("ButtonResume"));
			Assert.Equal(0.8f, Time.timeScale);
			Assert.False(GameManager.Paused);

			Run(0.2f);
			Assert.True(Device.Tap("ButtonPause"));
			int ads = UnityEngine.Advertisements.Advertisement.Shown.Count;
			// With the counter at the ad interval, the pause restart shows one ad, sets time back
			// to 1, and leaves the counter at 1 after the reload.
			GameManager.GameplaysSinceLoadForSkippableAds = ALVORIA.CrossPromotion.CrossPromotion.AdInterval;
			Assert.True(Device.Tap("ButtonPauseRestart"));
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal(ads + 1, UnityEngine.Advertisements.Advertisement.Shown.Count);
			Run(1.5f);
			Assert.Equal(Level, Engine.ActiveScene);
			Assert.Equal(1, GameManager.GameplaysSinceLoadForSkippableAds);

			SkipIntro();
			Touch();
			Assert.True(Device.Tap("ButtonPause"));
			// Going to the menu shows no ad, sets time to 1, and marks the return as made without
			// completion.
			Assert.True(Device.Tap("ButtonPauseMenu"));
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal(ads + 1, UnityEngine.Advertisements.Advertisement.Shown.Count);
			Run(1.5f);
			Assert.Equal("MainMenu", Engine.ActiveScene);
			Assert.True(LevelSelection.ReturningWithoutCompletion);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void TheEditorsDebugKeysWorkOnlyThere()
		{
			LoadLevel();
			SkipIntro();
			Touch();
			// Outside the editor, C changes nothing.
			Device.Execute("key C");
			Assert.Equal(GameState.Ingame, Game.GameState);

			// Under WindowsEditor the debug keys act. T sets time to 10 for one frame, and after
			// that frame it is back at 1.
			Environment.SetEnvironmentVariable("GAME_PLATFORM", "WindowsEditor");
			try
			{
				Device.Execute("key T");
				Assert.Equal(10f, Time.timeScale);
				Engine.Step(Device.Frame);
				Assert.Equal(1f, Time.timeScale);

				// A completes missions 2 and 3, F drops into the revive wait, and C then ends the
				// level with 2 stars.
				Device.Execute("key A");
				Assert.Equal(new[] { false, true, true }, MissionManager.Instance.CurrentMissions.Select(m => m.Completed));
				Device.Execute("key F");
				Assert.Equal(GameState.WaitingForRevive, Game.GameState);
				Device.Execute("key C");
				Assert.Equal(GameState.LevelEnd, Game.GameState);
				Assert.Equal(2, SaveData.GetLevelSaveData(GameManager.CurrentLevel).StarsAchieved);

				// V unlocks the fifth level in list order. Q unlocks Ep011Level005 and reloads,
				// which the new GameManager instance shows.
				Device.Execute("key V");
				Assert.False(SaveData.GetLevelSaveData(LevelDefinitions.GetAllLevelsAsList()[4]).Locked);
				GameManager old = Game;
				Device.Execute("key Q");
				Engine.Step(Device.Frame);
				Assert.False(SaveData.GetLevelSaveData(LevelDefinitions.LevelDefinitionsDict["Ep011Level005"]).Locked);
				Assert.NotSame(old, Game);

				old = Game;
				// R reloads with a new GameManager, and K locks the second level in list order
				// again.
				Device.Execute("key R");
				Engine.Step(Device.Frame);
				Assert.NotSame(old, Game);
				Device.Execute("key K");
				Assert.True(SaveData.GetLevelSaveData(LevelDefinitions.GetAllLevelsAsList()[1]).Locked);
			}
			finally
			{
				// Cleared even when an assertion fails, so later tests run on the default
				// platform.
				Environment.SetEnvironmentVariable("GAME_PLATFORM", null);
			}
			Assert.Equal(0, Engine.ExceptionCount);
		}
	}
}

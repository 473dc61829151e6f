/*
 * Plays the four boss levels through and then drives each boss manager directly, checking
 * hitpoints, the first mission, the goal and that Engine.ExceptionCount stays 0. Every test starts
 * with LoadLevel and SkipIntro, then advances play with Run, RunUntil, WalkTo and Touch, so each
 * assertion is tied to the seconds of play before it. Boss, Weight and DefeatBoss search the live
 * scene on every read, so they follow whichever level was loaded last, which the debug-key test
 * relies on when it loads a second level.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The four boss fights, won (and lost) through their composed scenes; then each manager's rules.</summary>
	public class BossTests : LevelTest
	{
		/// <summary>
		/// Yields null while no EnemyFollower exists, so conditions polled before the boss appears
		/// test the object's truth value first.
		/// </summary>
		static EnemyFollower Boss => UnityEngine.Object.FindObjectOfType<EnemyFollower>();
		static GameObject Weight => GameObject.Find("Weight");
		/// <summary>
		/// Takes the boss mission to be the first of the current missions.
		/// </summary>
		static MissionManager.MissionPair DefeatBoss => MissionManager.Instance.CurrentMissions[0];

		static void Step() => StepAt(Player.CurrentLeg.LegSide == LegPivotPoint.Side.Right ? 45f : -45f);

		/// <summary>Steps until the player bumps the weight off the path.</summary>
		static void BumpWeight()
		{
			// At most five steps: the loop stops once the weight's x reaches 0.5, and the
			// assertion fails if five were not enough.
			for (int i = 0; i < 5 && Weight.transform.position.x < 0.5f; i++) Step();
			Assert.True(Weight.transform.position.x >= 0.5f);
		}

		/// <summary>Defeat_Boss reported, then the player walks into the lowered goal: LEVEL COMPLETED with the stars saved.</summary>
		void WinsTheLevel(string level)
		{
			Assert.True(DefeatBoss.Completed);
			WalkTo(Scenes.GoalPosition.z - 0.5f);
			RunUntil(() => Game.GameState == GameState.LevelEnd, 8f);
			// A further half second passes before the end page's text is read.
			Run(0.5f);
			Assert.Equal("LEVEL COMPLETED!", Text("Topic"));
			LevelDefinition def = LevelDefinitions.LevelDefinitionsDict[level];
			Assert.True(SaveData.IsMissionCompleted(def, def.Missions[0]));
			Assert.True(SaveData.GetLevelSaveData(def).StarsAchieved >= 1);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void HammerTimeIsWonByDroppingTheHammerOnTheBossTwice()
		{
			LoadLevel("Ep003Level001");
			SkipIntro();
			WalkTo(6.2f);
			RunUntil(() => Boss && Boss.transform.position.z < 13.5f, 6f);
			BumpWeight();
			// After one drop the boss retreats past z 16.9 while the mission stays open, since the
			// fight takes two hits.
			RunUntil(() => Boss.transform.position.z > 16.9f, 4f);
			Assert.False(DefeatBoss.Completed);

			Device.Execute("swipe 0 -100");
			Run(1f);
			// The weight can fall again only once its Rigidbody is no longer kinematic, the
			// rearming that the manager test below times at between 3.1 and 6.1 seconds after a
			// drop.
			RunUntil(() => Boss.transform.position.z < 13.5f && !Weight.GetComponent<Rigidbody>().isKinematic, 8f);
			WalkTo(6.2f);
			BumpWeight();
			RunUntil(() => DefeatBoss.Completed, 4f);
			WinsTheLevel("Ep003Level001");
		}

		[Fact]
		public void WineAndCheeseIsWonByBaitingTheTrapWithBothPieces()
		{
			LoadLevel("Ep006Level001");
			SkipIntro();
			WalkTo(6.8f);
			Assert.NotNull(GameObject.Find("TrapJaws"));
			RunUntil(() => !Boss.IsChasing, 6f);
			// The first bait leaves the boss at 0 hitpoints without ending the fight; as the
			// manager test below shows, only the next hit kills it.
			Assert.Equal(0, Boss.m_hitpointData.CurrentHitpoint);
			Assert.True(UnityEngine.SocialPlatforms.Local.Achievements.ContainsKey(AchievementID.GetPlatformSpecificID(AchievementID.ID.ItsATrap)));

			Device.Execute("swipe 0 -100");
			Run(1f);
			Assert.True(Player.IsCarryingObject);
			WalkTo(6.8f);
			RunUntil(() => DefeatBoss.Completed, 10f);
			RunUntil(() => Game.GameState == GameState.Ingame, 6f);
			WinsTheLevel("Ep006Level001");
		}

		[Fact]
		public void IronCurtainIsWonBySettingBothTrapsOnThePath()
		{
			LoadLevel("Ep009Level001");
			SkipIntro();
			WalkTo(9f);
			RunUntil(() => DefeatBoss.Completed, 6f);
			Assert.True(Boss.m_hitpointData.IsDead);
			WinsTheLevel("Ep009Level001");
		}

		[Fact]
		public void IronCurtainsShotComesDownOnAPlayerStandingOnThePath()
		{
			LoadLevel("Ep009Level001");
			SkipIntro();
			WalkTo(2.5f);
			// Polls until a Projectile exists in the scene, then allows two seconds for the player
			// to reach the revive state.
			RunUntil(() => Find<Projectile>(), 10f);
			RunUntil(() => Game.GameState == GameState.WaitingForRevive, 2f);
			Run(0.1f);
			Assert.Contains(Text("DeathCauseText"), new[] { "OUCH!", "WHY?!" });
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void OnWheelsIsWonByThrowingTwoNailsUnderTheCar()
		{
			LoadLevel("Ep012Level001");
			SkipIntro();
			WalkTo(14.5f);
			RunUntil(() => DefeatBoss.Completed, 10f);
			WinsTheLevel("Ep012Level001");
		}

		[Fact]
		public void ABossThatReachesThePlayerKillsAndTheRevivePageOpens()
		{
			LoadLevel("Ep012Level001");
			SkipIntro();
			// The player is not walked anywhere, so the boss has to come to it; the 1.2 s wait
			// lets the revive page show its button.
			Touch();
			RunUntil(() => Game.GameState == GameState.WaitingForRevive, 6f);
			Run(1.2f);
			Assert.True(Shown("ButtonReviveSC"));
			Assert.False(DefeatBoss.Completed);
			Assert.Equal(0, Engine.ExceptionCount);
		}
	
		static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
		static float GoalY => GameObject.Find("GoalHolder").transform.position.y;

		[Fact]
		public void HammerTimeHitsOnlyABossInTheAreaAndTheSecondHitEndsTheFight()
		{
			LoadLevel("Ep003Level001");
			SkipIntro();
			Touch();
			var manager = Find<PuzzleBoss001Manager>();
			// From here the manager is driven by its messages instead of by play, and the first
			// drop fires while the boss is outside the hit area.
			Engine.Send(manager.m_startAnimProxy, "OnAction001");
			Run(0.1f);
			Collider weight = Weight.GetComponent<Collider>();
			Engine.Send(manager.m_weightDropTrigger, "OnTriggerEnter", weight);
			// The drop stops the boss at once, but 1 s later it still has 2 hitpoints because it
			// was not in the area; it moves again by 3.1 s, and the weight stays kinematic until
			// between 3.1 and 6.1 s.
			Assert.Equal(0f, Boss.GetSpeed());
			Run(1f);
			Assert.Equal(2, Boss.m_hitpointData.CurrentHitpoint);
			Run(2.1f);
			Assert.Equal(1f, Boss.GetSpeed());
			Assert.True(manager.m_weightRigidbody.isKinematic);
			Run(3f);
			Assert.False(manager.m_weightRigidbody.isKinematic);

			for (int hit = 1; hit <= 2; hit++)
			{
				// Standing 1.5 forward of the hit area's centre the boss is hit: hit 1 leaves 2 -
				// 1 = 1 hitpoint and the mission open, hit 2 leaves 0 and completes it.
				Boss.transform.position = manager.m_hitAreaCenter.position + Vector3.forward * 1.5f;
				Engine.Send(manager.m_weightDropTrigger, "OnTriggerEnter", weight);
				Run(0.6f);
				Assert.Equal(2 - hit, Boss.m_hitpointData.CurrentHitpoint);
				Run(2.5f);
				Assert.True(Boss.transform.position.z > 16f);
				Assert.Equal(hit == 2, DefeatBoss.Completed);
				// Each round lasts 0.6 + 2.5 + 3.5 = 6.6 s, past the 6.1 s by which the weight is
				// free to drop again.
				Run(3.5f);
			}
			Assert.Equal(1.2f, Boss.GetSpeed(), 3);
			Assert.True(GameObject.Find("GoalTrigger").GetComponent<Collider>().enabled);
			Assert.False(manager.m_bossDeathCollider.enabled);
			// The fight's end lowers the goal to y 0 and detaches it from its parent.
			Assert.Equal(0f, GoalY, 3);
			Assert.Null(GameObject.Find("Goal").transform.parent);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void WineAndCheeseSendsTheBossBackWhileItHasHitpointsAndFinishesBelowZero()
		{
			LoadLevel("Ep006Level001");
			SkipIntro();
			Touch();
			var manager = Find<PuzzleBoss002Manager>();
			manager.SetTrapActive(true);
			WalkTo(2f);
			Assert.False(Player.IsCarryingObject);

			// At z 12 the first hit sends the boss back to z 16 over about 5.2 s, and the death
			// collider is on again only after that return.
			Boss.transform.position = new Vector3(0f, 0f, 12f);
			manager.BossGetHit();
			Assert.False(manager.m_bossDeathCollider.enabled);
			Run(5.2f);
			Assert.Equal(16f, Boss.transform.position.z, 2);
			Assert.True(manager.m_bossDeathCollider.enabled);
			Assert.False(DefeatBoss.Completed);

			manager.BossGetHit();
			Assert.True(Boss.m_hitpointData.IsDead);
			Run(1.6f);
			Assert.True(DefeatBoss.Completed);
			Assert.False(manager.m_bossDeathCollider.enabled);
			Run(3f);
			Assert.False(manager.m_rope.activeSelf);
			Assert.Equal(0f, GoalY, 3);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void IronCurtainMovesAndFiresEveryIntervalAndEndsOneSecondAfterTheBossDies()
		{
			LoadLevel("Ep009Level001");
			SkipIntro();
			Touch();
			var manager = Find<PuzzleBoss003Manager>();
			manager.Initialize();
			Run(3f);
			// After 3 s the boss stands at x -3, then crosses beyond 2.9 without firing; a shot
			// appears only after one more position-change interval and flies towards negative x.
			Assert.Equal(-3f, Boss.transform.position.x, 2);
			RunUntil(() => Boss.transform.position.x > 2.9f, 4f);
			Assert.Null(Find<Projectile>());
			Run(manager.m_positionChangeInterval + 0.2f);
			Projectile shot = Find<Projectile>();
			Assert.NotNull(shot);
			Assert.True(shot.GetComponent<Rigidbody>().velocity.x < 0f);

			manager.GetHit();
			Run(0.1f);
			Assert.False(manager.m_bossDeathTrigger.activeSelf);
			Run(2f);
			Assert.True(manager.m_bossDeathTrigger.activeSelf);
			manager.GetHit();
			Assert.True(Boss.m_hitpointData.IsDead);
			// Completion comes between 0.9 and 1.1 s after the killing hit, the one second of the
			// test name.
			Run(0.9f);
			Assert.False(DefeatBoss.Completed);
			Run(0.2f);
			Assert.True(DefeatBoss.Completed);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void OnWheelsCountsEachNailOnceAndRunsTheEndSequenceOnDeath()
		{
			LoadLevel("Ep012Level001");
			SkipIntro();
			Touch();
			var manager = Find<PuzzleBoss004Manager>();
			int ended = 0;
			manager.m_endTrigger.m_customEvent.AddListener(data => ended++);
			var nail = new GameObject("Nail").AddComponent<BoxCollider>();
			manager.AddObstacle(nail);
			// One nail takes the boss to 0 hitpoints and is disabled, so it cannot be counted
			// again.
			Engine.Send(Boss, "OnTriggerEnter", nail);
			Assert.Equal(0, Boss.m_hitpointData.CurrentHitpoint);
			Assert.False(nail.enabled);

			Boss.GetHit();
			Assert.True(DefeatBoss.Completed);
			Assert.False(manager.m_bossCar.gameObject.activeSelf);
			Run(1.1f);
			Assert.Equal(1, ended);
			// The goal is still at Scenes.GoalHeight 1.1 s after the death and down at y 0 by 3.1
			// s; the end trigger has fired exactly once by then.
			Assert.Equal(Scenes.GoalHeight, GoalY, 3);
			Run(2f);
			Assert.Equal(0f, GoalY, 3);
			// The hit's delay has passed: the boss that died meanwhile stays stopped.
			Assert.Equal(0f, Boss.GetSpeed());
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void TheBossesDebugKeysDoNothingOnTheDevice()
		{
			LoadLevel("Ep012Level001");
			SkipIntro();
			Touch();
			// Y once on the car level, then Z twice 2.2 s apart on the hammer level, must leave
			// both fights undecided.
			Device.Execute("key Y");
			Run(1.5f);
			Assert.False(DefeatBoss.Completed);
			Assert.False(Boss.m_hitpointData.IsDead);

			LoadLevel("Ep003Level001");
			SkipIntro();
			Touch();
			for (int i = 0; i < 2; i++)
			{
				Device.Execute("key Z");
				Run(2.2f);
			}
			Assert.False(DefeatBoss.Completed);
			Assert.Equal(0, Engine.ExceptionCount);
		}
	}
}

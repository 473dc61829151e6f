using System;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The four boss fights, won (and lost) through their composed scenes; then each manager's rules.</summary>
	public class BossTests : LevelTest
	{
		static EnemyFollower Boss => UnityEngine.Object.FindObjectOfType<EnemyFollower>();
		static GameObject Weight => GameObject.Find("Weight");
		static MissionManager.MissionPair DefeatBoss => MissionManager.Instance.CurrentMissions[0];

		/// <summary>Runs frames until the condition holds (at most the given seconds).</summary>
		static void RunUntil(Func<bool> done, float seconds)
		{
			for (int i = 0; i < seconds * 60 && !done(); i++) Engine.Step(Device.Frame);
			Assert.True(done());
		}

		static void Step() => StepAt(Player.CurrentLeg.LegSide == LegPivotPoint.Side.Right ? 45f : -45f);

		/// <summary>Steps until the player bumps the weight off the path.</summary>
		static void BumpWeight()
		{
			for (int i = 0; i < 5 && Weight.transform.position.x < 0.5f; i++) Step();
			Assert.True(Weight.transform.position.x >= 0.5f);
		}

		/// <summary>Defeat_Boss reported, then the player walks into the lowered goal: LEVEL COMPLETED with the stars saved.</summary>
		void WinsTheLevel(string level)
		{
			Assert.True(DefeatBoss.Completed);
			WalkTo(15.5f);
			RunUntil(() => Game.GameState == GameState.LevelEnd, 8f);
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
			RunUntil(() => Boss.transform.position.z > 16.9f, 4f);
			Assert.False(DefeatBoss.Completed);

			Device.Execute("swipe 0 -100");
			Run(1f);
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
			Assert.Equal(0, Boss.m_hitpointData.CurrentHitpoint);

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
			Touch();
			RunUntil(() => Game.GameState == GameState.WaitingForRevive, 6f);
			Run(1.2f);
			Assert.True(Shown("ButtonReviveSC"));
			Assert.False(DefeatBoss.Completed);
			Assert.Equal(0, Engine.ExceptionCount);
		}
	}
}

using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The missions that the objects in the bays right of the path report, each played in a level that has it.</summary>
	public class MissionTests : LevelTest
	{
		/// <summary>Walks to the bay's z, lets the body turn on its planted leg for the frames, dashes to the right into the bay and runs the seconds.</summary>
		static void DashRightAt(float z, float seconds, int frames = 0)
		{
			WalkTo(z);
			Run(frames * Device.Frame);
			Device.Execute("swipe 100 0");
			Run(seconds);
		}

		/// <summary>The level's mission at index is done, saved under the level and starred on its item of the missions page.</summary>
		static void AssertDone(int index)
		{
			LevelDefinition level = GameManager.CurrentLevel;
			Assert.True(MissionManager.Instance.CurrentMissions[index].Completed);
			Assert.True(SaveData.IsMissionCompleted(level, level.Missions[index]));
			Assert.True(Object.FindObjectOfType<IngameMissionsPage>().GetComponentsInChildren<MissionUIItem>(true)[index].m_contentAchieved.activeSelf);
		}

		[Fact]
		public void ADashBreaksTheObjectAndItsStarCountsOnTheMainMenu()
		{
			LoadLevel("Ep001Level002");
			SkipIntro();
			DashRightAt(Scenes.DashBay, 1f);
			Assert.False(GameObject.Find("Dash_CoffeeCup"));
			Assert.True(Object.FindObjectOfType<ExplosionEffect>());
			Assert.Equal("1/1", Text("Mission2Count"));
			AssertDone(1);

			Run(3.5f);
			Device.Execute("swipe -100 0");
			Run(1f);
			WalkTo(Scenes.GoalPosition.z);
			Run(4f);
			Assert.Equal("LEVEL COMPLETED!", Text("Topic"));
			Assert.Equal("*", Text("Mission2Star"));
			Assert.Equal(3, SaveData.GetLevelSaveData(GameManager.CurrentLevel).StarsAchieved);
			Assert.True(Device.Tap("ButtonNext"));
			Run(2f);
			Assert.Contains("text CurrentStarsText: 3", Device.Show());
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void TheChaserSentOffByTheDashIsDefeatedWhenItCrashesAtItsEnd()
		{
			LoadLevel("Ep001Level003");
			SkipIntro();
			DashRightAt(Scenes.DefeatBay, 1f);
			Assert.False(MissionManager.Instance.CurrentMissions[1].Completed);
			Run(5f);
			AssertDone(1);
			Assert.Equal(GameState.Ingame, Game.GameState);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void TheChaserExplodesOnceOnItsLastItem()
		{
			LoadLevel("Ep001Level003");
			SkipIntro();
			DashRightAt(Scenes.DefeatBay, 0.5f);
			var chaser = Object.FindObjectOfType<ChaserGeneric>();
			int reports = Logged.Count;
			chaser.CollectItem();
			chaser.CollectItem();
			Assert.Single(Logged.Skip(reports), l => l.StartsWith("wq debug MissionManager::ReportProgress"));
			Assert.True(MissionManager.Instance.CurrentMissions[1].Completed);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void AMissionStarFollowsItsObjectsParent()
		{
			LoadLevel();
			Run(0.1f);
			var shelf = new GameObject("Shelf");
			var cube = new GameObject("Cube").AddComponent<Collectible>();
			cube.transform.parent = shelf.transform;
			cube.m_missionObjectType = MissionSubType.Collectible_SugarCube;
			Run(0.1f);
			Assert.NotNull(shelf.GetComponentInChildren<MissionStar>());
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void TheLollipopAndAnotherPhysicsObjectOnThePathCount()
		{
			LoadLevel("Ep001Level003");
			SkipIntro();
			WalkTo(14f);
			Run(1f);
			Assert.Equal("1/1", Text("Mission3Count"));
			AssertDone(0);
			AssertDone(2);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void ThreeRollsKickedIntoTheDryRoomDryIt()
		{
			LoadLevel("Ep001Level004");
			SkipIntro();
			// 22 frames after the step the body has turned to z 11, off the rolls' line, where a dash once scattered them.
			DashRightAt(Scenes.CustomBay, 3f, 22);
			Assert.Equal("把房间弄干", Text("Mission3Text"));
			AssertDone(2);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void TheDashFillsThePileWhichFiresItsEventOnceAndLiftsIt()
		{
			LoadLevel("Ep001Level005");
			SkipIntro();
			var pile = Object.FindObjectOfType<PilePuzzle>();
			int done = 0;
			pile.m_customEvents.AddListener(data => done++);
			DashRightAt(Scenes.CustomBay, 1f);
			Assert.Equal(1, done);
			Assert.Equal("抬桩", Text("Mission3Text"));
			AssertDone(2);

			pile.AddToPile();
			Assert.Equal(1, done);
			Assert.Equal(0, Engine.ExceptionCount);
		}
	}
}

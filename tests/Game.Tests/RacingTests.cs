using Host;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The racing menu and a race on the composed course: a car that holds right drives the ring
	/// (goal at its top, midpoint at its bottom), three score objects worth 1000 on it, two laps.
	/// </summary>
	public class RacingTests : LevelTest
	{
		new const string Level = "Racing001";

		static PlayerCar Car => PlayerCar.Instance;
		static LevelDefinition Definition => LevelDefinitions.LevelDefinitionsDict[Level];

		/// <summary>The tap that starts the countdown, and the 3 s up to GO.</summary>
		static void StartRace()
		{
			Device.Execute("touch");
			Run(3f);
		}

		[Fact]
		public void RacesFromTheRacingMenuToTheResultPage()
		{
			Run(0.5f);
			Device.Execute("swipe -200 0");
			Run(0.5f);
			Assert.True(Device.Tap("ButtonRacing"));
			Run(0.5f);
			Assert.Equal("Kitchen Rally", Text("RacingTopic1"));
			Assert.Equal("10", Text("RacingRequiredStars1"));
			Assert.Equal("250", Text("RacingPrice1"));
			Assert.False(Shown("LevelButton_Racing001"));
			ResourceManager.AddSC(100);
			Assert.True(Device.Tap("ButtonUnlockRacing1"));
			Run(0.5f);
			Assert.Equal(50, ResourceManager.CurrentSCAmount);
			Assert.True(Device.Tap("LevelButton_Racing001"));
			Run(1.5f);
			Assert.Equal(Level, Engine.ActiveScene);

			SkipIntro();
			Assert.Equal("TAP TO START", Text("TapToRaceText"));
			Assert.Equal("-", Text("BestTime"));
			Device.Execute("touch");
			Run(0.1f);
			Assert.Equal("3", Text("CountdownText"));
			Assert.Equal(GameState.WaitingForStart, Game.GameState);
			Run(3f);
			Assert.Equal("GO", Text("CountdownText"));
			Assert.True(Car.Driving);

			Assert.True(Device.Execute("press SteerRight"));
			RunUntil(() => Game.Lap == 1, 2f);
			Assert.Equal("1/2", Text("RacingLap"));
			RunUntil(() => Game.Lap == 2, 4f);
			Run(0.1f);
			Assert.Equal("2/2", Text("RacingLap"));
			Assert.Equal("FINAL LAP!", Text("DeathCauseText"));
			Run(0.5f);
			Assert.Equal("1000", Text("RacingPoints"));
			// The crate broke; its explosion goes on.
			Assert.True(Object.FindObjectOfType<ExplosionEffect>());
			Assert.Equal("2nd", Text("RacingRank"));
			RunUntil(() => Game.GameState == GameState.LevelEnd, 4f);
			float time = Game.PlayTimer;
			Assert.InRange(time, 7f, 8f);

			Run(7f);
			Assert.Equal("2", Text("RaceRank"));
			Assert.Equal("+9930", Text("TimePoints"));
			Assert.Equal("+2000", Text("RankPoints"));
			Assert.Equal("+1000", Text("PhysicsPoints"));
			Assert.Equal("12930", Text("TotalPoints"));
			Assert.Equal("NEW HIGHSCORE!", Text("Highscore"));
			Assert.Equal(12930, SaveData.GetLevelSaveData(Definition).BestScore);
			Assert.Equal(time, SaveData.GetLevelSaveData(Definition).BestTime);
			string board = LeaderboardID.GetPlatformSpecificID(Definition.LeaderID);
			Assert.Equal(new long[] { 12930 }, Local.Scores[board]);

			Assert.False(Shown("ButtonRaceLeaderboard"));
			Assert.True(Device.Tap("ButtonRaceContinue"));
			Run(0.2f);
			Assert.True(Shown("ButtonMenu") && Shown("ButtonRestartBig"));
			Assert.True(Device.Tap("ButtonRestartBig"));
			Run(1.5f);
			SkipIntro();
			Assert.Equal(TimeFormat.GetTimeAsString(time, true, true, true), Text("BestTime"));
			Assert.Equal("12930", Text("BestScore"));
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void ALapCountsOnlyAfterTheMidpointAndOnlyThePlayersLapsReachTheGame()
		{
			LoadLevel(Level);
			SkipIntro();
			StartRace();
			Collider goal = GameObject.Find("GoalLine").GetComponent<Collider>(), midpoint = GameObject.Find("Midpoint").GetComponent<Collider>();
			Collider player = Car.GetComponent<Collider>(), ai = GameObject.Find("AICar2").GetComponent<Collider>();
			Car car = Car.GetComponent<Car>(), aiCar = ai.GetComponent<Car>();
			void Cross(Collider line, Collider by) => Engine.Send(line.GetComponent<RacingGoalTrigger>(), "OnTriggerEnter", by);

			// The start is before the line, the midpoint counted: the first crossing is lap 1.
			Cross(goal, player);
			Assert.Equal((0, 1), (car.Lap, Game.Lap));
			Cross(goal, player);
			Assert.Equal((0, 1), (car.Lap, Game.Lap));
			Cross(midpoint, player);
			Cross(goal, player);
			Assert.Equal((1, 2), (car.Lap, Game.Lap));

			Cross(goal, ai);
			Cross(midpoint, ai);
			Cross(goal, ai);
			Assert.Equal((1, 2), (aiCar.Lap, Game.Lap));
			Assert.Equal(GameState.Ingame, Game.GameState);

			Cross(midpoint, player);
			Cross(goal, player);
			Assert.Equal(GameState.LevelEnd, Game.GameState);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void TheResultCountsTimeRankAndPhysicsPointsAndKeepsTheBest()
		{
			// The course's data: 10000 time points, less 33 a second from 5 s on, rounded down to tens.
			LoadLevel(Level);
			Run(0.5f);
			GameOverRacingPage page = Object.FindObjectOfType<GameOverPage>().m_racingPage;
			string board = LeaderboardID.GetPlatformSpecificID(Definition.LeaderID);

			// Far too slow: no time points; a fourth place gets no rank points.
			page.SetFinalStats(400f, 3, 5);
			Assert.Equal("4", page.m_rankText.text);
			Assert.Equal("NEW HIGHSCORE!", page.m_highscoreText.text);

			// 20.9 s: 15 whole seconds late, 10000 - 495 = 9505, so 9500; first place 3000.
			page.SetFinalStats(20.9f, 0, 7);
			Assert.Equal("NEW HIGHSCORE!", page.m_highscoreText.text);
			// Before 5 s nothing is deducted: 10000 + 2000 (second) + 0.
			page.SetFinalStats(4.5f, 1, 0);
			Assert.Equal("BEST 12507", page.m_highscoreText.text);
			// 100 s: 10000 - 95 * 33 = 6865, so 6860; third place 1000.
			page.SetFinalStats(100f, 2, 0);
			Assert.Equal("BEST 12507", page.m_highscoreText.text);
			Assert.Equal(new long[] { 5, 12507, 12000, 7860 }, Local.Scores[board]);

			// The best score and the best time are kept apart.
			SaveData.LevelSaveData best = SaveData.GetLevelSaveData(Definition);
			Assert.Equal((12507, 4.5f), (best.BestScore, best.BestTime));

			// A course played with no current level is scored, but neither saved nor reported.
			GameManager.CurrentLevel = null;
			page.SetFinalStats(20.9f, 0, 0);
			Assert.Equal("1", page.m_rankText.text);
			Assert.Equal(4, Local.Scores[board].Count);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void TheRankIsTheNumberOfCarsFurtherAlong()
		{
			LoadLevel(Level);
			SkipIntro();
			Transform ai1 = GameObject.Find("AICar1").transform, ai2 = GameObject.Find("AICar2").transform;
			// All before their first lap: the order is how far round the ring they are.
			ai1.position = Scenes.OnCourse(90f);
			Car.transform.position = Scenes.OnCourse(180f);
			ai2.position = Scenes.OnCourse(270f);
			Run(0.1f);
			Assert.Equal((1, 2, 0), (Car.Rank, ai1.GetComponent<Car>().Ranking, ai2.GetComponent<Car>().Ranking));

			// A lap counts for more than any distance round the ring.
			Engine.Send(GameObject.Find("GoalLine").GetComponent<RacingGoalTrigger>(), "OnTriggerEnter", ai1.GetComponent<Collider>());
			Run(0.1f);
			Assert.Equal((2, 0, 1), (Car.Rank, ai1.GetComponent<Car>().Ranking, ai2.GetComponent<Car>().Ranking));
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void ACarThatFallsOrGetsStuckIsPutBackAtItsLastSavePoint()
		{
			LoadLevel(Level);
			SkipIntro();
			StartRace();
			// Not steering, the car leaves the ring straight ahead and drops off the far edge.
			RunUntil(() => !Car.Driving, 2f);
			Assert.False(Car.Driving);
			Run(0.1f);
			Assert.True(Vector3.Distance(Scenes.CarStart, Car.transform.position) < 0.01f);
			Assert.Equal(0f, Car.Speed);
			Run(2f);
			Assert.True(Car.Driving);

			// Round to the midpoint's save point, then held fast: after 1.25 s below speed 10 it is put back there.
			Device.Execute("press SteerRight");
			RunUntil(() => Car.transform.position.x < Scenes.CourseCenter.x - 3f && Car.transform.position.z < Scenes.CourseCenter.z - 3f, 4f);
			var body = Car.GetComponent<Rigidbody>();
			body.velocity = Vector3.zero;
			body.isKinematic = true;
			Run(1f);
			Assert.True(Car.Driving);
			Run(0.5f);
			Assert.False(Car.Driving);
			Assert.True(Vector3.Distance(Scenes.OnCourse(180f), Car.transform.position) < 0.01f);
			Assert.Equal(270f, Car.transform.eulerAngles.y, 1);
			Assert.Equal(0, Engine.ExceptionCount);
		}
	}
}

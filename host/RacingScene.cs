// The racing levels (every "Racing…" scene of a racing episode): one composer for all. The story
// level's base (managers, player, camera intro, in-game UI and pages) in racing mode, with the
// racing level data, a flat round course (a floor, a closed spline, the goal at the top of the
// ring, the midpoint at its bottom, two save points, three score objects, an edge that sends a car
// back), the player's car and two AI cars that follow waypoints, the steering input, the racing
// HUD, prewarm and result page.
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>The ring that a car holding right drives (its turning circle): centre and radius.</summary>
		public static readonly Vector3 CourseCenter = new Vector3(13.4f, 0f, 0.4f);
		public const float CourseRadius = 9.9f;

		/// <summary>Where the player's car starts, facing +z, left of the ring.</summary>
		public static readonly Vector3 CarStart = Vector3.zero;

		/// <summary>The point of the ring at angle degrees, clockwise from its top (the goal).</summary>
		public static Vector3 OnCourse(float degrees, float y = 0f)
		{
			float a = degrees * Mathf.Deg2Rad;
			return CourseCenter + new Vector3(Mathf.Sin(a) * CourseRadius, y, Mathf.Cos(a) * CourseRadius);
		}

		static void RacingScene()
		{
			PlayerCharacter player = LevelBase();
			player.transform.position = CarStart;

			var data = Add<RacingLevelData>("RacingLevelData");
			data.m_dontDestroyOnLoad = false;
			data.Laps = 2;
			data.MaxPoints = 10000;
			data.PointDeductionStartsAtSeconds = 5;
			data.PointDeductionPerSecond = 33;

			// The floor under the ring; past its far edge, a drop that sends the car back.
			GameObject floor = Make("Track");
			floor.transform.position = new Vector3(CourseCenter.x, -0.5f, CourseCenter.z);
			floor.AddComponent<BoxCollider>().size = new Vector3(2f * CourseRadius + 12f, 1f, 2f * CourseRadius + 12f);
			GameObject edge = Make("Edge", null, typeof(RacingDeathTrigger));
			edge.transform.position = new Vector3(CourseCenter.x, 0.5f, CourseCenter.z + CourseRadius + 10f);
			edge.AddComponent<BoxCollider>().size = new Vector3(60f, 4f, 4f);
			edge.GetComponent<BoxCollider>().isTrigger = true;

			var spline = Add<Dreamteck.Splines.SplineComputer>("CourseSpline");
			spline.points = new Vector3[17];
			for (int i = 0; i <= 16; i++) spline.points[i] = OnCourse(22.5f * i);

			Zone<RacingGoalTrigger>("GoalLine", OnCourse(0f, 0.5f), new Vector3(1f, 1f, 10f)).m_type = RacingGoalTrigger.Type.Goal;
			Zone<RacingGoalTrigger>("Midpoint", OnCourse(180f, 0.5f), new Vector3(1f, 1f, 10f)).m_type = RacingGoalTrigger.Type.Midpoint;
			RacingSavePoint("SavePointStart", CarStart, 0f, new Vector3(4f, 1f, 4f));
			RacingSavePoint("SavePointMidpoint", OnCourse(180f), 270f, new Vector3(2f, 1f, 8f));

			ScoreObject("ScoreBox1", 90f, RacingScoreObject.Type.Physics, 250);
			ScoreObject("ScoreBox2", 135f, RacingScoreObject.Type.Physics, 250);
			ScoreObject("ScoreCrate", 225f, RacingScoreObject.Type.Destroy, 500);

			PlayerCar car = PlayerCarObject(spline);
			var waypoints = new AIWaypoint[8];
			for (int i = 0; i < 8; i++)
			{
				waypoints[i] = Add<AIWaypoint>("Waypoint" + (i + 1));
				waypoints[i].transform.position = OnCourse(315f + 45f * i);
			}
			AICarObject("AICar1", new Vector3(0f, 0f, -4f), 26f, waypoints, spline);
			AICarObject("AICar2", new Vector3(0f, 0f, -8f), 12f, waypoints, spline);

			RacingUI(GameObject.Find("IngameUI").GetComponent<IngameUIManager>());
			Fill(player.gameObject);
			Fill(car.gameObject);
		}

		static void RacingSavePoint(string name, Vector3 position, float yaw, Vector3 size)
		{
			var save = Zone<TriggerSaveRevivePoint>(name, position + new Vector3(0f, 0.5f, 0f), size);
			save.m_revivePoint = Make("RevivePoint", save.transform).transform;
			save.m_revivePoint.position = position;
			save.m_revivePoint.rotation = Quaternion.Euler(0f, yaw, 0f);
		}

		/// <summary>A prop on the ring: a box knocked away (Physics) or a crate that breaks (Destroy).</summary>
		static void ScoreObject(string name, float degrees, RacingScoreObject.Type type, int points)
		{
			GameObject go = Make(name);
			go.transform.position = OnCourse(degrees, 0.85f);
			go.AddComponent<BoxCollider>().size = new Vector3(1.5f, 1.5f, 1.5f);
			var score = go.AddComponent<RacingScoreObject>();
			score.m_type = type;
			score.m_points = points;
			score.m_collisionAudio = Sounds("Knock");
			score.m_objectsToHideOnCollision = new GameObject[0];
			if (type == RacingScoreObject.Type.Physics)
			{
				go.AddComponent<Rigidbody>().drag = 2f;
				go.GetComponent<Rigidbody>().useGravity = false;
				score.m_impactMultiplier = 5f;
			}
			else
			{
				go.GetComponent<BoxCollider>().isTrigger = true;
				score.m_objectsToHideOnCollision = new[] { Make("Crate", go.transform) };
				score.m_explosionEffectPrefab = Prefab("CrateExplosion", fx =>
				{
					fx.AddComponent<ExplosionEffect>();
					Make("Debris", fx.transform, typeof(ParticleSystem));
				}).GetComponent<ExplosionEffect>();
			}
			Fill(go);
		}

		/// <summary>A car's body: its Car with the spline projector, four wheels (the front ones steer), the down-force node and nozzle at its centre.</summary>
		static Car CarBody(GameObject go, Dreamteck.Splines.SplineComputer spline, bool wheelColliders)
		{
			var car = go.AddComponent<Car>();
			car.m_spline = go.AddComponent<Dreamteck.Splines.SplineProjector>();
			car.m_spline.computer = spline;
			car.Acceleration = 2f;
			car.MaxSpeed = 19f;
			car.TurnAcc = 0.1f;
			car.TurnMaxSpeed = 5f;
			car.DownForce = 2000f;
			car.WheelAngle = 25f;
			car.m_pitchMinMax = new Vector2(0.6f, 1.4f);
			car.DownForceNode = Make("DownForceNode", go.transform).transform;
			car.Nozzle = Make("Nozzle", go.transform).transform;
			foreach (var (name, x, z) in new[] { ("WheelFL", -0.8f, 1f), ("WheelFR", 0.8f, 1f), ("WheelRL", -0.8f, -1f), ("WheelRR", 0.8f, -1f) })
			{
				var wheel = Add<CarWheel>(name, go.transform);
				wheel.transform.localPosition = new Vector3(x, 0.3f, z);
				wheel.m_position = z > 0 ? CarWheel.Position.Front : CarWheel.Position.Rear;
				wheel.m_rotateParent = Make("Steer", wheel.transform).transform;
				Make("Tire", wheel.m_rotateParent, typeof(MeshRenderer));
				if (wheelColliders) wheel.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.7f, 0.7f);
			}
			return car;
		}

		/// <summary>The player's car: its height and tilt are held (nothing holds it up against gravity); its wheels touch the floor.</summary>
		static PlayerCar PlayerCarObject(Dreamteck.Splines.SplineComputer spline)
		{
			GameObject go = Make("PlayerCar");
			go.tag = GameConstants.Tag.Player;
			go.transform.position = CarStart;
			var body = go.AddComponent<Rigidbody>();
			body.mass = 100f;
			body.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
			go.AddComponent<BoxCollider>().center = new Vector3(0f, 0.7f, 0f);
			go.GetComponent<BoxCollider>().size = new Vector3(1.8f, 0.8f, 2.8f);
			CarBody(go, spline, true);
			var car = go.AddComponent<PlayerCar>();
			car.m_dontDestroyOnLoad = false;
			return car;
		}

		/// <summary>An AI car: the agent moves it (its body is kinematic); its trigger meets the player and the lines.</summary>
		static void AICarObject(string name, Vector3 position, float speed, AIWaypoint[] waypoints, Dreamteck.Splines.SplineComputer spline)
		{
			GameObject go = Make(name);
			go.tag = GameConstants.Tag.AICar;
			go.transform.position = position;
			go.AddComponent<Rigidbody>().isKinematic = true;
			go.AddComponent<BoxCollider>().center = new Vector3(0f, 0.7f, 0f);
			go.GetComponent<BoxCollider>().size = new Vector3(1.8f, 0.8f, 2.8f);
			go.GetComponent<BoxCollider>().isTrigger = true;
			go.AddComponent<NavMeshAgent>().speed = speed;
			CarBody(go, spline, false);
			var ai = go.AddComponent<AICar>();
			ai.m_waypoints = waypoints;
			ai.m_delayBeforeStart = 0.3f;
			ai.m_slowDownRadius = 30f;
			Fill(go);
		}

		/// <summary>
		/// The racing parts of the in-game UI: the two steering halves of the racing input, the HUD,
		/// the prewarm with the best results, tutorial and countdown, and the result page in the
		/// game-over page's racing content.
		/// </summary>
		static void RacingUI(IngameUIManager ui)
		{
			Transform input = ui.m_racingInput.transform;
			var arrowsFade = input.gameObject.AddComponent<ColorFadeEffect>();
			arrowsFade.m_fadeTime = 1f;
			arrowsFade.m_images = new Image[2];
			foreach (Direction dir in new[] { Direction.Left, Direction.Right })
			{
				var steer = Add<ImageInput>("Steer" + dir, input);
				steer.m_direction = dir;
				arrowsFade.m_images[dir == Direction.Left ? 0 : 1] = Add<Image>("Arrow" + dir, steer.transform);
			}

			RacingHUD hud = ui.RacingHUD;
			hud.m_content = Hidden("RacingHUDContent", hud.transform);
			Transform content = hud.m_content.transform;
			hud.m_contentRegular = Make("Regular", content);
			hud.m_contentChallenge = Hidden("Challenge", content);
			hud.m_contentPoints = Make("Points", hud.m_contentRegular.transform);
			hud.m_pointsText = Label("RacingPoints", hud.m_contentPoints.transform);
			hud.m_contentTimer = Make("Timer", hud.m_contentRegular.transform);
			hud.m_timerTexts = new[] { Label("RacingTime", hud.m_contentTimer.transform) };
			hud.m_contentLaps = Make("Laps", hud.m_contentRegular.transform);
			hud.m_lapTexts = new[] { Label("RacingLap", hud.m_contentLaps.transform) };
			hud.m_contentRank = Make("Rank", hud.m_contentRegular.transform);
			hud.m_rankTexts = new[] { Label("RacingRank", hud.m_contentRank.transform) };
			hud.m_pointsAnimator = Animator(hud.m_contentPoints, Clip("PointsAdded", 0.3f));
			hud.m_pointsAnimator.clip = hud.m_pointsAnimator.GetClip("PointsAdded");
			hud.m_lapsAnimator = Animator(hud.m_contentLaps, Clip("LapAdded", 0.3f));
			hud.m_lapsAnimator.clip = hud.m_lapsAnimator.GetClip("LapAdded");

			RacingPrewarm prewarm = ui.RacingPrewarm;
			prewarm.m_appearAnimation = Clip("PrewarmAppear", 0.25f);
			prewarm.m_disappearAnimation = Clip("PrewarmDisappear", 0.25f);
			prewarm.m_animator = Animator(prewarm.gameObject);
			Transform box = prewarm.m_content.transform;
			prewarm.m_contentNormal = Make("Best", box);
			Label("TapToRaceText", prewarm.m_contentNormal.transform, "TAP TO START");
			prewarm.m_bestTimeText = Label("BestTime", prewarm.m_contentNormal.transform);
			prewarm.m_bestScoreText = Label("BestScore", prewarm.m_contentNormal.transform);
			prewarm.m_buttonLeaderboard = Button("ButtonPrewarmLeaderboard", box, null).gameObject;
			prewarm.m_buttonLeaderboard.AddComponent<SocialButton>().m_type = SocialButton.Type.SpecificLeaderboard;
			// Beside the content, which the start hides: the tutorial fades out and the countdown runs after it.
			prewarm.m_tutorialContent = Hidden("Tutorial", prewarm.transform);
			prewarm.m_tutorialFade = prewarm.m_tutorialContent.AddComponent<ColorFadeEffect>();
			prewarm.m_tutorialFade.m_texts = new[] { Label("TutorialText", prewarm.m_tutorialContent.transform, "HOLD LEFT OR RIGHT TO STEER") };
			prewarm.m_tutorialFade.m_fadeTime = 1f;
			prewarm.m_tutorialFade.m_disableObjectsAfter = true;
			prewarm.m_arrowsFade = arrowsFade;
			prewarm.m_countdownContent = Hidden("Countdown", prewarm.transform);
			prewarm.m_countdown = Label("CountdownText", prewarm.m_countdownContent.transform);

			GameOverPage gameOver = ui.GameOverPage;
			gameOver.m_racingAppear = Clip("RacingResultAppear", 0.3f);
			gameOver.m_racingDisappear = Clip("RacingResultDisappear", 0.3f);
			gameOver.m_racingAnimator = Animator(gameOver.m_racingContent, gameOver.m_racingAppear, gameOver.m_racingDisappear);
			var result = gameOver.m_racingPage = gameOver.m_racingContent.AddComponent<GameOverRacingPage>();
			Transform stats = gameOver.m_racingContent.transform;
			result.m_timeText = Label("RaceTime", stats);
			result.m_rankText = Label("RaceRank", stats);
			result.m_timePointsText = Label("TimePoints", stats);
			result.m_rankPointsText = Label("RankPoints", stats);
			result.m_physicsPointsText = Label("PhysicsPoints", stats);
			result.m_totalPointsText = Label("TotalPoints", stats);
			result.m_highscoreText = Label("Highscore", stats);
			// The first button is always hidden once the count ends; the other goes on to the end content.
			result.m_buttons = Hidden("RaceButtons", stats);
			Button("ButtonRaceLeaderboard", result.m_buttons.transform, null).gameObject.AddComponent<SocialButton>().m_type = SocialButton.Type.SpecificLeaderboard;
			Button("ButtonRaceContinue", result.m_buttons.transform, gameOver.OpenRacingEnd);
			Fill(ui.gameObject);
		}
	}
}

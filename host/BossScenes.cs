// The four boss levels: each is the story level (LevelScene) with its goal hung out of reach until
// the fight is won, plus the boss and what its manager drives. The path runs along +z.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Host
{
	public static partial class Scenes
	{
		public static readonly Dictionary<string, System.Action> BossScenes = new Dictionary<string, System.Action>
		{
			["Ep003Level001"] = Boss001Scene,
			["Ep006Level001"] = Boss002Scene,
			["Ep009Level001"] = Boss003Scene,
			["Ep012Level001"] = Boss004Scene,
		};

		/// <summary>How high the goal hangs until the manager lowers it.</summary>
		public const float GoalHeight = 6f;

		static EventTrigger.TriggerEvent Event(UnityAction call)
		{
			var e = new EventTrigger.TriggerEvent();
			e.AddListener(data => call());
			return e;
		}

		/// <summary>A trigger box on or beside the path.</summary>
		static T Zone<T>(string name, Vector3 position, Vector3 size) where T : Component
		{
			GameObject go = Make(name);
			go.transform.position = position;
			var box = go.AddComponent<BoxCollider>();
			box.size = size;
			box.isTrigger = true;
			return go.AddComponent<T>();
		}

		/// <summary>A trigger event set off only by the objects carrying the identifier, as often as they come.</summary>
		static TriggerEvent Trap(string name, Vector3 position, Vector3 size, int identifier)
		{
			var trap = Zone<TriggerEvent>(name, position, size);
			trap.m_triggerableByPlayer = false;
			trap.m_triggerableObjectIdentifiers = new[] { identifier };
			trap.m_allowMultipleRuns = true;
			trap.m_stopPlayerOnTrigger = false;
			return trap;
		}

		/// <summary>
		/// The story goal and its trigger under a holder GoalHeight up; the holder's lowering clip
		/// brings them down to the path.
		/// </summary>
		static Animation HangingGoal(out AnimationClip lower, out VariateAnimationSpeed variator)
		{
			GameObject holder = Make("GoalHolder");
			GameObject.Find("Goal").transform.SetParent(holder.transform, true);
			GameObject.Find("GoalTrigger").transform.SetParent(holder.transform, true);
			holder.transform.position = new Vector3(0f, GoalHeight, 0f);
			lower = Clip("GoalLowerDown", 1.5f);
			lower.SetCurve("", typeof(Transform), "localPosition.y", new AnimationCurve(new Keyframe(0f, GoalHeight), new Keyframe(1.5f, 0f)));
			Animation animation = Animator(holder, lower);
			variator = holder.AddComponent<VariateAnimationSpeed>();
			return animation;
		}

		/// <summary>
		/// A boss: a walking agent with hitpoints (each at the same speed), a trigger body and, on a
		/// child, the collider that kills the player on touch.
		/// </summary>
		static EnemyFollower Boss(string name, Vector3 position, int hitpoints, float speed)
		{
			GameObject go = Make(name, null, typeof(NavMeshAgent));
			go.transform.position = position;
			go.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
			var body = go.AddComponent<BoxCollider>();
			body.center = new Vector3(0f, 1f, 0f);
			body.size = new Vector3(1f, 2f, 1f);
			body.isTrigger = true;
			var boss = go.AddComponent<EnemyFollower>();
			boss.m_speed = speed;
			boss.m_hitpointData = ScriptableObject.CreateInstance<HitpointData>();
			boss.m_hitpointData.Hitpoints = new HitpointData.Hitpoint[hitpoints];
			for (int i = 0; i < hitpoints; i++) boss.m_hitpointData.Hitpoints[i] = new HitpointData.Hitpoint { Speed = speed };
			boss.m_clipIdle = Clip("BossIdle", 1f);
			boss.m_clipFollow = Clip("BossFollow", 1f);
			boss.m_clipGetHit = Clip("BossGetHit", 1f);
			boss.m_clipDie = Clip("BossDie", 1f);
			boss.m_animParent = Animator(Make("AnimParent", go.transform), boss.m_clipIdle, boss.m_clipFollow, boss.m_clipGetHit, boss.m_clipDie);

			DeathObject death = Deadly(Make("DeathCollider", go.transform), new Vector3(1f, 2f, 1f), PlayerCharacter.DeathCause.Squished);
			death.GetComponent<BoxCollider>().center = new Vector3(0f, 1f, 0f);
			boss.m_disableObjectsOnDeath = new[] { death.gameObject };
			return boss;
		}

		/// <summary>Fill for a boss whose chase target, when not set, is the player.</summary>
		static void FillBoss(EnemyFollower boss)
		{
			bool player = boss.m_chaseTarget == null;
			Fill(boss.gameObject);
			if (!player) return;
			Object.Destroy(boss.m_chaseTarget.gameObject);
			boss.m_chaseTarget = null;
		}

		/// <summary>The trigger on the path that starts the fight.</summary>
		static TriggerEvent FightStart(float z)
		{
			var start = Zone<TriggerEvent>("FightStartTrigger", new Vector3(0f, 0.5f, z), new Vector3(TileSize, 1f, 0.5f));
			start.m_stopPlayerOnTrigger = false;
			return start;
		}

		/// <summary>
		/// Hammer Time: the boss comes at the player from the far end. Bumping the weight on the path
		/// pushes it off the side into its drop trigger, which brings the hammer down on the spot
		/// ahead; a boss there is squished and sent back. The weight is reset onto the path 3 s later.
		/// </summary>
		static void Boss001Scene()
		{
			LevelScene();
			var manager = Add<PuzzleBoss001Manager>("PuzzleBoss001Manager");
			manager.m_hitAreaRadius = 2f;
			manager.m_hitAreaCenter = Make("HitArea").transform;
			manager.m_hitAreaCenter.position = new Vector3(0f, 0f, 12f);

			EnemyFollower boss = Boss("Boss", new Vector3(0f, 0f, 17f), 3, 1f);
			boss.m_useDistanceChasing = false;
			boss.gameObject.SetActive(false);
			manager.m_bossAI = boss;
			manager.m_bossController = boss.gameObject.AddComponent<EnemyBossController>();
			manager.m_bossController.m_animator = boss.gameObject.AddComponent<Animator>();
			manager.m_bossDeathCollider = boss.transform.Find("DeathCollider").GetComponent<Collider>();
			manager.m_startPos = Make("BossStartPos").transform;
			manager.m_startPos.position = boss.transform.position;

			// The entrance: the start trigger plays it, and its end event starts the chase.
			GameObject entrance = Make("BossEntrance", null, typeof(GenericAnimationProxy));
			AnimationClip entranceClip = Clip("BossEntrance", 1f);
			entranceClip.AddEvent(new AnimationEvent { time = 1f, functionName = "OnAction001" });
			Animation entranceAnimation = Animator(entrance, entranceClip);
			entranceAnimation.clip = entranceClip;
			manager.m_startAnimProxy = entrance.GetComponent<GenericAnimationProxy>();
			manager.m_showObjectsOnStartChase = new[] { boss.gameObject };
			manager.m_hideObjectsOnStartChase = new[] { Make("BossOnShelf", entrance.transform) };
			TriggerEvent start = FightStart(1.5f);
			start.m_playAnimations = new[] { entranceAnimation };
			Fill(start.gameObject);

			GameObject hammer = Make("Hammer", null, typeof(GenericAnimationProxy));
			hammer.transform.position = new Vector3(0f, 4f, 12f);
			manager.m_hammerHitClip = Clip("HammerHit", 1f);
			manager.m_hammerHitClip.AddEvent(new AnimationEvent { time = 0.5f, functionName = "OnAction001" });
			manager.m_hammerRechargeClip = Clip("HammerRecharge", 1f);
			manager.m_hammerAnimator = Animator(hammer, manager.m_hammerHitClip, manager.m_hammerRechargeClip);
			manager.m_hammerAnimProxy = hammer.GetComponent<GenericAnimationProxy>();
			manager.m_hammerTrigger = Add<TriggerEvent>("HammerTrigger", hammer.transform);
			manager.m_hammerTrigger.m_stopPlayerOnTrigger = false;
			Fill(hammer);

			GameObject weight = Make("Weight", null, typeof(Rigidbody), typeof(BoxCollider));
			weight.transform.position = new Vector3(0f, 0.6f, 9f);
			manager.m_weightRigidbody = weight.GetComponent<Rigidbody>();
			manager.m_weightRigidbody.mass = 10f;
			manager.m_weightRigidbody.drag = 1f;
			manager.m_weightRigidbody.useGravity = false;
			weight.AddComponent<TriggerableObject>().m_identifierIndex = 1;
			manager.m_weightCollision = weight.AddComponent<OnCollisionProxy>();
			manager.m_weightCollision.m_triggerType = OnCollisionProxy.TriggerType.Player;
			AnimationClip reset = Clip("WeightReset", 1f);
			reset.SetCurve("", typeof(Transform), "localPosition.x", new AnimationCurve(new Keyframe(0f, 1.5f), new Keyframe(1f, 0f)));
			manager.m_weightAnimator = Animator(weight, reset);
			manager.m_weightAnimator.clip = reset;
			manager.m_weightDropTrigger = Zone<OnCollisionProxy>("WeightDropTrigger", new Vector3(3f, 0.6f, 9f), new Vector3(1f, 2f, 2f));
			manager.m_weightDropTrigger.m_triggerType = OnCollisionProxy.TriggerType.IdentifierIndex;
			manager.m_weightDropTrigger.m_identifierIndex = 1;

			manager.m_ropeRenderer = Add<LineRenderer>("Rope");
			manager.m_ropeStartNode = Make("RopeStart", hammer.transform).transform;
			manager.m_ropeEndNode = Make("RopeEnd", weight.transform).transform;

			manager.m_goalAnimator = HangingGoal(out manager.m_goalLowerDown, out manager.m_goalAnimVariator);
			manager.m_goalGameObject = GameObject.Find("Goal");
			manager.m_collidersToEnableAfterWin = new Collider[] { GameObject.Find("GoalTrigger").GetComponent<BoxCollider>() };
			Fill(manager.gameObject);
			FillBoss(boss);
		}

		/// <summary>
		/// Wine &amp; Cheese: a piece of cheese carried into the bait trigger sets the trap on the path
		/// ahead; the boss, coming at a player within 9 units of its place, runs into it and goes back
		/// (and It's a Trap is reported). Two pieces, two hits.
		/// </summary>
		static void Boss002Scene()
		{
			LevelScene();
			var player = GameObject.Find("Player").GetComponent<PlayerCharacter>();
			var manager = Add<PuzzleBoss002Manager>("PuzzleBoss002Manager");

			EnemyFollower boss = Boss("Boss", new Vector3(0f, 0f, 16f), 2, 1.5f);
			boss.m_chaseDistance = 9f;
			boss.gameObject.AddComponent<TriggerableObject>().m_identifierIndex = 2;
			manager.m_bossAI = boss;
			manager.m_origin = Make("BossOrigin").transform;
			manager.m_origin.position = boss.transform.position;
			manager.m_origin.rotation = boss.transform.rotation;
			manager.m_animParent = boss.m_animParent.transform;
			manager.m_bossDeathCollider = boss.transform.Find("DeathCollider").GetComponent<Collider>();

			manager.m_cheeseObjects = new CarriableObject[2];
			for (int i = 0; i < 2; i++)
			{
				var cheese = Zone<CarriableObject>("Cheese" + (i + 1), new Vector3(0f, 0.5f, 1.5f + i), Vector3.one);
				cheese.gameObject.AddComponent<TriggerableObject>().m_identifierIndex = 1;
				cheese.m_carryOffset = new Vector3(0f, 1f, 0f);
				cheese.m_hoverHeight = 0.5f;
				manager.m_cheeseObjects[i] = cheese;
				Fill(cheese.gameObject);
			}

			TriggerEvent jaws = Trap("TrapJaws", new Vector3(0f, 1f, 9f), new Vector3(TileSize, 2f, 1f), 2);
			jaws.m_customEvents = new[] { Event(manager.BossGetHit), Event(Achievement(AchievementID.ID.ItsATrap)) };
			jaws.m_hideObjects = new[] { jaws.gameObject };
			jaws.gameObject.SetActive(false);
			TriggerEvent bait = Trap("CheeseBait", new Vector3(0f, 1f, 5f), new Vector3(TileSize, 2f, 1f), 1);
			bait.m_customEvents = new[] { Event(player.EndCarry), Event(() => manager.SetTrapActive(true)) };
			bait.m_showObjects = new[] { jaws.gameObject };
			Fill(jaws.gameObject);
			Fill(bait.gameObject);

			manager.m_endSequence = Add<CameraEventSequence>("EndCameraEventSequence");
			var shot = Make("EndCamera", manager.m_endSequence.transform, typeof(Camera)).AddComponent<CameraEvent>();
			shot.m_camera = shot.GetComponent<Camera>();
			shot.m_duration = 1f;
			manager.m_endSequence.m_sequence = new[] { shot };
			manager.m_endSequence.m_endCameraSetup = Add<CameraSetup_Default>("EndCameraSetup", manager.m_endSequence.transform);

			manager.m_goalAnimator = HangingGoal(out manager.m_goalLowerDown, out manager.m_goalAnimVariator);
			manager.m_goalGameObject = GameObject.Find("Goal");
			Fill(manager.gameObject);
			Fill(manager.m_endSequence.gameObject);
			FillBoss(boss);
		}

		/// <summary>
		/// Iron Curtain: the start trigger sets the boss going between its two places beside the path,
		/// firing at the player on each move: a shot from above its head, lobbed, comes down on the
		/// player. Each plate on the path sets a trap on one of the places; the boss walking into a set
		/// trap is hit. Its death ends the fight.
		/// </summary>
		static void Boss003Scene()
		{
			LevelScene();
			var manager = Add<PuzzleBoss003Manager>("PuzzleBoss003Manager");
			manager.m_positionChangeInterval = 3f;
			manager.m_bossPositions = new Transform[2];
			for (int i = 0; i < 2; i++)
			{
				manager.m_bossPositions[i] = Make("BossPosition" + (i + 1)).transform;
				manager.m_bossPositions[i].position = new Vector3(i == 0 ? -3f : 3f, 0f, 13f);
			}

			EnemyFollower boss = Boss("Boss", manager.m_bossPositions[0].position, 2, 2f);
			boss.m_chaseTarget = manager.m_bossPositions[0];
			boss.m_useDistanceChasing = false;
			boss.gameObject.AddComponent<TriggerableObject>().m_identifierIndex = 2;
			boss.m_customEventOnDeath.AddListener(data => manager.Finish());
			manager.m_bossAI = boss;
			manager.m_bossDeathCollider = boss.transform.Find("DeathCollider").GetComponent<Collider>();
			manager.m_bossDeathTrigger = manager.m_bossDeathCollider.gameObject;

			manager.m_projectileSpawner = Add<ProjectileSpawner>("ProjectileSpawner", boss.transform);
			manager.m_projectileSpawner.m_projectileSpawnNode = Make("SpawnNode", manager.m_projectileSpawner.transform).transform;
			manager.m_projectileSpawner.m_projectileSpawnNode.localPosition = new Vector3(0f, 2.2f, 0f);
			manager.m_projectileSpawner.m_projectilePrefab = Prefab("Projectile", go =>
			{
				DeathObject death = Deadly(go, Vector3.one * 0.5f, PlayerCharacter.DeathCause.Hit);
				go.AddComponent<Rigidbody>();
				var projectile = go.AddComponent<Projectile>();
				projectile.m_shootOnStart = false;
				projectile.m_destroyAfterSeconds = 3f;
				projectile.m_disableDeathObjectOnCollision = death;
				Fill(go);
			});

			TriggerEvent start = FightStart(2f);
			start.m_customEvents = new[] { Event(manager.Initialize) };
			Fill(start.gameObject);
			for (int i = 0; i < 2; i++)
			{
				TriggerEvent trap = Trap("Trap" + (i + 1), manager.m_bossPositions[i].position + Vector3.up, new Vector3(2f, 2f, 2f), 2);
				trap.m_customEvents = new[] { Event(manager.GetHit) };
				trap.m_hideObjects = new[] { trap.gameObject };
				trap.gameObject.SetActive(false);
				var plate = Zone<TriggerEvent>("Plate" + (i + 1), new Vector3(0f, 0.5f, 5f + 3f * i), new Vector3(TileSize, 1f, 0.5f));
				plate.m_stopPlayerOnTrigger = false;
				plate.m_showObjects = new[] { trap.gameObject };
				Fill(trap.gameObject);
				Fill(plate.gameObject);
			}

			manager.m_goalAnimator = HangingGoal(out manager.m_goalLowerDown, out manager.m_goalAnimVariator);
			manager.m_goalGameObject = GameObject.Find("Goal");
			Fill(manager.gameObject);
			FillBoss(boss);
		}

		/// <summary>
		/// On Wheels: the boss car drives after the player from behind the start. Each nail bucket the
		/// player walks into throws a nail onto the path; the car running over it is hit. Two hits.
		/// </summary>
		static void Boss004Scene()
		{
			LevelScene();
			EnemyFollower boss = Boss("BossCar", new Vector3(0f, 0f, -5f), 2, 2.5f);
			boss.transform.rotation = Quaternion.identity;
			boss.m_useDistanceChasing = false;
			boss.m_delayOnHit = 1f;
			var manager = boss.gameObject.AddComponent<PuzzleBoss004Manager>();
			manager.m_bossCar = boss.transform.Find("DeathCollider").gameObject.AddComponent<Car>();
			manager.m_bossCar.m_engineAudio = new AudioClipData { Clip = new AudioClip { name = "Engine", length = 1f } };
			manager.m_bossCar.m_pitchMinMax = new Vector2(0.5f, 1.5f);
			manager.m_bossDeathClip = Clip("BossCarDeath", 1f);
			boss.m_animParent.AddClip(manager.m_bossDeathClip, manager.m_bossDeathClip.name);
			manager.m_bossAnimator = boss.m_animParent;
			manager.m_endTrigger = Add<TriggerEventSimple>("EndTrigger");

			GameObject nail = Prefab("Nail", go =>
			{
				go.AddComponent<Rigidbody>().drag = 10f;
				go.GetComponent<Rigidbody>().useGravity = false;
				go.AddComponent<BoxCollider>();
			});
			for (int i = 0; i < 2; i++)
			{
				var bucket = Zone<NailBucket>("NailBucket" + (i + 1), new Vector3(0f, 0.5f, 4f + 4f * i), Vector3.one);
				bucket.m_nailPrefab = nail;
				Fill(bucket.gameObject);
			}

			manager.m_goalAnimator = HangingGoal(out manager.m_goalLowerClip, out manager.m_goalAnimVariator);
			FillBoss(boss);
		}
	}
}

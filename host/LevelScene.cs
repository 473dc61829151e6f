// The regular story levels (every "Ep…Level…" scene of a Levels episode): one composer for all.
// A straight path of ground tiles along +z with three sugar cubes, a key, a coffee cup, a hot stove
// beside it and the goal at its end; the player, the camera with its intro sequence, the in-game
// UI and its pages.
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>The ground tiles: 4 x 4 units each, their tops at y = 0, from z = -2 on.</summary>
		public const int GroundTiles = 6;
		public const float TileSize = 4f;

		/// <summary>Where the goal's trigger sits on the path.</summary>
		public static readonly Vector3 GoalPosition = new Vector3(0f, 0.5f, 18f);

		/// <summary>The layer of the ground that the legs look for.</summary>
		public static int GroundLayer => LayerMask.NameToLayer("Ground");

		/// <summary>A floor of the ground layer, width along x and depth along z, its top at y = 0.</summary>
		static void Floor(string name, float x, float z, float width, float depth)
		{
			GameObject floor = Make(name);
			floor.layer = GroundLayer;
			floor.transform.position = new Vector3(x, -0.5f, z);
			floor.AddComponent<BoxCollider>().size = new Vector3(width, 1f, depth);
		}

		static AudioClipDataList Sounds(string name) =>
			new AudioClipDataList { Sets = new[] { new AudioClipData { Clip = new AudioClip { name = name } } } };

		/// <summary>The character prefab the library holds: the model with its two animated parts and clips.</summary>
		public static Character CharacterModel(string name)
		{
			Character character = Add<Character>(name);
			character.m_name = name;
			var anim = character.gameObject.AddComponent<CharacterAnimController>();
			anim.m_characterAnimParent = Make("CharacterAnimParent", character.transform);
			anim.m_hopAnimParent = Make("HopAnimParent", anim.m_characterAnimParent.transform);
			var clips = (CharacterAnimations)typeof(CharacterAnimController).GetField("Animations", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(anim);
			clips.Idle = Clip("Idle", 1f);
			clips.WalkLeft = Clip("WalkLeft", 0.5f);
			clips.WalkRight = Clip("WalkRight", 0.5f);
			clips.HopStill = Clip("HopStill", 0.5f);
			clips.HopWalk = Clip("HopWalk", 0.3f);
			Animator(anim.m_characterAnimParent, clips.Idle, clips.WalkLeft, clips.WalkRight);
			Animator(anim.m_hopAnimParent, clips.HopStill, clips.HopWalk);
			Fill(character.gameObject);
			return character;
		}

		/// <summary>What every level holds (the story levels and, in racing mode, the racing ones): the managers, the player, the camera, the in-game UI and pages.</summary>
		static PlayerCharacter LevelBase()
		{
			Make("GameManager", null, typeof(CommonShortcutKeys)).AddComponent<GameManager>().m_dontDestroyOnLoad = false;
			var audio = Add<AudioManager>("AudioManager");
			audio.m_dontDestroyOnLoad = false;
			Fill(audio.gameObject);
			Add<UserInput>("UserInput").m_dontDestroyOnLoad = false;
			Add<EventSystem>("EventSystem");
			Add<PopupManager>("PopupManager");

			PlayerCharacter player = Player();
			LevelCamera();
			LevelUI();
			CharacterSelectionPage(null);
			InAppPurchasePage(null);

			var missions = Add<MissionManager>("MissionManager");
			missions.m_dontDestroyOnLoad = false;
			missions.m_missionStarPrefab = Prefab("MissionStar", go => go.AddComponent<MissionStar>());
			return player;
		}

		static void LevelScene()
		{
			PlayerCharacter player = LevelBase();
			for (int i = 0; i < GroundTiles; i++)
				Floor("Ground" + (i + 1), 0f, i * TileSize, TileSize, TileSize);

			for (int i = 0; i < 3; i++)
			{
				var cube = Add<Collectible>("SugarCube" + (i + 1));
				cube.transform.position = new Vector3(0f, 0.5f, 3f + 3f * i);
				cube.gameObject.AddComponent<BoxCollider>().isTrigger = true;
				cube.m_missionObjectType = MissionSubType.Collectible_SugarCube;
				cube.m_collectAudioClips = Sounds("Collect");
				Fill(cube.gameObject);
			}

			// The key: its trigger hides it and reports the Find mission through a custom event.
			var key = Add<TriggerEvent>("KeyTrigger");
			key.transform.position = new Vector3(0f, 0.5f, 12f);
			key.gameObject.AddComponent<BoxCollider>().isTrigger = true;
			key.m_stopPlayerOnTrigger = false;
			key.m_hideObjects = new[] { Make("Key", key.transform) };
			var findKey = Add<ReportMission>("FindKey", key.transform);
			findKey.m_missionType = MissionType.Find;
			findKey.m_missionSubType = MissionSubType.Find_Key;
			findKey.m_count = 1;
			key.m_customEvents = new[] { new EventTrigger.TriggerEvent() };
			key.m_customEvents[0].AddListener(data => findKey.ReportProgress());

			// The coffee cup: a physics object that counts when the player bumps into it.
			var cup = Make("CoffeeCup").AddComponent<PhysicObject>();
			cup.transform.position = new Vector3(0f, 0.6f, 13.5f);
			cup.m_missionObjectType = MissionSubType.Physics_CoffeeCup;
			cup.GetComponent<Rigidbody>().drag = 2f;
			cup.GetComponent<Rigidbody>().useGravity = false;
			Fill(cup.gameObject);
			Missions(findKey, cup);

			// A hot stove beside the path: its trigger burns a player who dashes into it.
			GameObject stove = Make("Stove");
			stove.transform.position = new Vector3(3f, 0.5f, 15f);
			Deadly(stove, Vector3.one, PlayerCharacter.DeathCause.Burnt).m_cameraShakeValues = new CameraShakeValues(0.5f, 1f);
			Fill(stove);
			Hazards();
			LevelProps();

			LevelGoal();
			Fill(player.gameObject);
		}

		static PlayerCharacter Player()
		{
			GameObject go = Make("Player", null, typeof(Rigidbody), typeof(CharacterAudioController));
			go.AddComponent<BoxCollider>().center = new Vector3(0f, 1f, 0f);
			go.GetComponent<BoxCollider>().size = new Vector3(1f, 2f, 1f);
			var player = go.AddComponent<PlayerCharacter>();
			player.m_dontDestroyOnLoad = false;
			player.m_rotationSpeedAddPerQuickTap = 20f;
			player.m_maxRotationSpeed = 400f;
			player.m_bumpCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
			player.m_randomAudioOnFootsteps = Sounds("Footstep");
			CharacterAudioSet sounds = go.GetComponent<CharacterAudioController>().AudioSet;
			sounds.Steps = Sounds("Step");
			sounds.Bumps = Sounds("Bump");
			sounds.Dash = Sounds("Dash");
			foreach (LegPivotPoint.Side side in new[] { LegPivotPoint.Side.Left, LegPivotPoint.Side.Right })
			{
				var leg = Add<LegPivotPoint>("Leg" + side, go.transform);
				leg.LegSide = side;
				leg.m_groundMask = 1 << GroundLayer;
				leg.transform.localPosition = new Vector3(side == LegPivotPoint.Side.Left ? -0.5f : 0.5f, 0f, 0f);
			}
			return player;
		}

		/// <summary>The in-game camera behind the player, the level data and its intro: two camera events, then the default setup.</summary>
		static void LevelCamera()
		{
			GameObject camera = Make("IngameCamera", null, typeof(Camera), typeof(IngameCamera));
			camera.transform.position = new Vector3(0f, 6f, -8f);
			camera.transform.rotation = Quaternion.Euler(30f, 0f, 0f);
			Add<CameraManager>("CameraManager").m_dontDestroyOnLoad = false;

			var data = Add<LevelData>("LevelData");
			data.m_dontDestroyOnLoad = false;
			var intro = Add<CameraEventSequence>("StartCameraEventSequence", data.transform);
			intro.m_sequence = new CameraEvent[2];
			for (int i = 0; i < 2; i++)
			{
				var shot = Make("IntroCamera" + (i + 1), intro.transform, typeof(Camera)).AddComponent<CameraEvent>();
				shot.m_camera = shot.GetComponent<Camera>();
				shot.m_duration = 1.5f;
				shot.transform.position = new Vector3(0f, 8f - 2f * i, 20f - 28f * i);
				shot.transform.rotation = Quaternion.Euler(30f, 0f, 0f);
				intro.m_sequence[i] = shot;
			}
			intro.m_endCameraSetup = Add<CameraSetup_Default>("EndCameraSetup", intro.transform);
			data.StartCameraEventSequence = intro;
			Fill(data.gameObject);
		}

		/// <summary>The goal: its trigger plays the goal sequence, whose events reach LevelGoal and, through the proxy, LevelGoal.Trigger.</summary>
		static void LevelGoal()
		{
			GameObject go = Make("Goal", null, typeof(AnimationEventProxy));
			go.transform.position = GoalPosition + new Vector3(0f, 0f, 2f);
			AnimationClip sequence = Clip("GoalSequence", 1.5f);
			string[] events = { "PlaySoundWohoo", "PlaySoundPlayerCharge", "PlaySoundBreakCage", "PlayFireworks01", "PlayFireworks02", "PlayFireworks03", "PlayEvent" };
			for (int i = 0; i < events.Length; i++)
				sequence.AddEvent(new AnimationEvent { time = 0.2f * (i + 1), functionName = events[i] });
			Animation animation = Animator(go, sequence);
			animation.clip = sequence;
			var goal = go.AddComponent<LevelGoal>();
			goal.m_animProxy = go.GetComponent<AnimationEventProxy>();
			goal.m_goalSequenceAnimation = animation;
			Fill(go);
			foreach (AudioClipData sound in new[] { goal.m_goalFireworks01Clip, goal.m_goalFireworks02Clip, goal.m_goalFireworks03Clip })
				sound.Clip.length = 1f;

			var trigger = Add<TriggerEvent>("GoalTrigger");
			trigger.transform.position = GoalPosition;
			trigger.gameObject.AddComponent<BoxCollider>().size = new Vector3(TileSize, 1f, 1f);
			trigger.GetComponent<BoxCollider>().isTrigger = true;
			trigger.m_playAnimations = new[] { animation };
		}
	}
}

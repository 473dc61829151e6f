// The story level's hazards that kill, on a lawn along the left of the path (x from -6 to -2), one
// bay each, reached by a dash to the left from the path at the bay's z: a sprinkler whose stream
// runs down the lawn, a drop started by a trigger event, a ball machine started by another, and a
// mower that a third sends across the lawn on a spline. Beside the path, a revive clears the crumbs
// and rewinds the swinging lamp. Nothing reaches the path itself.
using Dreamteck.Splines;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>The z on the path from which a dash to the left runs into each bay.</summary>
		public const float SprinklerBay = 2.5f, DropBay = 7f, BallBay = 11f, MowerBay = 15f;

		/// <summary>Where the mower's spline starts, across the lawn.</summary>
		public static readonly Vector3 MowerStart = new Vector3(-6f, 0f, MowerBay + 0.4f);

		/// <summary>A trigger event across a bay at x (width along x), which a dash into the bay crosses, calling call.</summary>
		static TriggerEvent DashTrigger(string name, float x, float z, UnityEngine.Events.UnityAction call, float width = 0.5f)
		{
			var trigger = Zone<TriggerEvent>(name, new Vector3(x, 1f, z), new Vector3(width, 2f, 3f));
			trigger.m_stopPlayerOnTrigger = false;
			trigger.m_customEvents = new[] { Event(call) };
			return trigger;
		}

		/// <summary>
		/// A chaser, composed as a scene holds it: a kinematic body that its ChaserGeneric sends along
		/// a spline from start to end at speed, with the collider that kills the player on touch.
		/// </summary>
		static ChaserGeneric Chaser(string name, Vector3 start, Vector3 end, float speed, PlayerCharacter.DeathCause cause)
		{
			var spline = Add<SplineComputer>(name + "Spline");
			spline.points = new[] { start, end };
			GameObject go = Make(name, null, typeof(AudioSource));
			go.AddComponent<Rigidbody>().isKinematic = true;
			var follower = go.AddComponent<SplineFollower>();
			follower.computer = spline;
			follower.autoFollow = false;
			var chaser = go.AddComponent<ChaserGeneric>();
			chaser.followSpeed = speed;
			chaser.chaserDeathCollider = Deadly(Make("DeathCollider", go.transform), new Vector3(1f, 2f, 1f), cause).GetComponent<Collider>();
			chaser.chaserDeathCollider.GetComponent<BoxCollider>().center = new Vector3(0f, 1f, 0f);
			return chaser;
		}

		/// <summary>A trigger box that kills the player who touches it.</summary>
		static DeathObject Deadly(GameObject go, Vector3 size, PlayerCharacter.DeathCause cause)
		{
			var box = go.AddComponent<BoxCollider>();
			box.size = size;
			box.isTrigger = true;
			var death = go.AddComponent<DeathObject>();
			death.m_causeOfDeath = cause;
			death.m_cameraShakeValues = new CameraShakeValues(0.5f, 0.5f);
			return death;
		}

		static void Hazards()
		{
			Floor("Lawn", -4f, 9f, 4f, 22f);

			// The sprinkler: its stream runs down the lawn (-z) from its nozzle, killing whoever it
			// reaches (the sphere cast skips a player it starts inside, so one on the path is safe).
			var sprinkler = Add<Sprinkler>("Sprinkler");
			sprinkler.transform.position = new Vector3(-5f, 0f, SprinklerBay + 4f);
			sprinkler.m_nozzle1 = Make("Nozzle1", sprinkler.transform);
			sprinkler.m_nozzle1.transform.localPosition = new Vector3(0f, 1f, 0f);
			sprinkler.m_nozzle1.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
			sprinkler.m_causeOfDeath = PlayerCharacter.DeathCause.Drown;
			sprinkler.m_LayerMask = 1 << LayerMask.NameToLayer("Default");
			Fill(sprinkler.gameObject);

			// The drop: activated by its trigger event, it drops a pot where it hangs (on the bay, at
			// head height: nothing falls here), then every 4 s where the player is while in its area.
			var drop = Add<DeadlyObjectDrop>("DeadlyObjectDrop");
			drop.transform.position = new Vector3(-5f, 1f, DropBay + 0.4f);
			drop.m_droppableObject = Prefab("Pot", go => Deadly(go, Vector3.one, PlayerCharacter.DeathCause.Squished));
			drop.m_collider = Make("DropArea").AddComponent<BoxCollider>();
			drop.m_collider.transform.position = new Vector3(-4f, 1f, DropBay);
			drop.m_collider.GetComponent<BoxCollider>().size = new Vector3(4f, 4f, 3f);
			drop.m_collider.isTrigger = true;
			DashTrigger("DropTrigger", -3f, DropBay, drop.Activate, 1f);

			// The ball machine: started by its trigger event, it shoots a ball along +x at once and
			// then every second; each ball is gone before it reaches the path.
			var balls = Add<ProjectileSpawner>("BallMachine");
			balls.transform.position = new Vector3(-5.5f, 0f, BallBay + 0.4f);
			balls.m_projectileSpawnNode = Make("SpawnNode", balls.transform).transform;
			balls.m_projectileSpawnNode.localPosition = new Vector3(0f, 1f, 0f);
			balls.m_projectileSpawnNode.rotation = Quaternion.Euler(0f, 90f, 0f);
			balls.m_shootInterval = 1f;
			balls.m_projectilePrefab = Prefab("Ball", go =>
			{
				Deadly(go, Vector3.one * 0.5f, PlayerCharacter.DeathCause.Hit);
				go.AddComponent<Rigidbody>().useGravity = false;
				var ball = go.AddComponent<Projectile>();
				ball.m_shootingForce = 15f;
				ball.m_destroyAfterSeconds = 0.2f;
				Fill(go);
			});
			Fill(balls.gameObject);
			DashTrigger("BallTrigger", -3f, BallBay, balls.Initialize, 1f);

			// The mower: hidden until its trigger event starts it along its spline across the lawn
			// towards the path; it stays at the lawn's edge. Its track is short, so that it meets a
			// player dashing in before the dash ends: the revive point stays on the path, off the track.
			ChaserGeneric mower = Chaser("Mower", MowerStart, new Vector3(-3f, 0f, MowerStart.z), 8f, PlayerCharacter.DeathCause.Cut);
			mower.stayAliveAtEnd = true;
			Fill(mower.gameObject);
			mower.gameObject.SetActive(false);
			var mowerStart = Add<ChaserCustomEvent>("MowerStart");
			mowerStart.chaserGeneric = mower;
			Fill(mowerStart.gameObject);
			DashTrigger("MowerTrigger", -3f, MowerBay, mowerStart.InitializeChaser, 1f);

			Add<DestroyOnRevive>("Crumbs").transform.position = new Vector3(-3f, 0f, 1f);
			AnimationClip swing = Clip("Swing", 20f);
			swing.wrapMode = WrapMode.Loop;
			GameObject lamp = Make("SwingingLamp");
			lamp.transform.position = new Vector3(-3f, 3f, 9f);
			Animation animation = Animator(lamp, swing);
			animation.clip = swing;
			animation.playAutomatically = true;
			lamp.AddComponent<RewindAnimationOnRevive>();
		}
	}
}

// What reports the story level's missions: the key and the coffee cup on the path stand for the
// level's Find and Physics missions, and the level's other missions get their objects on floors
// along the right of the path (x from 2 to 12), one bay each, reached by a dash to the right from
// the path at the bay's z: a breakable object for a Dash mission, a chaser for a Defeat mission, the
// dry room with its rolls or a pile with its pieces for a Custom mission. A level without such a
// mission has no bay for it.
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>The z on the path from which a dash to the right runs into each bay.</summary>
		public const float DashBay = 3f, DefeatBay = 6.5f, CustomBay = 10f;

		/// <summary>The subtype of the current level's mission of the type, otherwise when it has none.</summary>
		static MissionSubType LevelMission(MissionType type, MissionSubType otherwise = MissionSubType.None)
		{
			MissionDefinition mission = System.Array.Find(GameManager.CurrentLevel.Missions, m => m.Type == type);
			return mission != null ? mission.SubType : otherwise;
		}

		/// <summary>The floor of a bay, from the path's edge to x = 12: a dash to the right lands on it.</summary>
		static void RightBay(string name, float z) => Floor(name, 7f, z, 10f, 3f);

		static void Missions(ReportMission findKey, PhysicObject cup)
		{
			findKey.m_missionSubType = LevelMission(MissionType.Find, findKey.m_missionSubType);
			cup.m_missionObjectType = LevelMission(MissionType.Physics, cup.m_missionObjectType);

			// A Dash mission: an object that only a dash breaks, its shards played as it goes.
			MissionSubType dash = LevelMission(MissionType.Dash);
			if (dash != MissionSubType.None)
			{
				RightBay("DashBay", DashBay);
				var breakable = Zone<DestroyableObject>(dash.ToString(), new Vector3(3.5f, 1f, DashBay), new Vector3(1f, 2f, 3f));
				breakable.m_type = DestroyableObject.DestroyType.OnlySpecial;
				breakable.m_missionObjectType = dash;
				breakable.m_destroyOnBreak = true;
				breakable.m_explosionEffectPrefab = Prefab("Shards", go =>
				{
					go.AddComponent<ExplosionEffect>();
					Make("Particles", go.transform, typeof(ParticleSystem));
				}).GetComponent<ExplosionEffect>();
			}

			// A Defeat mission: a chaser that the dash into its bay sends along its spline from the far
			// side towards the path; it crashes at the spline's end, or explodes if the player gets its
			// item (a second dash) first.
			MissionSubType defeat = LevelMission(MissionType.Defeat);
			if (defeat != MissionSubType.None && defeat != MissionSubType.Defeat_Boss)
			{
				RightBay("DefeatBay", DefeatBay);
				var from = new Vector3(13f, 0f, DefeatBay);
				ChaserGeneric chaser = Chaser(defeat.ToString(), from, new Vector3(8.5f, 0f, DefeatBay), 1f, PlayerCharacter.DeathCause.Hit);
				GameObject go = chaser.gameObject;
				go.transform.position = from;
				chaser.collectableItemMaxAmount = 1;
				chaser.m_missionDefeatType = defeat;
				chaser.explosionParticles = new[] { Make("Explosion", go.transform).AddComponent<ParticleSystem>() };
				Fill(go);
				chaser.ObjectsTohideOnExplosion = new[] { chaser.chaserEyes };
				chaser.crashTriggerEvent = Add<TriggerEvent>("CrashEvent", go.transform);
				chaser.crashTriggerEvent.m_stopPlayerOnTrigger = false;
				go.SetActive(false);
				var start = Add<ChaserCustomEvent>("ChaserStart");
				start.chaserGeneric = chaser;
				Fill(start.gameObject);
				DashTrigger("ChaserTrigger", 3f, DefeatBay, start.InitializeChaser);
				TriggerEvent item = DashTrigger("ChaserItem", 7.5f, DefeatBay, chaser.CollectItem);
				item.m_hideObjects = new[] { Make("Item", item.transform) };
			}

			// A Custom mission: the dry room beyond three paper rolls (identifier 55) that the dash
			// kicks into it, or a pile that the dash fills with the three pieces it crosses.
			MissionSubType custom = LevelMission(MissionType.Custom);
			if (custom == MissionSubType.Custom_DryRoom)
			{
				RightBay("CustomBay", CustomBay);
				Zone<PuzzleDryRoom>("DryRoom", new Vector3(9f, 1f, CustomBay), new Vector3(4f, 2f, 6f));
				for (int i = 0; i < 3; i++)
				{
					var roll = Make("PaperRoll" + (i + 1)).AddComponent<PhysicObject>();
					roll.transform.position = new Vector3(2.75f + 0.75f * i, 0.5f, CustomBay + 0.5f);
					roll.transform.localScale = Vector3.one * 0.5f;
					// The dash's push sends a roll off faster than the dash, straight across the bay, and the drag stops it in the room.
					roll.m_impactMultiplier = 50f;
					var body = roll.GetComponent<Rigidbody>();
					body.useGravity = false;
					body.drag = 5f;
					body.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
					roll.gameObject.AddComponent<TriggerableObject>().m_identifierIndex = 55;
				}
			}
			else if (custom == MissionSubType.Custom_LiftPile)
			{
				RightBay("CustomBay", CustomBay);
				var pile = Add<PilePuzzle>("Pile");
				pile.transform.position = new Vector3(9f, 0f, CustomBay);
				var lift = Add<ReportMission>("LiftPile", pile.transform);
				lift.m_missionType = MissionType.Custom;
				lift.m_missionSubType = custom;
				lift.m_count = 1;
				pile.m_customEvents = Event(lift.ReportProgress);
				pile.m_showObjects = new GameObject[3];
				for (int i = 0; i < 3; i++)
				{
					pile.m_showObjects[i] = Make("PileLayer" + (i + 1), pile.transform);
					pile.m_showObjects[i].SetActive(false);
					TriggerEvent piece = DashTrigger("PilePiece" + (i + 1), 2.75f + 0.75f * i, CustomBay, pile.AddToPile);
					piece.m_hideObjects = new[] { Make("Piece", piece.transform) };
				}
			}
		}
	}
}

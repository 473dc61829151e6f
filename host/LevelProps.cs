// The story level's placed scripts, in a yard on the right of the path (z from 14.5 to 24.5) entered
// by a dash to the right from the path between the stove and the goal: two strips along +z, the
// first landed on from the path, the second reached by a further dash right across the roller's lane
// between them. On the first, the RC car sequence and the toaster on its rail; on the second, the
// catapult, a conveyor, a football and its net, and a wall along its right. Nothing reaches the path.
using UnityEngine;
using UnityEngine.Events;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>The x of the yard's two strips and of the roller's lane between them.</summary>
		public const float YardStrip1 = 5f, RollerLane = 7.3f, YardStrip2 = 10f;

		/// <summary>A ReportAchievement for id; a level event calls its ReportProgress.</summary>
		static UnityAction Achievement(AchievementID.ID id)
		{
			var report = Add<ReportAchievement>(id.ToString());
			report.m_id = id;
			return report.ReportProgress;
		}

		/// <summary>A clip that moves its object along one axis (x, y or z) through the keys.</summary>
		static AnimationClip Move(string name, string axis, params Keyframe[] keys)
		{
			AnimationClip clip = Clip(name, keys[keys.Length - 1].time);
			clip.SetCurve("", typeof(Transform), "localPosition." + axis, new AnimationCurve(keys));
			return clip;
		}

		/// <summary>An animation event of the clip: at time, the function on the animated object's scripts.</summary>
		static void ClipEvent(AnimationClip clip, float time, string function) => clip.AddEvent(new AnimationEvent { time = time, functionName = function });

		static void LevelProps()
		{
			Floor("Yard1", YardStrip1, 19.5f, 4f, 10f);
			Floor("Yard2", YardStrip2 + 0.5f, 19.5f, 5f, 10f);

			// The roller: after its delay it rolls up and down its lane (its clip's events play the
			// sounds and the dust), squishing as it passes a player who dashes across the lane or
			// stands at either strip's inner edge, within a body's width of the lane.
			var roller = Add<EnemyGenericRoller>("RollerEnemy");
			roller.transform.position = new Vector3(RollerLane, 0f, 0f);
			roller.attackDelay = 1f;
			GameObject rollerBody = Make("Roller", roller.transform, typeof(GenericAnimationProxy));
			rollerBody.transform.localPosition = new Vector3(0f, 0f, 16f);
			Deadly(rollerBody, new Vector3(0.6f, 1f, 1f), PlayerCharacter.DeathCause.Squished).GetComponent<BoxCollider>().center = new Vector3(0f, 0.5f, 0f);
			AnimationClip roll = Move("Roll", "z", new Keyframe(0f, 16f), new Keyframe(3f, 24f), new Keyframe(6f, 16f));
			roll.wrapMode = WrapMode.Loop;
			ClipEvent(roll, 2.5f, "OnAction002");
			ClipEvent(roll, 3f, "OnAction003");
			roller.rollerAnimation = Animator(rollerBody, roll);
			roller.rollerAnimation.clip = roll;
			Fill(roller.gameObject);

			// The RC car sequence: a trigger box across the first strip that runs two trigger events in
			// turn: the RC car drives across the strip ahead (its clip's first event plays its sound),
			// then a wiener pops up for 1.5 s and turns to the fixed WienerLook's rotation, facing back
			// down the strip towards the trigger (Witness Wiener). A revive rewinds it, so that it runs again.
			GameObject car = Make("RcCar", null, typeof(GenericAnimationProxy));
			AnimationClip drive = Move("RcCarDrive", "x", new Keyframe(0f, 3f), new Keyframe(2f, 7f));
			ClipEvent(drive, 0f, "OnAction001");
			Animation driving = Animator(car, drive);
			driving.clip = drive;
			car.transform.position = new Vector3(3f, 0f, 20f);
			var rc = car.AddComponent<RcCarGeneric>();
			rc.m_animProxy = car.GetComponent<GenericAnimationProxy>();
			rc.rcCar = car;
			Fill(car);
			GameObject wiener = Hidden("Wiener", null);
			wiener.transform.position = new Vector3(YardStrip1, 0.5f, 20.5f);
			var look = wiener.AddComponent<RotateTowardsTarget>();
			look.m_target = Make("WienerLook").transform;
			look.m_target.rotation = Quaternion.Euler(0f, 180f, 0f);

			var sequence = Zone<TriggerEventSequence>("RcCarSequence", new Vector3(YardStrip1, 0.5f, 18.3f), new Vector3(4f, 1f, 0.6f));
			var drives = Add<TriggerEvent>("RcCarDrives", sequence.transform);
			drives.m_playAnimations = new[] { driving };
			var popsUp = Add<TriggerEvent>("WienerPopsUp", sequence.transform);
			popsUp.m_revertAfter = true;
			popsUp.m_showObjects = new[] { wiener };
			popsUp.m_customEvents = new[] { Event(Achievement(AchievementID.ID.WitnessWiener)) };
			drives.m_stopPlayerOnTrigger = popsUp.m_stopPlayerOnTrigger = false;
			drives.m_allowMultipleRuns = popsUp.m_allowMultipleRuns = true;
			sequence.m_sequence = new[]
			{
				new TriggerEventSequence.SequenceItem { TriggerEvent = drives, ActiveTime = 2f },
				new TriggerEventSequence.SequenceItem { TriggerEvent = popsUp, ActiveTime = 1.5f }
			};

			// The toaster: on its rail across the first strip's far end, asleep until the trigger event
			// ahead of it shows its switch (What Is That); then it turns on, follows the player's x
			// between its stoppers and every 2 s shoots a toast at the player (its pre-attack clip's
			// events play the sound and shoot). A revive hides the switch, which shuts it down. The
			// fence at the strip's near end stops the toasts that miss.
			var rail = Add<ToasterRailsEnemy>("ToasterRail");
			rail.transform.position = new Vector3(YardStrip1, 1f, 23.5f);
			rail.toaster = Make("Toaster", rail.transform, typeof(GenericAnimationProxy));
			rail.weaponNose = Make("WeaponNose", rail.toaster.transform);
			rail.weaponNose.transform.localPosition = new Vector3(0f, 0f, -0.6f);
			rail.leftStopper = Make("LeftStopper", rail.transform);
			rail.leftStopper.transform.localPosition = new Vector3(-1.5f, 0f, 0f);
			rail.rightStopper = Make("RightStopper", rail.transform);
			rail.rightStopper.transform.localPosition = new Vector3(1.5f, 0f, 0f);
			rail.delayBetweenAttacks = 1.5f;
			rail.aimOffset = 1f;
			rail.toasterSleeping = Clip("ToasterSleeping", 1f);
			rail.toasterTurnOn = Clip("ToasterTurnOn", 1f);
			ClipEvent(rail.toasterTurnOn, 1f, "OnAction001");
			rail.toasterPreAttack = Clip("ToasterPreAttack", 0.5f);
			ClipEvent(rail.toasterPreAttack, 0f, "OnAction003");
			ClipEvent(rail.toasterPreAttack, 0.5f, "OnAction002");
			rail.toasterTurnOff = Clip("ToasterTurnOff", 0.5f);
			rail.toasterAnimation = Animator(rail.toaster, rail.toasterSleeping, rail.toasterTurnOn, rail.toasterPreAttack, rail.toasterTurnOff);
			rail.toastPrefab = Prefab("Toast", go =>
			{
				var toast = go.AddComponent<ToastShootable>();
				toast.toastShootableRigid = go.AddComponent<Rigidbody>();
				toast.toastShootableRigid.useGravity = false;
				toast.deathScript = Deadly(go, Vector3.one * 0.8f, PlayerCharacter.DeathCause.Hit);
				Make("Crust", go.transform).AddComponent<BoxCollider>().size = Vector3.one * 0.4f;
				Fill(go);
			});
			Fill(rail.gameObject);
			GameObject toasterSwitch = Hidden("ToasterSwitch", null);
			toasterSwitch.AddComponent<ToasterInitializer>().toasterScript = rail;
			var toasterArea = Zone<TriggerEvent>("ToasterArea", new Vector3(YardStrip1, 0.5f, 21f), new Vector3(4f, 1f, 1f));
			toasterArea.m_stopPlayerOnTrigger = false;
			toasterArea.m_showObjects = new[] { toasterSwitch };
			toasterArea.m_customEvents = new[] { Event(Achievement(AchievementID.ID.WhatIsThat)) };
			GameObject fence = Make("ToastFence");
			fence.transform.position = new Vector3(YardStrip1, 1f, 15.7f);
			fence.AddComponent<BoxCollider>().size = new Vector3(3.6f, 2f, 0.2f);

			// The catapult: the lever trigger where the dash from the first strip lands drops its
			// weight off a ledge beside the strip; once the weight has fallen the basket loads and,
			// a second later, its trigger arms: a player in it then launches the basket, once.
			var weight = Make("CatapultWeight").AddComponent<Rigidbody>();
			weight.transform.position = new Vector3(12f, 2.5f, 18.5f);
			weight.isKinematic = true;
			var lever = Zone<TriggerEvent>("CatapultLever", new Vector3(YardStrip2, 0.5f, 16.5f), new Vector3(3f, 1f, 2f));
			lever.m_stopPlayerOnTrigger = false;
			lever.m_customEvents = new[] { Event(() => weight.isKinematic = false) };
			var catapult = Zone<PuzzleCatapult>("Catapult", new Vector3(YardStrip2, 0.5f, 18.5f), new Vector3(3f, 1f, 1f));
			catapult.eventCollider = catapult.GetComponent<Collider>();
			catapult.eventCollider.enabled = false;
			catapult.weight = weight.gameObject;
			catapult.distanceCalculatorPos = Make("WeightRest");
			catapult.distanceCalculatorPos.transform.position = weight.transform.position;
			catapult.catapultBasket = Make("Basket", catapult.transform);
			catapult.basketLoadClip = Clip("BasketLoad", 1f);
			catapult.basketLaunchClip = Move("BasketLaunch", "y", new Keyframe(0f, 0f), new Keyframe(1f, 4f));
			catapult.basketAnimation = Animator(catapult.catapultBasket, catapult.basketLoadClip, catapult.basketLaunchClip);
			catapult.staticColliders2 = Hidden("StaticColliders2", catapult.transform);
			Fill(catapult.gameObject);

			// Beyond it a conveyor carries the player forward into a football: kicked (Kick It), it
			// hops up spinning, with a sound on its first knock, and flies into the net, which stops
			// it. The wall along the strip's right stops a dash and pushes the player back out.
			var conveyor = Zone<PushObjectsOnArea>("Conveyor", new Vector3(YardStrip2, 0.5f, 20.5f), new Vector3(3f, 1f, 1.5f));
			conveyor.m_pushForce = new Vector3(0f, 0f, 2f);
			conveyor.m_onlyAffectPlayer = true;
			var ball = Make("Football").AddComponent<PhysicObject>();
			ball.transform.position = new Vector3(YardStrip2, 0.6f, 22.5f);
			ball.GetComponent<Rigidbody>().useGravity = false;
			ball.m_impactMultiplier = 4f;
			ball.m_customEventsOnCollision = Event(Achievement(AchievementID.ID.KickIt));
			ball.gameObject.AddComponent<AddAngularForceOnCollision>();
			ball.gameObject.AddComponent<PlayAudioOnCollision>();
			Fill(ball.gameObject);
			Zone<ChangeVelocityOnArea>("Net", new Vector3(YardStrip2, 3f, 25f), new Vector3(4f, 6f, 1f));
			GameObject wall = Make("Wall");
			wall.transform.position = new Vector3(13.5f, 1f, 20f);
			wall.AddComponent<BoxCollider>().size = new Vector3(1f, 2f, 9f);
			wall.AddComponent<StaticObject>();
		}
	}
}

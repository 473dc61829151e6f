/*
 * Tests the scripted objects in the yard right of the path. EnterYard dashes right from 16.1 onto
 * the first strip. DashToStrip2 waits four seconds for the dash to be ready again, then waits
 * until the roller is more than 3 units away in z before dashing across its lane.
 */
using System;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The placed level scripts in the yard right of the path: entered by a dash right from the path
	/// between the stove and the goal, the second strip by a further dash across the roller's lane.
	/// </summary>
	public class LevelScriptTests : LevelTest
	{
		static Transform Roller => GameObject.Find("Roller").transform;
		static bool Achieved(AchievementID.ID id) => UnityEngine.SocialPlatforms.Local.Achievements.ContainsKey(AchievementID.GetPlatformSpecificID(id));
		/// <summary>
		/// Returns true when any AudioSource in the scene has this clip assigned; it does not check
		/// whether the source is playing.
		/// </summary>
		static bool Played(AudioClip clip) => Array.Exists(UnityEngine.Object.FindObjectsOfType<AudioSource>(), s => s.clip == clip);

		/// <summary>Dashes right from the path onto the first strip.</summary>
		void EnterYard()
		{
			LoadLevel();
			SkipIntro();
			WalkTo(16.1f);
			Device.Execute("swipe 100 0");
			Run(0.5f);
			// The player is still Ingame, which confirms the dash landed on the strip instead of
			// killing.
			Assert.Equal(GameState.Ingame, Game.GameState);
		}

		/// <summary>Once the dash is ready again, dashes right across the roller's lane while it is far, onto the second strip.</summary>
		static void DashToStrip2()
		{
			Run(4f);
			RunUntil(() => Math.Abs(Roller.position.z - Player.transform.position.z) > 3f, 6f);
			Device.Execute("swipe 100 0");
			Run(0.5f);
			Assert.Equal(GameState.Ingame, Game.GameState);
		}

		[Fact]
		public void TheRollerSquishesAPlayerDashingAcrossItsLane()
		{
			EnterYard();
			Run(4f);
			// Waits until the roller is within 0.2 units of the player in z, so the dash crosses
			// its lane as it arrives. The death is expected within one second, near the roller
			// lane's x.
			RunUntil(() => Math.Abs(Roller.position.z - Player.transform.position.z) < 0.2f, 6f);
			Device.Execute("swipe 100 0");
			RunUntil(() => Game.GameState == GameState.WaitingForRevive, 1f);
			Run(0.1f);
			Assert.Contains(Text("DeathCauseText"), new[] { "SPLAT!", "SQUISH!" });
			Assert.InRange(Player.transform.position.x, Scenes.RollerLane - 1.5f, Scenes.RollerLane + 1.5f);
			RunUntil(() => Played(UnityEngine.Object.FindObjectOfType<EnemyGenericRoller>().m_attackClip.Clip), 6f);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		/// <summary>
		/// Reaching 20.6 earns WhatIsThat. No toast exists for the first 2.2 seconds, and a toast
		/// kills within the next 1.5. After a coin revive, four more seconds pass with no toast.
		/// </summary>
		[Fact]
		public void TheToasterShootsOnlyOnceTurnedOnAndARevivesShutsItDown()
		{
			EnterYard();
			WalkTo(20.6f);
			Run(0.1f);
			Assert.True(Achieved(AchievementID.ID.WhatIsThat));
			Run(2.2f);
			Assert.Null(UnityEngine.Object.FindObjectOfType<ToastShootable>());
			RunUntil(() => Game.GameState == GameState.WaitingForRevive, 1.5f);
			Assert.NotNull(UnityEngine.Object.FindObjectOfType<ToastShootable>());
			Run(0.1f);
			Assert.Contains(Text("DeathCauseText"), new[] { "OUCH!", "WHY?!" });

			Run(1.1f);
			Assert.True(Device.Tap("ButtonReviveSC"));
			Run(4f);
			Assert.Equal(GameState.WaitingForStart, Game.GameState);
			Assert.Null(UnityEngine.Object.FindObjectOfType<ToastShootable>());
			Assert.Equal(0, Engine.ExceptionCount);
		}

		/// <summary>
		/// Reaching 17.9 starts the car's animation and its start-moving sound. Two seconds later
		/// the wiener appears turned 180 degrees and earns WitnessWiener; 1.5 seconds after that it
		/// is hidden. A revive moves the car from about x 7 back to about x 3 and plays it again.
		/// </summary>
		[Fact]
		public void TheRcCarSequenceRunsItsItemsInTurnAndARevivesRewindsIt()
		{
			EnterYard();
			Animation car = GameObject.Find("RcCar").GetComponent<Animation>();
			WalkTo(17.9f);
			Run(0.1f);
			Assert.True(car.isPlaying);
			Assert.True(Played(car.GetComponent<RcCarGeneric>().rcSoundBeginMove.Clip));
			Assert.Null(GameObject.Find("Wiener"));
			Run(2f);
			GameObject wiener = GameObject.Find("Wiener");
			Assert.NotNull(wiener);
			Assert.True(Achieved(AchievementID.ID.WitnessWiener));
			// The precision argument of 0 compares after rounding to whole degrees.
			Assert.Equal(180f, wiener.transform.eulerAngles.y, 0);
			Run(1.5f);
			Assert.False(wiener.activeSelf);

			Player.Die(PlayerCharacter.DeathCause.NotOnGround);
			Run(1.2f);
			Assert.Equal(7f, car.transform.position.x, 1);
			Assert.True(Device.Tap("ButtonReviveSC"));
			Assert.Equal(3f, car.transform.position.x, 1);
			Run(0.2f);
			Assert.True(car.isPlaying);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void TheRcCarSequenceWaitsItsStartDelayAgainAfterARevive()
		{
			EnterYard();
			// Sets a half-second start delay. After the revive, the car is still idle at 0.3
			// seconds and playing by 0.7 seconds, so the delay applies again.
			UnityEngine.Object.FindObjectOfType<TriggerEventSequence>().m_delayBeforeSequenceStart = 0.5f;
			Animation car = GameObject.Find("RcCar").GetComponent<Animation>();
			WalkTo(17.9f);
			RunUntil(() => car.isPlaying, 1f);
			Run(3.5f);
			Player.Die(PlayerCharacter.DeathCause.NotOnGround);
			Run(1.2f);
			Assert.True(Device.Tap("ButtonReviveSC"));
			Run(0.3f);
			Assert.False(car.isPlaying);
			Run(0.4f);
			Assert.True(car.isPlaying);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void TheCatapultArmsOnlyOnceItsWeightHasFallenAndLaunchesItsBasketOnce()
		{
			EnterYard();
			var catapult = UnityEngine.Object.FindObjectOfType<PuzzleCatapult>();
			Collider body = Player.GetComponent<Collider>();
			// Sends OnTriggerEnter straight to the catapult with the player's collider. This early
			// trigger must not launch, because the weight has not fallen yet.
			Engine.Send(catapult, "OnTriggerEnter", body);
			Run(1.5f);
			Assert.False(catapult.basketAnimation.isPlaying);
			Assert.False(catapult.eventCollider.enabled);

			DashToStrip2();
			RunUntil(() => catapult.eventCollider.enabled, 2f);
			// The collider arms once the weight is more than 0.3 units below the distance marker.
			Assert.True(catapult.weight.transform.position.y < catapult.distanceCalculatorPos.transform.position.y - 0.3f);
			WalkTo(18.2f);
			Run(1.1f);
			Assert.True(catapult.basketAnimation[catapult.basketLaunchClip.name].time > 0f);
			Assert.False(catapult.basketLineRenderer.enabled);
			Run(1f);
			Assert.Equal(4f, catapult.catapultBasket.transform.localPosition.y);
			// A second trigger after the launch must not replay the basket.
			Engine.Send(catapult, "OnTriggerEnter", body);
			Run(1.1f);
			Assert.False(catapult.basketAnimation.isPlaying);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		/// <summary>
		/// Reaching 19.3 lets the conveyor carry the player into the football. That earns KickIt
		/// and plays the knock once, since the collision sound component is then removed. The ball
		/// flies up spinning, and the net holds it still above height 1. A later dash right is
		/// stopped by the wall, keeping x between 11 and 12.6.
		/// </summary>
		[Fact]
		public void TheConveyorCarriesThePlayerIntoTheFootballTheNetStopsItAndTheWallStopsADash()
		{
			EnterYard();
			DashToStrip2();
			GameObject ball = GameObject.Find("Football");
			AudioClip knock = ball.GetComponent<PlayAudioOnCollision>().m_audio.Clip;
			WalkTo(19.3f);
			Assert.False(Achieved(AchievementID.ID.KickIt));
			RunUntil(() => Achieved(AchievementID.ID.KickIt), 2f);
			Assert.True(Played(knock));
			Assert.Null(ball.GetComponent<PlayAudioOnCollision>());
			Rigidbody rb = ball.GetComponent<Rigidbody>();
			Assert.True(rb.velocity.y > 1f && rb.angularVelocity.magnitude > 1f);
			Run(1f);
			Assert.Equal(Vector3.zero, rb.velocity);
			Assert.True(ball.transform.position.y > 1f);

			Run(2f);
			Device.Execute("swipe 100 0");
			Run(1f);
			Assert.Equal(GameState.Ingame, Game.GameState);
			Assert.InRange(Player.transform.position.x, 11f, 12.6f);
			Assert.Equal(0, Engine.ExceptionCount);
		}
	}
}

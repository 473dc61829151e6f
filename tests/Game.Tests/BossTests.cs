using System;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
	public class Spy : MonoBehaviour { public static Action<string> Out; void OnTriggerEnter(Collider c) => Out?.Invoke("ENTER " + Time.time + " " + c.name + " " + c.transform.position); void OnTriggerExit(Collider c) => Out?.Invoke("EXIT " + Time.time + " " + c.name); }
	public class BossTests : LevelTest
	{
		readonly ITestOutputHelper m_out;
		public BossTests(ITestOutputHelper o) { m_out = o; }

		static EnemyFollower Boss => UnityEngine.Object.FindObjectOfType<EnemyFollower>();

		void Log(string what) => m_out.WriteLine($"{Time.time:F1} {what} agent {(Boss ? Boss.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled + "/" + Boss.GetComponent<UnityEngine.AI.NavMeshAgent>().speed + "/" + Boss.IsChasing + "/" + typeof(UnityEngine.AI.NavMeshAgent).GetField("m_hasDestination", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Boss.GetComponent<UnityEngine.AI.NavMeshAgent>()) + "/" + typeof(UnityEngine.AI.NavMeshAgent).GetField("m_destination", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Boss.GetComponent<UnityEngine.AI.NavMeshAgent>()): "")} player {Player.transform.position} boss {(Boss ? Boss.transform.position.ToString() : "-")} state {Game.GameState} ex {Engine.ExceptionCount}");

		[Fact]
		public void Explore001()
		{
			LoadLevel("Ep003Level001");
			SkipIntro();
			WalkTo(6.2f); Log("z6");
			for (int i = 0; i < 600 && !(Boss && Boss.transform.position.z < 13.5f); i++) Engine.Step(Device.Frame);
			Log("boss near");
			for (int i = 0; i < 5 && GameObject.Find("Weight").transform.position.x < 0.5f; i++) StepAt(Player.CurrentLeg.LegSide == LegPivotPoint.Side.Right ? 45f : -45f);
			for (int i = 0; i < 4; i++) { Run(0.5f); Log("t " + GameObject.Find("Weight").transform.position); }
			Device.Execute("swipe 0 -100");
			Run(1f); Log("dashed");
			for (int i = 0; i < 900 && !(Boss && Boss.transform.position.z < 13.5f && !GameObject.Find("Weight").GetComponent<Rigidbody>().isKinematic); i++) Engine.Step(Device.Frame);
			Log("boss near again");
			WalkTo(6.2f);
			for (int i = 0; i < 5 && GameObject.Find("Weight").transform.position.x < 0.5f; i++) StepAt(Player.CurrentLeg.LegSide == LegPivotPoint.Side.Right ? 45f : -45f);
			for (int i = 0; i < 10; i++) { Run(0.5f); Log("t " + GameObject.Find("Weight").transform.position); }
			WalkTo(15f);
			for (int i = 0; i < 8; i++) { Run(0.5f); Log("t " + GameObject.Find("Weight").transform.position); }
		}

		[Fact]
		public void Explore002()
		{
			LoadLevel("Ep006Level001");
			GameObject.Find("CheeseBait").GetComponent<TriggerEvent>().m_showObjects[0].GetComponent<TriggerEvent>().gameObject.AddComponent<Spy>(); Spy.Out = m_out.WriteLine;
			SkipIntro();
			WalkTo(6.8f); Log("z7 carrying " + Player.IsCarryingObject + " jaws " + (GameObject.Find("TrapJaws") != null));
			for (int i = 0; i < 8; i++) { Run(0.5f); Log("t"); }
			Device.Execute("swipe 0 -100");
			Run(1f); Log("dashed carrying " + Player.IsCarryingObject);
			WalkTo(6.8f); Log("z7 carrying " + Player.IsCarryingObject + " jaws " + (GameObject.Find("TrapJaws") != null));
			for (int i = 0; i < 16; i++) { Run(0.5f); Log("t"); }
			WalkTo(15f);
			for (int i = 0; i < 8; i++) { Run(0.5f); Log("t"); }
		}

		[Fact]
		public void Explore003()
		{
			LoadLevel("Ep009Level001");
			SkipIntro();
			WalkTo(9f); Log("z9");
			for (int i = 0; i < 16; i++) { Run(0.5f); Log("t"); }
			WalkTo(15f);
			for (int i = 0; i < 8; i++) { Run(0.5f); Log("t"); }
		}

		[Fact]
		public void Explore004()
		{
			LoadLevel("Ep012Level001");
			SkipIntro();
			Log("start");
			WalkTo(4.5f); Log("z4");
			WalkTo(8.5f); Log("z8");
			WalkTo(14.5f); Log("z14");
			for (int i = 0; i < 12; i++) { Run(1f); Log("t"); }
		}
	}
}

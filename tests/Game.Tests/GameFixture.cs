using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>Each test starts the game as the host does, in a fresh data folder.</summary>
	public abstract class GameTest : IDisposable
	{
		protected readonly string DataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

		/// <summary>What the game logged since the test began.</summary>
		protected readonly List<string> Logged = new List<string>();

		void OnLog(string text, string stackTrace, LogType type) => Logged.Add(text);

		protected GameTest()
		{
			Application.logMessageReceived += OnLog;
			Directory.CreateDirectory(DataDir);
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
			// No test reaches outside this machine: the promotion address goes to a closed local port
			// unless a test serves the promotion data.
			Environment.SetEnvironmentVariable("GAME_URL_MAP", "https://promo.example/=http://127.0.0.1:9/");
			Restart();
		}

		/// <summary>The game's static fields as a new process has them, restored on every launch.</summary>
		static readonly List<(FieldInfo Field, object Value)> s_statics = typeof(SaveData).Assembly.GetTypes()
			.Where(t => !t.ContainsGenericParameters)
			.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			.Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, f.GetValue(null))).ToList();

		/// <summary>Stops the game, keeping the saved prefs, and launches it again from Init.</summary>
		protected void Restart()
		{
			if (Time.frameCount > 0) PlayerPrefs.Save();
			Engine.Reset();
			PlayerPrefs.Unload();
			foreach (var (field, value) in s_statics) field.SetValue(null, value);
			UnityEngine.SocialPlatforms.Local.ResetStandIn();
			UnityEngine.Advertisements.Advertisement.Ready = true;
			UnityEngine.Advertisements.Advertisement.NextResult = UnityEngine.Advertisements.ShowResult.Finished;
			UnityEngine.Advertisements.Advertisement.Shown.Clear();
			Scenes.Register();
			Engine.LoadNow("Init");
			Assert.Equal(0, Engine.ExceptionCount);
		}

		protected static void Run(float seconds) => Device.Run(seconds);

		/// <summary>Runs frames until the condition holds, at most the given seconds (in real time too while the device runs in real time, so downloads finish meanwhile).</summary>
		protected static void RunUntil(Func<bool> done, float seconds)
		{
			for (float t = 0; t < seconds && !done(); t += Device.Frame)
			{
				Engine.Step(Device.Frame);
				if (Device.RealTime) System.Threading.Thread.Sleep(TimeSpan.FromSeconds(Device.Frame));
			}
			Assert.True(done());
		}

		public void Dispose()
		{
			Application.logMessageReceived -= OnLog;
			Engine.Reset();
			PlayerPrefs.Unload();
			Directory.Delete(DataDir, true);
		}
	}
}

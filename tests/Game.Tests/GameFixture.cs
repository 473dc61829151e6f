using System;
using System.IO;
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

		protected GameTest()
		{
			Directory.CreateDirectory(DataDir);
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
			Restart();
		}

		/// <summary>Stops the game, keeping the saved prefs, and launches it again from Init.</summary>
		protected void Restart()
		{
			if (Time.frameCount > 0) PlayerPrefs.Save();
			Engine.Reset();
			PlayerPrefs.Unload();
			Scenes.Register();
			Engine.LoadNow("Init");
			Assert.Equal(0, Engine.ExceptionCount);
		}

		protected static void Run(float seconds) => Device.Run(seconds);

		public void Dispose()
		{
			Engine.Reset();
			PlayerPrefs.Unload();
			Directory.Delete(DataDir, true);
		}
	}
}

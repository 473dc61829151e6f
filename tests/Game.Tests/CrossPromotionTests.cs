using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using ALVORIA.CrossPromotion;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class CrossPromotionTests : GameTest
	{
		/// <summary>Serves stubs/promo-server on 127.0.0.1 with its serve.py, as the start does.</summary>
		sealed class PromoServer : IDisposable
		{
			readonly Process m_process;
			public readonly int Port = 8800 + new System.Random().Next(1000);

			public PromoServer()
			{
				string root = AppContext.BaseDirectory;
				while (!Directory.Exists(Path.Combine(root, "stubs", "promo-server"))) root = Path.GetDirectoryName(root);
				m_process = Process.Start(new ProcessStartInfo("python3", $"stubs/promo-server/serve.py {Port}")
				{
					WorkingDirectory = root, RedirectStandardError = true, RedirectStandardOutput = true
				});
				for (int i = 0; i < 100; i++)
				{
					try { new TcpClient("127.0.0.1", Port).Dispose(); break; }
					catch (SocketException) { System.Threading.Thread.Sleep(50); }
				}
				Environment.SetEnvironmentVariable("GAME_URL_MAP", $"https://promo.example/=http://127.0.0.1:{Port}/");
			}

			public void Dispose() { m_process.Kill(); m_process.Dispose(); }
		}

		static void RunUntil(Func<bool> done, float seconds)
		{
			var clock = Stopwatch.StartNew();
			while (!done() && clock.Elapsed.TotalSeconds < seconds)
			{
				Engine.Step(1f / 60f);
				System.Threading.Thread.Sleep(5);
			}
		}

		[Fact]
		public void ServedDataSetsThisGamesIntervalsAndTheMenuOpensTheInterstitial()
		{
			using (new PromoServer())
			{
				Restart();
				RunUntil(() => CrossPromotion.IsInitialized, 10);
				Run(0.5f);

				Assert.Equal("MainMenu", Engine.ActiveScene);
				Assert.Equal(3, CrossPromotion.AdInterval);
				Assert.Equal(2, CrossPromotion.SquareInterval);
				Assert.True(CrossPromotion.InterstitialEnabled);
				Assert.All(CrossPromotion.Data.ItemData, item => Assert.Equal(64, item.Sprite.texture.width));
				// On Android only the other game shown there can come up; its two links open their URLs.
				string screen = Host.Device.Show();
				Assert.Contains("title: Other game A", screen);
				Assert.Contains("Text: Download", screen);
				string opened = null;
				Application.LogCallback log = (text, stack, type) => { if (text.StartsWith("Application.OpenURL")) opened = text; };
				Application.logMessageReceived += log;
				Assert.True(Host.Device.Tap("CrossPromotionButton(Clone)"));
				Application.logMessageReceived -= log;
				Assert.EndsWith("https://promo.example/download/android/other-game-a", opened);
				Assert.Equal(0, Engine.ExceptionCount);
			}
		}
	}
}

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
		/// <summary>Serves stubs/promo-server on 127.0.0.1 with python's static file server, as the start does.</summary>
		sealed class PromoServer : IDisposable
		{
			readonly Process m_process;
			public readonly int Port = 8800 + new System.Random().Next(1000);

			public PromoServer()
			{
				string root = AppContext.BaseDirectory;
				while (!Directory.Exists(Path.Combine(root, "stubs", "promo-server"))) root = Path.GetDirectoryName(root);
				m_process = Process.Start(new ProcessStartInfo("python3", $"-m http.server {Port} --bind 127.0.0.1 --directory stubs/promo-server")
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
		public void ServedDataSetsThisGamesIntervalsAndLoadsTheImages()
		{
			using (new PromoServer())
			{
				Restart();
				RunUntil(() => CrossPromotion.IsInitialized, 10);

				Assert.True(CrossPromotion.IsInitialized);
				Assert.Equal(3, CrossPromotion.AdInterval);
				Assert.Equal(2, CrossPromotion.SquareInterval);
				Assert.True(CrossPromotion.InterstitialEnabled);
				Assert.All(CrossPromotion.Data.ItemData, item => Assert.Equal(64, item.Sprite.texture.width));
			}
		}
	}
}

// Shared by the WWW and UnityWebRequest stand-ins: real HTTP through System.Net.Http, started at
// once and finished on a worker thread (the request is done when the task is). The setting
// GAME_URL_MAP (`from=to` prefix pairs separated by `;`) rewrites every address first.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
	internal class HttpResult
	{
		public byte[] Bytes = new byte[0];
		public long Status;
		public string Error;
	}

	internal static class Http
	{
		static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		public static string MapUrl(string url)
		{
			string map = Environment.GetEnvironmentVariable("GAME_URL_MAP");
			if (string.IsNullOrEmpty(map) || url == null) return url;
			foreach (string pair in map.Split(';'))
			{
				int eq = pair.IndexOf('=');
				if (eq <= 0) continue;
				string from = pair.Substring(0, eq).Trim(), to = pair.Substring(eq + 1).Trim();
				if (url.StartsWith(from, StringComparison.Ordinal)) return to + url.Substring(from.Length);
			}
			return url;
		}

		/// <summary>Starts a GET; throws at once on an address that is not absolute, as the request's constructor would.</summary>
		public static Task<HttpResult> Get(string url)
		{
			var uri = new Uri(MapUrl(url), UriKind.Absolute);
			return Task.Run(async () =>
			{
				var result = new HttpResult();
				try
				{
					using (HttpResponseMessage response = await s_client.GetAsync(uri))
					{
						result.Status = (long)response.StatusCode;
						result.Bytes = await response.Content.ReadAsByteArrayAsync();
						if (!response.IsSuccessStatusCode) result.Error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
				catch (Exception e)
				{
					result.Error = e is TaskCanceledException ? "Request timeout" : e.InnerException?.Message ?? e.Message;
				}
				return result;
			});
		}

		public static Texture2D ToTexture(byte[] bytes)
		{
			var texture = new Texture2D(2, 2);
			if (bytes != null && bytes.Length > 0) texture.LoadImage(bytes);
			return texture;
		}
	}
}

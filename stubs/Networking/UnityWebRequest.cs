// Stand-in for UnityEngine.Networking.UnityWebRequest with its texture download handler: a real
// HTTP GET (see Http.cs) sent by Send(), whose operation a coroutine yields on until done.
using System;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
	public class UnityWebRequest : IDisposable
	{
		Task<HttpResult> m_task;

		public string url { get; set; }
		public DownloadHandler downloadHandler { get; set; }
		public bool isDone => m_task != null && m_task.IsCompleted;
		public bool isError => isDone && m_task.Result.Error != null;
		public string error => isDone ? m_task.Result.Error : null;

		public static UnityWebRequest GetTexture(string uri) =>
			new UnityWebRequest { url = uri, downloadHandler = new DownloadHandlerTexture() };

		public AsyncOperation Send()
		{
			Task<HttpResult> get;
			try { get = Http.Get(url); }
			catch (Exception e) { get = Task.FromResult(new HttpResult { Error = e.Message }); }
			m_task = get.ContinueWith(t => { downloadHandler?.Received(t.Result.Bytes); return t.Result; });
			return new RequestOperation(this);
		}

		/// <summary>
		/// Dispose does nothing in this stub; Unity's releases the request's native resources and
		/// its download handler.
		/// </summary>
		public void Dispose() { }

		class RequestOperation : AsyncOperation
		{
			readonly UnityWebRequest m_request;
			public RequestOperation(UnityWebRequest request) { m_request = request; }
			public override bool isDone => m_request.isDone;
		}
	}

	public class DownloadHandler
	{
		public byte[] data { get; private set; }
		internal void Received(byte[] bytes) => data = bytes;
	}

	public class DownloadHandlerTexture : DownloadHandler
	{
		Texture2D m_texture;
		public Texture2D texture => m_texture ?? (m_texture = Http.ToTexture(data));
	}
}

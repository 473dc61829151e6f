// Stand-in for Unity's WWW: a real HTTP GET (see Http.cs) that a coroutine yields on until done.
// Before it is done, text and bytes are empty.
using System;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		readonly Task<HttpResult> m_task;
		Texture2D m_texture;

		public WWW(string url) { m_task = Http.Get(url); }

		public bool isDone => m_task.IsCompleted;
		public override bool keepWaiting => !isDone;
		HttpResult Result => isDone ? m_task.Result : null;

		public byte[] bytes => Result?.Bytes ?? new byte[0];
		public string text => Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
		public Texture2D texture => m_texture ?? (m_texture = Http.ToTexture(bytes));
		public void Dispose() { }
	}
}

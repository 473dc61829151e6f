// Stand-in for Unity's UnityEngine.Events (UnityEvent, UnityEvent<T0>, UnityAction): plain own
// code. Listeners are kept in a field, so Instantiate's copier carries them over to the clone.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public class UnityEvent
	{
		List<UnityAction> m_calls = new List<UnityAction>();

		public void AddListener(UnityAction call) => m_calls.Add(call);
		public void Invoke()
		{
			foreach (UnityAction call in m_calls.ToArray()) call();
		}
	}

	[Serializable]
	public abstract class UnityEvent<T0>
	{
		List<UnityAction<T0>> m_calls = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) => m_calls.Add(call);
		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> call in m_calls.ToArray()) call(arg0);
		}
	}
}

// Stand-in for Unity Analytics (UnityEngine.Analytics): custom events are written to the log.
namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static void CustomEvent(string customEventName)
		{
			Debug.Log("Analytics: custom event '" + customEventName + "'");
		}
	}
}

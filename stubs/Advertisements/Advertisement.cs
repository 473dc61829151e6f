// Stand-in for Unity Ads (UnityEngine.Advertisements): every placement is ready and a shown ad
// ends Finished at once, its resultCallback called. Stand-in only, for tests: Ready, NextResult
// (the result of the next shown ad, then Finished again) and Shown (the placements shown).
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		public static bool Ready = true;
		public static ShowResult NextResult = ShowResult.Finished;
		public static readonly List<string> Shown = new List<string>();

		public static bool IsReady() => Ready;
		public static bool IsReady(string placementId) => Ready;

		public static void Show() => Show(null, null);
		public static void Show(string placementId, ShowOptions options)
		{
			ShowResult result = Ready ? NextResult : ShowResult.Failed;
			NextResult = ShowResult.Finished;
			if (result != ShowResult.Failed) Shown.Add(placementId ?? "");
			Debug.Log("Advertisement: ad '" + (placementId ?? "video") + "' shown, " + result);
			options?.resultCallback?.Invoke(result);
		}
	}
}

using System.Collections;
using UnityEngine;

public static class CoroutineExtensions
{
	/// <summary>
	/// Runs the action once, after the delay in scaled seconds; start it with StartCoroutine.
	/// </summary>
	public static IEnumerator DelayAction( System.Action action, float delay )
	{
		yield return new WaitForSeconds( delay );

		action();
	}
}

/*
 * Exposes a public call that wipes saved progress and restarts through SceneController.
 */
using UnityEngine;


public class DebugFunctions : MonoBehaviour 
{
	public void DeleteProgress()
	{
		SceneController.WipeProgressAndRestart();
	}
}

/*
 * Runs once at startup. It wipes saved progress the first time this version runs, applies global
 * frame-rate and input settings and seeds the save and timer systems. After a short wait it loads
 * the main menu.
 */
using System.Collections;
using UnityEngine;

public class Initializer : MonoBehaviour
{
	private int m_version = 3;

	// Use this for initialization
	private IEnumerator Start()
	{
		DeleteProgressOnNewVersion();

		Application.targetFrameRate = 60;
		SaveData.UnlockFirstAssets();

		Input.multiTouchEnabled = false;
		SpinnerTimer.InitializeTime();

		yield return new WaitForSeconds(0.2F);
		SceneController.LoadSceneWithoutLoadingScreen("MainMenu");
	}

	private void DeleteProgressOnNewVersion()
	{
		// The key contains m_version and defaults to true, so every PlayerPref is cleared only on
		// the first launch after the number changes.
		bool isNewVersion = PlayerPrefsX.GetBool("IsNewVersion" + m_version.ToString(), true);
		if (isNewVersion)
			PlayerPrefs.DeleteAll();

		// The flag is written after DeleteAll, so the wipe does not erase it and later launches
		// skip the wipe.
		PlayerPrefsX.SetBool("IsNewVersion" + m_version.ToString(), false);
	}
}

/*
 * Checks the first launch and the version flag. The first run marks the game as launched, unlocks
 * the first level, episode and character, clears IsNewVersion3, and reaches the main menu with
 * purchases and the social user ready.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class LaunchTests : GameTest
	{
		[Fact]
		public void FirstLaunchUnlocksFirstAssetsAndAsksForMainMenu()
		{
			Run(0.5f);

			Assert.True(PlayerPrefs.GetInt("HasLaunchedGameBefore") == 1);
			Assert.False(SaveData.GetLevelSaveData(LevelDefinitions.GetStoryLevelsAsList()[0]).Locked);
			Assert.False(SaveData.GetEpisodeSaveData(EpisodeDefinitions.StoryEPDefs[0]).Locked);
			Assert.True(SaveData.IsCharacterUnlocked(CharacterLibrary.Instance.Characters[0]));
			Assert.Equal(CharacterLibrary.Instance.Characters[0].Character, CharacterLibrary.CurrentCharacter);
			// The fallback value is 1, so reading 0 shows the flag was actually written as 0.
			Assert.Equal(0, PlayerPrefs.GetInt("IsNewVersion3", 1));
			Assert.Equal("MainMenu", Engine.ActiveScene);
			Assert.True(IAPManager.IsInitialized());
			Assert.True(Social.localUser.authenticated);
		}

		[Fact]
		public void PrefsWithoutTheVersionFlagAreWipedOnce()
		{
			// Coins saved before the first run are wiped, leaving the default 200. Coins saved
			// after it survive a restart, so the wipe happens only once.
			SaveData.SaveSCAmount(5);
			Run(0.5f);
			Assert.Equal(200, SaveData.GetSCAmount());

			SaveData.SaveSCAmount(7);
			Restart();
			Run(0.5f);
			Assert.Equal(7, SaveData.GetSCAmount());
		}
	}
}

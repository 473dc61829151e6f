/*
 * Tests level selection on the main menu. Episodes are pages of a scroll snap, and each holds
 * level buttons with stars and a prewarm mission panel. Episodes unlock through stars or coins,
 * and a newly unlocked level plays an animation once. The helpers take episode and level numbers
 * counted from 1, and find pages and buttons by their object names.
 */
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class LevelSelectionTests : GameTest
	{
		static LevelDefinition Level(int episode, int index) => LevelDefinitions.GetLevelDefinitionsFromEpisode(EpisodeDefinitions.StoryEPDefs[episode - 1])[index - 1];
		static EpisodePage Page(int episode) => Object.FindObjectsOfType<EpisodePage>().First(p => p.name == "Episode" + episode);
		static LevelButton ButtonOf(LevelDefinition level) => GameObject.Find("LevelButton_" + level.Scene).GetComponent<LevelButton>();
		static int Stars(LevelButton button) => button.m_levelButtonStars.Count(s => s.m_active.activeSelf);
		static LevelSelection Selection => MainMenu.Instance.LevelSelection;

		[Fact]
		public void ChoosingAndPlayingALevelLoadsItThroughTheLoadingScreen()
		{
			// A swipe left moves to screen 1. There only the first level can be pressed, and no
			// button shows stars yet.
			Run(0.5f);
			Device.Execute("swipe -200 0");
			Run(0.5f);
			Assert.Equal(1, Selection.ScrollSnap.CurrentScreen());
			var buttons = Page(1).LevelButtons;
			Assert.Equal(new[] { true, false, false, false, false }, buttons.Select(b => b.GetComponent<Button>().interactable));
			Assert.All(buttons, b => Assert.Equal(0, Stars(b)));

			Assert.True(Device.Tap("LevelButton_Ep001Level001"));
			Run(0.2f);
			string screen = Device.Show();
			Assert.Contains("text PrewarmTopic: Level 1 - Missions", screen);
			Assert.Contains("text MissionText1: " + Level(1, 1).Missions[0].Text, screen);
			Assert.Contains("buttons: ", screen);
			Assert.DoesNotContain("ButtonArrowRight", screen);

			Assert.True(Device.Tap("ButtonPlay"));
			Run(0.1f);
			string tip = Object.FindObjectOfType<LoadingScreen>().m_tipText.text;
			// The tip is shown after the "TIP: " prefix, and the rest has to be one of
			// Tips.TipList.
			Assert.Contains(tip.Substring("TIP: ".Length), Tips.TipList);
			Assert.Equal(Level(1, 1), GameManager.CurrentLevel);
			Run(1.5f);
			Assert.Equal("Ep001Level001", Engine.ActiveScene);
		}

		/// <summary>
		/// Only the second mission is marked done. Closing the prewarm panel brings back the level
		/// content, the right arrow and scrolling.
		/// </summary>
		[Fact]
		public void PrewarmCloseReturnsAndShowsMissionsDone()
		{
			Run(0.5f);
			SaveData.SaveLevelMissionCompleted(Level(1, 1), Level(1, 1).Missions[1]);
			SaveData.SaveLastSelectedEpisode(1);
			Restart();
			Run(0.5f);
			Assert.True(Device.Tap("LevelButton_Ep001Level001"));
			Run(0.2f);
			EpisodePage page = Page(1);
			var items = page.m_missionsParent.GetComponentsInChildren<MissionUIItem>();
			Assert.Equal(new[] { false, true, false }, items.Select(i => i.m_contentAchieved.activeSelf));
			Assert.True(LevelSelection.InPrewarm);

			Assert.True(Device.Tap("ButtonClosePrewarm"));
			Run(0.5f);
			Assert.False(LevelSelection.InPrewarm);
			Assert.True(page.m_levelContent.activeSelf && !page.m_prewarmContent.activeSelf);
			Assert.True(Selection.m_arrowRight.activeSelf && Selection.ScrollRect.enabled);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		/// <summary>
		/// Paging moves one screen at a time, and the arrows and racing button follow the screen.
		/// After the move to the screen before the last one and a restart, the game opens on that
		/// screen again.
		/// </summary>
		[Fact]
		public void PagingMovesOneScreenAndTheArrowsFollowAndTheScreenIsRestored()
		{
			Run(0.5f);
			GameObject racing = MainMenu.Instance.MainPage.m_buttonRacing;
			Assert.False(racing.activeSelf || Selection.m_arrowLeft.activeSelf || Selection.m_arrowRight.activeSelf);
			Selection.NextPage();
			Run(0.5f);
			Assert.True(Device.Tap("ButtonArrowRight"));
			Run(0.5f);
			Assert.Equal(2, Selection.ScrollSnap.CurrentScreen());
			Assert.True(racing.activeSelf && Selection.m_arrowLeft.activeSelf && Selection.m_arrowRight.activeSelf);
			Assert.True(Device.Tap("ButtonArrowLeft"));
			Run(0.5f);
			Assert.Equal(1, Selection.ScrollSnap.CurrentScreen());
			Assert.True(Device.Tap("ButtonArrowLeft"));
			Run(0.5f);
			Assert.False(racing.activeSelf || Selection.m_arrowLeft.activeSelf);

			Selection.ScrollSnap.SnapToPage(EpisodeDefinitions.StoryEPDefs.Length);
			Selection.UpdateArrows();
			Assert.False(Selection.m_arrowRight.activeSelf);
			Assert.True(Selection.m_arrowLeft.activeSelf);
			Selection.PreviousPage();
			Run(0.5f);
			Restart();
			Run(0.5f);
			Assert.Equal(EpisodeDefinitions.StoryEPDefs.Length - 1, Selection.ScrollSnap.CurrentScreen());
			Assert.Equal(0, Engine.ExceptionCount);
		}

		/// <summary>
		/// With 150 coins, the 200-coin unlock opens the store and changes nothing. After adding
		/// 110, the total is 260, and the unlock leaves 260 − 200 = 60. The next episode then
		/// becomes unlockable at 500.
		/// </summary>
		[Fact]
		public void LockedEpisodeShowsItsPriceAndUnlocksWithEnoughCoinsOnly()
		{
			Run(0.5f);
			SaveData.SaveSCAmount(150);
			Restart();
			Run(0.5f);
			EpisodePage second = Page(2), third = Page(3);
			Assert.True(second.m_unlockableContent.activeSelf && !second.m_levelContent.activeSelf);
			Assert.Equal(new[] { "0", "8", "200" }, new[] { second.m_currentStarsText.text, second.m_requiredStarsText.text, second.m_priceText.text });
			Assert.True(third.m_lockedContent.activeSelf && !third.m_unlockableContent.activeSelf);

			Assert.True(Device.Tap("ButtonUnlockEpisode2"));
			Assert.True(InAppPurchasePage.Instance.m_storeContent.activeInHierarchy);
			Assert.Equal(150, SaveData.GetSCAmount());
			Assert.True(SaveData.GetEpisodeSaveData(EpisodeDefinitions.StoryEPDefs[1]).Locked);
			Assert.True(Device.Tap("ButtonCloseStore"));

			ResourceManager.AddSC(110);
			Assert.True(Device.Tap("ButtonUnlockEpisode2"));
			Run(0.1f);
			Assert.Equal(60, SaveData.GetSCAmount());
			Assert.Contains("text SCText: 60", Device.Show());
			Assert.True(second.m_levelContent.activeSelf && !second.m_unlockableContent.activeSelf);
			Assert.True(ButtonOf(Level(2, 1)).GetComponent<Button>().interactable);
			Assert.True(third.m_unlockableContent.activeSelf);
			Assert.Equal("500", third.m_priceText.text);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		/// <summary>
		/// Level 1 supplies 2 stars and level 2 supplies 1, which gives 3. The second episode's
		/// price drops from 200 to 125. Completing every mission of levels 2 to 4 then unlocks that
		/// episode without coins.
		/// </summary>
		[Fact]
		public void StarsComeFromCompletedMissionsAndUnlockEpisodes()
		{
			Run(0.5f);
			LevelDefinition first = Level(1, 1);
			SaveData.SaveLevelMissionCompleted(first, first.Missions[0]);
			SaveData.SaveLevelMissionCompleted(first, first.Missions[2]);
			SaveData.SaveLevelMissionCompleted(Level(1, 2), Level(1, 2).Missions[0]);
			Restart();
			Run(0.5f);
			Assert.Contains("text CurrentStarsText: 3", Device.Show());
			Assert.Equal(2, Stars(ButtonOf(first)));
			Assert.Equal("125", Page(2).m_priceText.text);

			// Range(2, 3) yields level numbers 2, 3 and 4.
			foreach (LevelDefinition level in Enumerable.Range(2, 3).Select(n => Level(1, n)))
				foreach (MissionDefinition mission in level.Missions) SaveData.SaveLevelMissionCompleted(level, mission);
			Restart();
			Run(0.5f);
			Assert.False(SaveData.GetEpisodeSaveData(EpisodeDefinitions.StoryEPDefs[1]).Locked);
			Assert.True(Page(2).m_levelContent.activeSelf);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		/// <summary>
		/// Recreates the state left behind when level 1 is completed. The first main-menu load
		/// blocks input while the next level's button turns from locked to unlocked, with the
		/// unlock effect. A second load, with the level already unlocked, plays nothing.
		/// </summary>
		[Fact]
		public void CompletedLevelsNextLevelPlaysItsUnlockOnlyOnce()
		{
			Run(0.5f);
			LevelDefinition next = Level(1, 2);
			// What GameManager leaves when level 1 is completed.
			GameManager.CurrentLevel = Level(1, 1);
			// Must be read before the level is unlocked on the next line; read afterwards, it
			// would always be true and no animation would play.
			LevelSelection.NextLevelWasUnlockedAlready = SaveData.GetLevelSaveData(next).Locked == false;
			SaveData.SaveLevelLocked(next, false);
			MainMenu.NextLevel = next;
			SaveData.SaveLastSelectedEpisode(1);
			Engine.LoadNow("MainMenu");
			Run(0.3f);
			LevelButton button = ButtonOf(next);
			Assert.True(MainMenu.Instance.m_inputDisabler.activeSelf);
			Assert.True(button.m_contentLocked.activeSelf && !button.m_contentUnlocked.activeSelf);
			Run(1f);
			Assert.False(MainMenu.Instance.m_inputDisabler.activeSelf);
			Assert.True(button.m_contentUnlocked.activeSelf && !button.m_contentLocked.activeSelf);
			Assert.NotNull(button.transform.Find("LevelUnlockEffect(Clone)"));

			LevelSelection.NextLevelWasUnlockedAlready = SaveData.GetLevelSaveData(next).Locked == false;
			Engine.LoadNow("MainMenu");
			Run(0.3f);
			Assert.False(MainMenu.Instance.m_inputDisabler.activeSelf);
			Assert.True(ButtonOf(next).m_contentUnlocked.activeSelf);
			Assert.Equal(0, Engine.ExceptionCount);
		}
	}
}

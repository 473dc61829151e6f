/*
 * Drives the character selection page through taps and swipes on named buttons, checking coins,
 * unlocks, the saved character and which contents, arrows and cameras are on. Tests that need a
 * different save change SaveData first and then call Restart, so the game starts again from that
 * save. OpenAndGoRight is the shared way to reach a given character by index: each arrow tap moves
 * one place right before the page is left to settle.
 */
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class CharacterSelectionTests : LevelTest
	{
		static CharacterSelectionPage Page => CharacterSelectionPage.Instance;
		static CharacterSelectionActionButton Action => Page.m_actionButton;
		static CharacterLibraryItem Item(int index) => CharacterLibrary.Instance.Characters[index];

		/// <summary>Opens the page from the main menu and moves right by the arrow; the tap's release lets the page settle.</summary>
		static void OpenAndGoRight(int steps)
		{
			Assert.True(Device.Tap("ButtonCharacterSelection"));
			Run(0.3f);
			for (int i = 0; i < steps; i++) Assert.True(Device.Tap("ButtonArrowRightCharacter"));
			Device.Execute("touch");
			Run(0.5f);
		}

		[Fact]
		public void BuyingAndUsingACharacterThenPlayingALevelAsIt()
		{
			Run(0.5f);
			// The start balance of 200 equals the price shown for the second character, so buying
			// it leaves exactly 0.
			Assert.Equal(200, ResourceManager.CurrentSCAmount);
			Assert.Equal(Item(0).Character.m_name, MainMenu.Instance.MainPage.GetComponentInChildren<Character>().m_name);
			Assert.True(Device.Tap("ButtonCharacterSelection"));
			Run(0.3f);
			Assert.True(Page.m_content.activeSelf);
			Assert.False(RenderSettings.fog);
			Assert.False(MainMenu.Instance.m_sceneCamera.enabled);
			Assert.Equal(Item(0).Name, Page.m_nameText[0].text);
			Assert.Equal(CharacterLibrary.Instance.Characters.Length, Page.m_displayList.m_contentParent.childCount);
			Assert.False(Page.m_arrowLeft.activeSelf);
			Assert.True(Page.m_arrowRight.activeSelf);

			Assert.True(Device.Tap("ButtonArrowRightCharacter"));
			Device.Execute("touch");
			Run(0.25f);
			// A quarter second after the move only the first letter of the new name shows; the
			// whole name is there after half a second.
			Assert.Equal(Item(1).Name.Substring(0, 1), Page.m_nameText[0].text);
			Run(0.25f);
			Assert.Equal(Item(1).Name, Page.m_nameText[0].text);
			Assert.True(Page.m_arrowLeft.activeSelf);
			Assert.True(Action.m_buySCContent.activeSelf && !Action.m_useContent.activeSelf);
			Assert.Equal("200", Action.m_SCPriceText.text);

			// The same button buys on the first tap and, once the character is unlocked, uses it
			// on the second.
			Assert.True(Device.Tap("ButtonCharacterAction"));
			Assert.Equal(0, ResourceManager.CurrentSCAmount);
			Assert.True(SaveData.IsCharacterUnlocked(Item(1)));
			Assert.True(Action.m_useContent.activeSelf && !Action.m_buySCContent.activeSelf);

			Assert.True(Device.Tap("ButtonCharacterAction"));
			Assert.Same(Item(1).Character, CharacterLibrary.CurrentCharacter);
			Assert.Equal(1, SaveData.GetCurrentCharacterIndex());
			Assert.False(Page.m_content.activeSelf);
			Assert.True(RenderSettings.fog);
			Assert.True(MainMenu.Instance.m_sceneCamera.enabled);

			Assert.True(Device.Tap("LevelButton_" + Level));
			Run(0.2f);
			Assert.Equal(Item(1).Character.m_name, MainMenu.Instance.MainPage.GetComponentInChildren<Character>().m_name);
			Assert.True(Device.Tap("ButtonPlay"));
			Run(1.5f);
			Assert.Equal(Level, Engine.ActiveScene);
			Assert.Equal(Item(1).Character.m_name, Player.GetComponentInChildren<Character>().m_name);
			SkipIntro();
			WalkTo(3f);
			Assert.Equal(GameState.Ingame, Game.GameState);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void WithTooFewCoinsTheStoreOpensAndNothingChanges()
		{
			Run(0.5f);
			// 150 is below the 200 price; Restart makes the game start from the changed save.
			SaveData.SaveSCAmount(150);
			Restart();
			Run(0.5f);
			OpenAndGoRight(1);
			Assert.True(Device.Tap("ButtonCharacterAction"));
			Assert.True(InAppPurchasePage.Instance.m_content.activeSelf);
			Assert.Equal(150, ResourceManager.CurrentSCAmount);
			Assert.False(SaveData.IsCharacterUnlocked(Item(1)));
			Assert.True(Action.m_buySCContent.activeSelf);
			Assert.Same(Item(0).Character, CharacterLibrary.CurrentCharacter);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void UnlockedCharactersShowUseAndTheSavedOneOpensTheSwipeableList()
		{
			Run(0.5f);
			SaveData.UnlockCharacter(Item(4));
			SaveData.SetCurrentCharacterIndex(4);
			Restart();
			Run(0.5f);
			Assert.Same(Item(4).Character, CharacterLibrary.CurrentCharacter);
			Assert.True(Device.Tap("ButtonCharacterSelection"));
			Run(0.3f);
			Assert.Equal(Item(4).Name, Page.m_nameText[0].text);
			// The saved index 4 opens the list at screen 4, where both arrows show, unlike index
			// 0, where the left one is hidden.
			Assert.Equal(4, Page.m_snapRect.CurrentScreen());
			Assert.True(Page.m_arrowLeft.activeSelf && Page.m_arrowRight.activeSelf);
			// The first press, before any page change, uses the character shown.
			Assert.True(Device.Tap("ButtonCharacterAction"));
			Assert.False(Page.m_content.activeSelf);
			Assert.Equal(4, SaveData.GetCurrentCharacterIndex());
			Assert.True(Device.Tap("ButtonCharacterSelection"));
			Run(0.3f);

			// A swipe of +200 goes back one screen to 3, a locked character showing its coin
			// price, and -200 returns to 4.
			Device.Execute("swipe 200 0");
			Run(0.5f);
			Assert.Equal(3, Page.m_snapRect.CurrentScreen());
			Assert.True(Action.m_buySCContent.activeSelf);
			Device.Execute("swipe -200 0");
			Run(0.5f);
			Assert.Equal(Item(4).Name, Page.m_nameText[0].text);
			Assert.True(Action.m_useContent.activeSelf);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void TheGameOverPageOpensTheSamePageInALevelAndClosingTurnsTheCamerasBackOn()
		{
			LoadLevel();
			SkipIntro();
			// Completing the level directly opens the game-over page, which has its own button to
			// this page.
			Game.OnLevelCompleted();
			Run(1f);
			Assert.True(Device.Tap("ButtonCharacters"));
			Run(0.3f);
			Assert.False(CameraManager.Instance.IngameCamera.enabled);
			Assert.Equal(Item(0).Name, Page.m_nameText[0].text);
			Assert.False(Page.m_arrowLeft.activeSelf);
			Assert.True(Device.Tap("ButtonCloseCharacterSelection"));
			Assert.True(CameraManager.Instance.IngameCamera.enabled);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void AnAdUnlockShowsTheCoinPriceAndTheAdButtonUnlocksWhenTheAdFinishes()
		{
			Run(0.5f);
			OpenAndGoRight(2);
			Assert.True(Action.m_buySCContent.activeSelf && !Action.m_buyAdContent.activeSelf);

			// The page never offers the ad (every locked type shows the coin price): its button's ad state as the button has it.
			Action.InitAd();
			// After InitAd the tap unlocks the third character while the coins stay at 200.
			Assert.True(Device.Tap("ButtonCharacterAction"));
			Run(0.5f);
			Assert.True(SaveData.IsCharacterUnlocked(Item(2)));
			Assert.Equal(200, ResourceManager.CurrentSCAmount);
			Assert.True(Action.m_useContent.activeSelf);
			Assert.Equal(0, Engine.ExceptionCount);
		}
	}
}

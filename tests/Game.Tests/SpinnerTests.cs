/*
 * Exercises the spinner page, where a prize ring and a multiplier ring are spun by horizontal
 * swipes. A free spin is gated by a four-hour countdown that survives pauses and restarts, and
 * paid spins go through rewarded ads. Helpers read the slot under the pointer, match button names
 * in the rendered screen, and simulate time away by pausing and then backdating SuspendTimeStamp.
 * Coin checks add to 200, the amount a fresh save starts with in these tests.
 */
using System;
using System.Globalization;
using Host;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

namespace Game.Tests
{
	public class SpinnerTests : GameTest
	{
		static SpinnerPage Page => SpinnerPage.Instance;
		/// <summary>
		/// The button sits on the main menu's MainPage, so the menu scene must be loaded before
		/// this is read.
		/// </summary>
		static SpinnerOpenButton OpenButton => MainMenu.Instance.MainPage.GetComponent<SpinnerOpenButton>();

		/// <summary>The text of the slot a stopped ring shows under the pointer.</summary>
		static string Slot(SpinnerRing ring) => ring.m_slots[ring.GetPrizeIndex() - 1].GetComponent<TextMesh>().text;

		/// <summary>
		/// This is a substring match on the whole screen dump, so a name that is a prefix of
		/// another name also matches.
		/// </summary>
		static bool Shown(string button) => Device.Show().Contains(button);

		/// <summary>Pauses the game as a device does, the suspension lasting the given seconds.</summary>
		static void Suspend(int seconds)
		{
			Device.Pause(true);
			// Written after Pause(true) so it replaces the stored timestamp with one the given
			// seconds earlier; for example, 3600 makes the next resume or launch see an hour away.
			PlayerPrefs.SetString("SuspendTimeStamp", DateTime.UtcNow.AddSeconds(-seconds).ToString());
		}

		[Fact]
		public void SpinsThePrizeThenTheMultiplierAndCollectsTheProduct()
		{
			// A fixed seed makes the ring results the same on every run.
			UnityEngine.Random.InitState(7);
			Run(0.5f);
			OpenButton.OpenSpinnerPage();
			Run(0.5f);
			Assert.True(Device.Tap("ButtonSpin"));
			Device.Execute("swipe 200 0");
			Run(5f);
			// The prize is read from the stopped ring's slot text rather than assumed, so the
			// assertion holds whatever the seed gives.
			int prize = int.Parse(Slot(Page.m_spinner.m_topRing));
			Assert.Contains("text CollectPrize: " + prize + "\n", Device.Show());

			Assert.True(Device.Tap("ButtonBonusSpin"));
			Device.Execute("swipe -200 0");
			Run(5f);
			// Multiplier slots end in X, which is trimmed before parsing. A prize of 50 with 3X
			// would show 150 and save 350 after collecting.
			int multiplier = int.Parse(Slot(Page.m_spinner.m_bottomRing).TrimEnd('X'));
			Assert.Contains("text CollectPrize: " + prize * multiplier + "\n", Device.Show());

			Assert.True(Device.Tap("ButtonCollect"));
			Run(1f);
			Assert.Equal(200 + prize * multiplier, SaveData.GetSCAmount());
			Assert.False(Page.m_content.activeSelf);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void TimerCountsDownAcrossPauseAndRestartAndAtZeroOffersTheFreeSpin()
		{
			Run(0.5f);
			OpenButton.OpenSpinnerPage();
			Run(1f);
			// About 1.5 s after launch, the four-hour countdown shows 3:59:58.
			Assert.Contains("text Hours: 3\ntext Minutes:  59\ntext Seconds:  58\n", Device.Show());
			Assert.False(OpenButton.m_freeSpinNotification.activeSelf);

			// The first resume after install is skipped; later ones take off the suspended seconds.
			Device.Pause(true);
			Device.Pause(false);
			// The first resume after install is ignored and this second one subtracts the hour.
			// 14400 - 3600 - the seconds already run lands in 10795 to 10799.
			Suspend(3600);
			Device.Pause(false);
			Run(0.5f);
			Assert.InRange(SpinnerTimer.TimeLeftForSpinInSeconds, 10795f, 10799f);
			Assert.Contains("text Hours: 2\ntext Minutes:  59\n", Device.Show());

			// Two more hours away across a restart leave about 3600 s, which is still short of the
			// free spin.
			Suspend(7200);
			Restart();
			Run(0.5f);
			Assert.InRange(SpinnerTimer.TimeLeftForSpinInSeconds, 3594f, 3599f);
			Assert.False(OpenButton.m_freeSpinNotification.activeSelf);

			// A last hour brings the timer to zero, so the launch marks the free spin active and
			// shows the notification.
			Suspend(3600);
			Restart();
			Run(0.5f);
			Assert.True(SpinnerTimer.FreeSpinActive);
			Assert.True(OpenButton.m_freeSpinNotification.activeSelf);
			OpenButton.OpenSpinnerPage();
			Run(1.1f);
			// The free spin needs no ad: the spinner waits for the swipe, with the tutorial shown
			// and the spin button hidden.
			Assert.Equal(Spinner.State.WaitingForPrizeSpin, Page.m_spinner._State);
			Assert.True(Page.m_swipeTutorial.activeSelf);
			Assert.False(Page.m_buttonSpin.activeInHierarchy);
			Assert.True(Shown("ButtonCloseSpinner"));
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void TheSuspendTimeReadsTheSameAfterTheDevicesRegionChanges()
		{
			CultureInfo culture = CultureInfo.CurrentCulture;
			try
			{
				Run(0.5f);
				// The pause stores its timestamp under the Thai culture, whose calendar differs,
				// and the launch reads it under en-US. The measured absence must still be 0 to 5
				// seconds.
				CultureInfo.CurrentCulture = new CultureInfo("th-TH");
				Device.Pause(true);
				CultureInfo.CurrentCulture = new CultureInfo("en-US");
				Restart();
				Run(0.5f);
				Assert.InRange(TimeManager.Instance.SecondsSinceSuspend, 0, 5);
				// Nearly the full 14400 s remain, so the culture change was not read as a long
				// suspension.
				Assert.InRange(SpinnerTimer.TimeLeftForSpinInSeconds, 14390f, 14400f);
			}
			finally
			{
				CultureInfo.CurrentCulture = culture;
			}
		}

		[Fact]
		public void FreeSpinStatesShowTheirButtonsAndAPrizeAloneIsPaidOnce()
		{
			Run(0.5f);
			// Four hours away drain the fresh 14400 s timer to zero before the launch.
			Suspend(4 * 3600);
			Restart();
			Run(0.5f);
			OpenButton.OpenSpinnerPage();
			Run(0.5f);
			// A left swipe while waiting for the prize spin leaves the state as it was; only the
			// right swipe that follows starts the spin.
			Device.Execute("swipe -200 0");
			Run(0.1f);
			Assert.Equal(Spinner.State.WaitingForPrizeSpin, Page.m_spinner._State);

			Device.Execute("swipe 200 0");
			Assert.Equal(Spinner.State.Spinning, Page.m_spinner._State);
			Assert.False(Shown("ButtonCloseSpinner") || Shown("ButtonCollect") || Shown("ButtonBonusSpin"));
			Assert.False(OpenButton.m_freeSpinNotification.activeSelf);
			// Starting the free spin sets the saved timer back to the full 14400 at once, and all
			// leave and collect buttons are hidden while spinning.
			Assert.Equal(14400f, PlayerPrefs.GetFloat("SpinnerTimeLeft"));
			Run(5f);
			Assert.Equal(Spinner.State.AfterSpin, Page.m_spinner._State);
			// Both names are matched as one comma-joined string, the form in which the screen dump
			// lists these buttons.
			Assert.True(Shown("ButtonBonusSpin, ButtonCollect"));
			Assert.False(Shown("ButtonCloseSpinner"));

			int prize = int.Parse(Slot(Page.m_spinner.m_topRing));
			Assert.True(Device.Tap("ButtonCollect"));
			// Collecting without the bonus spin pays the prize once, on top of the starting 200.
			Assert.Equal(200 + prize, SaveData.GetSCAmount());
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void SpinsWithoutTheFreeOneGoThroughARewardedAdAndAFailedAdOpensThePopup()
		{
			Run(0.5f);
			OpenButton.OpenSpinnerPage();
			Run(0.5f);
			// A failed ad opens the popup and keeps the spinner in Initial. A skipped ad gives no
			// spin either, and the third tap with the default result starts it.
			Advertisement.NextResult = ShowResult.Failed;
			Assert.True(Device.Tap("ButtonSpin"));
			Assert.True(Page.m_adFailedPopup.activeSelf);
			Assert.True(Device.Tap("ButtonCloseAdFailed"));
			Assert.False(Page.m_adFailedPopup.activeSelf);
			Assert.Equal(Spinner.State.Initial, Page.m_spinner._State);

			Advertisement.NextResult = ShowResult.Skipped;
			Assert.True(Device.Tap("ButtonSpin"));
			Assert.Equal(Spinner.State.Initial, Page.m_spinner._State);

			Assert.True(Device.Tap("ButtonSpin"));
			Assert.Equal(Spinner.State.WaitingForPrizeSpin, Page.m_spinner._State);
			Device.Execute("swipe 200 0");
			Run(5f);
			// A failed bonus ad returns to AfterSpin with both buttons shown again, so the prize
			// already won is not lost.
			Advertisement.NextResult = ShowResult.Failed;
			Assert.True(Device.Tap("ButtonBonusSpin"));
			Assert.True(Device.Tap("ButtonCloseAdFailed"));
			Assert.Equal(Spinner.State.AfterSpin, Page.m_spinner._State);
			Assert.True(Shown("ButtonBonusSpin, ButtonCollect"));

			Assert.True(Device.Tap("ButtonBonusSpin"));
			Assert.Equal(Spinner.State.WaitingForMultiplierSpin, Page.m_spinner._State);
			// The last two ads shown are the spin placement and then the bonus-spin placement.
			Assert.Equal(new[] { "rewardedSpin", "rewardedBonusSpin" }, Advertisement.Shown.GetRange(Advertisement.Shown.Count - 2, 2));
			Assert.False(Shown("ButtonCloseSpinner"));
			Assert.Equal(0, Engine.ExceptionCount);
		}
	}
}

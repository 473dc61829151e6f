using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SpinnerTests : GameTest
	{
		static SpinnerOpenButton OpenButton => MainMenu.Instance.MainPage.GetComponent<SpinnerOpenButton>();

		[Fact]
		public void Explore()
		{
			Random.InitState(1);
			Run(0.5f);
			OpenButton.OpenSpinnerPage();
			Run(1f);
			System.Console.WriteLine(Device.Show());
			Assert.True(Device.Tap("ButtonSpin"));
			Run(1.2f);
			System.Console.WriteLine(Device.Show());
			Device.Execute("swipe 200 0");
			Run(6f);
			System.Console.WriteLine(Device.Show());
			Assert.Equal(0, Engine.ExceptionCount);
		}
	}
}

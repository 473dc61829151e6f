// The start: does the host's part of Unity and no more. Composes the scenes the scripts ask for,
// loads "Init", runs frames at 60 per second of game time and plays the device from standard
// input, one command a line (see Device). At the end of input it runs 2 more seconds, saves
// PlayerPrefs and exits.
using System;
using UnityEngine;

namespace Host
{
	public static class Program
	{
		public static int Main()
		{
			Device.RealTime = true;
			Scenes.Register();
			Engine.LoadNow("Init");
			string line;
			while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
			{
				if (line.Trim().Length == 0) continue;
				Device.Execute(line);
				Engine.Step(Device.Frame);
			}
			if (!Engine.QuitRequested) Device.Run(2f);
			PlayerPrefs.Save();
			return 0;
		}
	}
}

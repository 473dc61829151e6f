// The device as the host plays it: taps, touches, swipes, keys, pause and resume, waiting and
// showing the screen. The start reads these commands from standard input; tests call them too.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static class Device
	{
		public const float Frame = 1f / 60f;
		static readonly Vector2 s_center = new Vector2(Screen.width / 2f, Screen.height / 2f);

		/// <summary>The start sets it: waiting then takes real time too, as on the device (downloads finish meanwhile).</summary>
		public static bool RealTime;

		/// <summary>Runs frames for the given seconds of game time, stopping early on quit.</summary>
		public static void Run(float seconds)
		{
			var clock = System.Diagnostics.Stopwatch.StartNew();
			for (float t = 0; t < seconds - 1e-4f && !Engine.QuitRequested; t += Frame)
			{
				Engine.Step(Frame);
				if (RealTime && clock.Elapsed.TotalSeconds < t) System.Threading.Thread.Sleep(TimeSpan.FromSeconds(t - clock.Elapsed.TotalSeconds));
			}
		}

		/// <summary>Carries out one command line; returns false (and says why) when it can't.</summary>
		public static bool Execute(string line)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, 2);
			string arg = words.Length > 1 ? words[1].Trim() : "";
			switch (words[0])
			{
				case "tap": return Tap(arg);
				case "press": return Pointer(arg, "OnPointerDown");
				case "release": return Pointer(arg, "OnPointerUp");
				case "touch": Input.Press(s_center); Engine.Step(Frame); Input.Release(); return true;
				case "hold": Input.Press(s_center); Run(Number(arg)); Input.Release(); return true;
				case "swipe":
					string[] d = arg.Split(' ');
					Input.Press(s_center);
					Engine.Step(Frame);
					Input.MoveTo(s_center + new Vector2(Number(d[0]), Number(d[1])));
					Engine.Step(Frame);
					Input.Release();
					return true;
				case "key":
					if (!Enum.TryParse(arg, out KeyCode key)) return Say("No key " + arg);
					Input.PressKey(key);
					Engine.Step(Frame);
					Input.ReleaseKey(key);
					return true;
				case "pause": Pause(true); return true;
				case "resume": Pause(false); return true;
				case "wait": Run(Number(arg)); return true;
				case "show": Console.Out.Write(Show()); return true;
				default: return Say("Unknown command: " + line);
			}
		}

		static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);
		static bool Say(string text) { Console.Out.WriteLine(text); return false; }

		/// <summary>Clicks the active, interactable Button on the GameObject named name (its handlers' exceptions are logged, as in Unity).</summary>
		public static bool Tap(string name)
		{
			Button button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name && b.interactable);
			if (button == null) return Say("No active, interactable button " + name);
			Engine.Send(button, "OnPointerClick", new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current));
			return true;
		}

		/// <summary>Presses or releases the active pointer handlers on the GameObject named name (a UI area held down, such as a steering half).</summary>
		public static bool Pointer(string name, string message)
		{
			var handlers = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().Where(h => h.name == name && (h is UnityEngine.EventSystems.IPointerDownHandler || h is UnityEngine.EventSystems.IPointerUpHandler)).ToArray();
			if (handlers.Length == 0) return Say("No active pointer area " + name);
			foreach (MonoBehaviour h in handlers) Engine.Send(h, message, new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current));
			return true;
		}

		/// <summary>Sends OnApplicationPause to every script, as the device does when the app is left or resumed.</summary>
		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour mb in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
				Engine.Send(mb, "OnApplicationPause", paused);
		}

		/// <summary>The active scene's name, the text of every active Text and the names of the active, interactable buttons.</summary>
		public static string Show()
		{
			var texts = UnityEngine.Object.FindObjectsOfType<Text>().Where(t => !string.IsNullOrEmpty(t.text)).Select(t => t.name + ": " + t.text);
			var buttons = UnityEngine.Object.FindObjectsOfType<Button>().Where(b => b.interactable).Select(b => b.name);
			return "scene: " + Engine.ActiveScene + "\n" + string.Concat(texts.Select(t => "text " + t + "\n"))
				+ "buttons: " + string.Join(", ", buttons) + "\n";
		}
	}
}

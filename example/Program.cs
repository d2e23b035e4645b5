using System;
using System.Globalization;
using UnityEngine;

namespace Example
{
	// The host's part of the player: registers the scenes, loads the first one and runs the frames, fed by
	// commands read from standard input, one a line.
	public static class Program
	{
		public static void Main()
		{
			Scenes.RegisterAll();
			Host.LoadFirstScene();
			Host.Run(8f);

			string line;
			while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
			{
				var a = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				if (a.Length == 0)
					continue;
				try
				{
					if (!Execute(a))
						Console.WriteLine("? commands: wait S | touch X Y S | drag X1 Y1 X2 Y2 S | tap X Y | click NAME | key Escape | pause | resume | online yes|no | quit");
				}
				catch (Exception e) when (e is FormatException || e is ArgumentException)
				{
					Console.WriteLine("? bad argument in: " + line);
				}
			}
			if (!Host.QuitRequested)
				Host.Quit();
		}

		static bool Execute(string[] a)
		{
			switch (a[0])
			{
				case "wait" when a.Length == 2:
					Host.Run(F(a[1]));
					return true;
				case "touch" when a.Length == 4:
					Host.TouchDown(new Vector2(F(a[1]), F(a[2])));
					Host.Run(F(a[3]));
					Host.TouchUp();
					Host.Step(2);
					return true;
				case "drag" when a.Length == 6:
					var from = new Vector2(F(a[1]), F(a[2]));
					var to = new Vector2(F(a[3]), F(a[4]));
					int frames = Math.Max(1, (int)Math.Round(F(a[5]) * 30f));
					Host.TouchDown(from);
					Host.Step();
					for (int i = 1; i <= frames; i++)
					{
						Host.TouchMove(Vector2.Lerp(from, to, i / (float)frames));
						Host.Step();
					}
					Host.TouchUp();
					Host.Step(2);
					return true;
				case "tap" when a.Length == 3:
					Host.TouchDown(new Vector2(F(a[1]), F(a[2])));
					Host.Step();
					Host.TouchUp();
					Host.Step(2);
					return true;
				case "click" when a.Length == 2:
					if (!Host.Click(a[1]))
						Console.WriteLine("? no active object named " + a[1]);
					Host.Step();
					return true;
				case "key" when a.Length == 2:
					Host.KeyDown((KeyCode)Enum.Parse(typeof(KeyCode), a[1]));
					Host.Step();
					return true;
				case "pause":
					Host.Pause();
					return true;
				case "resume":
					Host.Resume();
					Host.Step();
					return true;
				case "online" when a.Length == 2 && (a[1] == "yes" || a[1] == "no"):
					Host.SetReachability(a[1] == "yes" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable);
					return true;
				case "quit":
					Host.Quit();
					return true;
			}
			return false;
		}

		static float F(string s)
		{
			return float.Parse(s, CultureInfo.InvariantCulture);
		}
	}
}

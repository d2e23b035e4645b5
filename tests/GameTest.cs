using System;
using System.IO;
using System.Linq;
using System.Reflection;
using DarkTonic.MasterAudio;
using DRARITEC.Bears;
using DRARITEC.IAP;
using DRARITEC.UI;
using Example;
using JavaStandIns;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>
	/// Each test is a fresh launch of the game: a clean engine, its own saved-data folder and the example's
	/// scenes. Process-wide state that a real launch would not carry over (the IAP manager singleton, the
	/// stand-ins' records) is cleared too.
	/// </summary>
	public abstract class GameTest : IDisposable
	{
		protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

		protected GameTest()
		{
			Directory.CreateDirectory(DataPath);
			NewProcess();
			Host.SetPersistentDataPath(DataPath);
			Scenes.RegisterAll();
		}

		/// <summary>
		/// What ends with the process: engine state, static singletons and the stand-ins' records. Saved data
		/// (PlayerPrefs file, event files) stays in DataPath.
		/// </summary>
		protected static void NewProcess()
		{
			Host.Reset();
			typeof(IAPManager).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
			HMSPayActivity.AnswerPaid = false;
			NotificationPlugin.Scheduled.Clear();
			MasterAudio.Playing.Clear();
			MasterAudio.MutedBuses.Clear();
		}

		/// <summary>
		/// Launches from scene 0 and runs until the start sequence has shown the map GUI.
		/// </summary>
		protected static UIController Launch()
		{
			Host.LoadFirstScene();
			RunUntil(() => UnityEngine.Object.FindObjectOfType<UIController>() is UIController c && c.GameIsLoaded, 15f);
			return UnityEngine.Object.FindObjectOfType<UIController>();
		}

		/// <summary>
		/// Launches and taps Kesha out of her home; she is the controlled hero then.
		/// </summary>
		protected static UIController LeaveHome()
		{
			var ui = Launch();
			Host.TouchDown(new Vector2(640, 360));
			Host.Step();
			Host.TouchUp();
			Assert.True(RunUntil(() => EndlessLandscape.Instance.ActiveHero != null && EndlessLandscape.Instance.ActiveHero.IsControlled, 3f), "Kesha did not come out");
			return ui;
		}

		/// <summary>
		/// Quits and starts the game again on the same saved data, as a player reopening it.
		/// </summary>
		protected static UIController Relaunch()
		{
			Host.Quit();
			NewProcess();
			Scenes.RegisterAll();
			return Launch();
		}

		protected static bool RunUntil(Func<bool> condition, float maxSeconds = 10f)
		{
			for (int i = 0; i < maxSeconds * 30; i++)
			{
				if (condition())
					return true;
				Host.Step();
			}
			return condition();
		}

		protected static void Click(string name)
		{
			Assert.True(Host.Click(name), "no active object named " + name);
			Host.Step();
		}

		protected static int Played(Sound sound) => MasterAudio.Playing.Count(p => p.Key == sound.ToString());

		protected static T Find<T>() where T : UnityEngine.Object
		{
			return UnityEngine.Object.FindObjectOfType<T>();
		}

		public void Dispose()
		{
			NewProcess();
			Directory.Delete(DataPath, true);
		}
	}
}

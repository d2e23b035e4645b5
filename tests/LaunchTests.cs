/*
 * Launches the game with console output captured and checks that it reaches the map popup on first
 * run, with version 1.0.0, an InputController and no logged Exception or Error.
 */
using System;
using System.IO;
using DRARITEC.Bears;
using DRARITEC.UI;
using DRARITEC.UserInput;
using Xunit;

namespace Game.Tests
{
	public class LaunchTests : GameTest
	{
		[Fact]
		public void FirstLaunchGoesFromInitToTheMapGuiWithoutErrors()
		{
			var log = new StringWriter();
			var console = Console.Out;
			Console.SetOut(log);
			UIController ui;
			try
			{
				ui = Launch();
			}
			finally
			{
				// Restoring the console in finally keeps output working for later tests even if
				// Launch throws.
				Console.SetOut(console);
			}

			Assert.True(ui.GameIsLoaded);
			Assert.Equal("Map", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			Assert.IsType<MapPopup>(ui.CurrentPopup);
			Assert.True(GameMain.FirstRun);
			Assert.Equal("1.0.0", GameMain.Version);
			Assert.NotNull(ui.InputController as InputController);
			Assert.DoesNotContain("Exception", log.ToString());
			Assert.DoesNotContain("Error", log.ToString());
		}
	}
}

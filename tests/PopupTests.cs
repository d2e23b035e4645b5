/*
 * Checks the popup stack and message popups. Back sends Escape and runs a second; each press
 * closes only the top popup, and on the bare map it asks the host to quit. A message shows its
 * title and text with only the one button it was given; the ok and close variants dismiss back to
 * the map through that button.
 */
using DRARITEC.UI;
using Example;
using UnityEngine;
using Xunit;
using Button = DRARITEC.UI.MessagePopup.MessagePopupButtonEnum;

namespace Game.Tests
{
	public class PopupTests : ShopTest
	{
		static void Back()
		{
			Host.KeyDown(KeyCode.Escape);
			Host.Run(1f);
		}

		[Fact]
		public void BackClosesTheTopWindowAndOnTheMapQuits()
		{
			var ui = Launch();
			Click(Scenes.Names.SettingsButton);
			Await<SettingsPanelPopup>(ui);
			ui.ShowMessage("T", "M");
			Await<MessagePopup>(ui);

			Back();
			Assert.IsType<SettingsPanelPopup>(ui.CurrentPopup);
			Back();
			Assert.IsType<MapPopup>(ui.CurrentPopup);
			// Quit is requested only once Back reaches the map with nothing above it.
			Assert.False(Host.QuitRequested);
			Back();
			Assert.True(Host.QuitRequested);
		}

		[Theory]
		[InlineData(Button.OkButton, "MessageOkButton")]
		[InlineData(Button.CloseButton, "MessageCloseButton")]
		[InlineData(Button.RotateButton, "RotationIcon")]
		public void AMessageShowsItsTextAndOneButtonAndOnlyARotatingOneStays(Button button, string shown)
		{
			var ui = Launch();
			ui.ShowMessage("Title", "Text", button);
			Await<MessagePopup>(ui);
			Assert.Equal("Title", Text(Scenes.Names.MessageTitle));
			Assert.Equal("Text", Text(Scenes.Names.MessageText));
			// Exactly one of the three candidate objects may exist, the one matching the requested
			// button.
			foreach (var name in new[] { "MessageOkButton", "MessageCloseButton", "RotationIcon" })
				Assert.Equal(name == shown, GameObject.Find(name) != null);

			if (button == Button.RotateButton)
			{
				ui.CurrentPopup.Close();
				Back();
				Assert.IsType<MessagePopup>(ui.CurrentPopup);
			}
			else
			{
				Click(shown);
				Await<MapPopup>(ui);
				Assert.Null(Find<MessagePopup>());
			}
		}
	}
}

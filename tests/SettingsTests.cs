/*
 * Checks the settings panel. Music and sound toggles persist across relaunches, and the sound
 * toggle gates popup sounds. The info tab opens the manual and privacy pages in a web view and
 * returns to the same panel. Restoring purchases reports no internet, then a store that cannot
 * restore, then a rotating progress message that Back does not close.
 */
using DRARITEC.UI;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SettingsTests : ShopTest
	{
		static SettingsPanelPopup OpenSettings(UIController ui)
		{
			Click(Scenes.Names.SettingsButton);
			return Await<SettingsPanelPopup>(ui);
		}

		/// <summary>
		/// Reads the current value of the toggle found by object name.
		/// </summary>
		static bool On(string toggle) => GameObject.Find(toggle).GetComponent<UIToggle>().value;

		[Fact]
		public void MusicAndSoundTogglesAreSaved()
		{
			var ui = Launch();
			OpenSettings(ui);
			Assert.True(On(Scenes.Names.MusicToggle));
			Assert.True(On(Scenes.Names.SoundToggle));
			Click(Scenes.Names.MusicToggle);
			Click(Scenes.Names.SettingsCloseButton);
			Await<MapPopup>(ui);

			ui = Relaunch();
			OpenSettings(ui);
			Assert.False(On(Scenes.Names.MusicToggle));
			Assert.True(On(Scenes.Names.SoundToggle));
			// Both toggles are flipped without closing the panel, so the next launch shows each
			// state was saved on the click itself.
			Click(Scenes.Names.SoundToggle);
			Click(Scenes.Names.MusicToggle);

			ui = Relaunch();
			OpenSettings(ui);
			Assert.True(On(Scenes.Names.MusicToggle));
			Assert.False(On(Scenes.Names.SoundToggle));
			// With sound off, opening the panel played no PopupShow; turning sound on before
			// closing makes the close play PopupHide once.
			Assert.Equal(0, Played(Sound.PopupShow));
			Click(Scenes.Names.SoundToggle);
			Click(Scenes.Names.SettingsCloseButton);
			Assert.Equal(1, Played(Sound.PopupHide));
		}

		[Fact]
		public void TabsSwitchAndTheManualAndPrivacyPagesLoadInTheWebView()
		{
			var ui = Launch();
			var settings = OpenSettings(ui);
			Click(Scenes.Names.InfoTab);
			Assert.Null(GameObject.Find("ContainerSettings"));
			// TrimEnd drops any trailing whitespace on the label.
			Assert.Equal("Version 1.0.0", Text(Scenes.Names.VersionLabel).TrimEnd());
			foreach (var button in new[] { Scenes.Names.ManualButton, Scenes.Names.PrivacyButton })
			{
				Click(button);
				var manual = Await<ManualPanelPopup>(ui);
				var view = manual.GetComponentInChildren<UniWebView>();
				Assert.True(view.Shown);
				Assert.EndsWith(button == Scenes.Names.ManualButton ? "/StreamingAssets/Bears-1.html" : "/StreamingAssets/Privacy.html", view.url);
				// The manual closes by its button and the privacy page through the web view's back
				// handler; both must return to the same settings instance.
				if (button == Scenes.Names.ManualButton)
					Click(Scenes.Names.ManualCloseButton);
				else
					view.BackButtonPressed();
				Assert.Same(settings, Await<SettingsPanelPopup>(ui));
			}
			Click(Scenes.Names.SettingsTab);
			Assert.Null(GameObject.Find("ContainerInfo"));
			Assert.NotNull(GameObject.Find(Scenes.Names.MusicToggle));
		}

		[Fact]
		public void RestoreSaysNoInternetThenNotReadyThenRestoring()
		{
			var ui = Launch();
			var settings = OpenSettings(ui);
			Assert.Null(GameObject.Find(Scenes.Names.RestoreButton));
			// The button starts hidden (SettingsPanelPopup.Start): its handler is called as the button would.
			Host.SetReachability(NetworkReachability.NotReachable);
			settings.RestoreInApp();
			Await<MessagePopup>(ui);
			Assert.Equal("No internet", Text(Scenes.Names.MessageTitle));
			Click(Scenes.Names.MessageCloseButton);
			Await<SettingsPanelPopup>(ui);

			Host.SetReachability(NetworkReachability.ReachableViaLocalAreaNetwork);
			// The inited manager is kept so it can be put back after the not-inited case.
			var inited = Store;
			Store = new DRARITEC.IAP.HuaweiIAPManager();
			settings.RestoreInApp();
			Await<MessagePopup>(ui);
			Assert.Equal("Purchases could not be restored.", Text(Scenes.Names.MessageText));
			Click(Scenes.Names.MessageCloseButton);
			Await<SettingsPanelPopup>(ui);

			Store = inited;
			settings.RestoreInApp();
			Await<MessagePopup>(ui);
			Assert.Equal("Restoring purchases...", Text(Scenes.Names.MessageText));
			Assert.NotNull(GameObject.Find("RotationIcon"));
			// Escape must leave the restoring message on top.
			Host.KeyDown(KeyCode.Escape);
			Host.Run(1f);
			Assert.IsType<MessagePopup>(ui.CurrentPopup);
		}
	}
}

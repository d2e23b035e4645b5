/*
 * Checks that popups play their show and hide sounds once each and mute the "Map" bus while they
 * are open. It also checks that sound components on a game object start, follow and stop with that
 * object's lifetime. Each test moves the host clock forward and then reads MasterAudio's Playing
 * and MutedBuses collections.
 */
using System.Linq;
using DarkTonic.MasterAudio;
using DRARITEC.Audio;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SoundTests : MinigameTest
	{
		/// <summary>
		/// Finds a playing entry by the sound's enum name; a null at requires the entry to have no
		/// object, otherwise the object must have that name.
		/// </summary>
		static bool PlaysAt(Sound sound, string at) => MasterAudio.Playing.Any(p => p.Key == sound.ToString() && (p.Value == null ? at == null : p.Value.name == at));

		[Fact]
		public void WindowsSoundOnceAsTheyOpenAndCloseAndMuteTheMapMeanwhile()
		{
			Launch();
			Assert.Empty(MasterAudio.MutedBuses);
			// The counts are taken after launch, so startup sounds are excluded and the assertions
			// compare only the change.
			int shown = Played(Sound.PopupShow), hidden = Played(Sound.PopupHide);
			Click(Scenes.Names.SettingsButton);
			Host.Run(0.5f);
			Assert.Equal((shown + 1, hidden), (Played(Sound.PopupShow), Played(Sound.PopupHide)));
			Assert.Equal(new[] { "Map" }, MasterAudio.MutedBuses);
			Click(Scenes.Names.SettingsCloseButton);
			Host.Run(0.5f);
			Assert.Equal((shown + 1, hidden + 1), (Played(Sound.PopupShow), Played(Sound.PopupHide)));
			// The hide sound is not tied to an object, so it keeps playing after the window has
			// gone.
			Assert.True(PlaysAt(Sound.PopupHide, null));
			Assert.Empty(MasterAudio.MutedBuses);
		}

		[Fact]
		public void SoundComponentsPlayAtTheirObjectWhileItLives()
		{
			Launch();
			var go = Scenes.Go("Speaker");
			// The object stays inactive while components are added, so activating it enables them
			// all at once.
			go.SetActive(false);
			Scenes.Add<SoundOnStart>(go, "_sound", Sound.PetAppear);
			// This one keeps its default sound, yet after the first frame the Playing count rises
			// by only two.
			Scenes.Add<SoundOnStart>(go);
			Scenes.Add<SoundBetweenEnableAndDisable>(go, "_sound", Sound.LeafShak);
			Scenes.Add<TapSound>(go, "_sound", Sound.MarkerTap);
			Scenes.Add<SoundController>(go, "_soundControllerPrefab", Scenes.Template(Scenes.Go("Music")));
			// A start delay of 0.5 s: WinBang is absent at 0.4 s and present by 0.6 s.
			Scenes.Add<ParticleSystem>(go, "m_StartDelay", 0.5f);
			Scenes.Add<ParticleEffectSound>(go);
			int before = MasterAudio.Playing.Count;
			go.SetActive(true);
			// The enable-bound sound starts on activation itself, while SoundOnStart waits for the
			// first step.
			Assert.True(PlaysAt(Sound.LeafShak, "Speaker"));
			Assert.NotNull(GameObject.Find("Music(Clone)"));
			Host.Step();
			Assert.True(PlaysAt(Sound.PetAppear, "Speaker"));
			Assert.Equal(before + 2, MasterAudio.Playing.Count);
			Host.Run(0.4f);
			Assert.Equal(0, Played(Sound.WinBang));
			Host.Run(0.2f);
			Assert.True(PlaysAt(Sound.WinBang, null));
			Click("Speaker");
			Assert.True(PlaysAt(Sound.MarkerTap, null));

			// Disabling stops only the enable-bound sound; the start sound keeps playing until the
			// destroy takes effect after a step.
			go.SetActive(false);
			Assert.False(PlaysAt(Sound.LeafShak, "Speaker"));
			Assert.True(PlaysAt(Sound.PetAppear, "Speaker"));
			Object.Destroy(go);
			Host.Step();
			Assert.False(PlaysAt(Sound.PetAppear, "Speaker"));
		}
	}
}

/*
 * Drives the game through Host (touches, frame steps and timed runs) and checks three animation
 * features. The first is sounds in MasterAudio.Playing that follow the hero's animator states. The
 * second is an effect event read back from saved XML settings: it takes a pooled PrefabFX,
 * stretches it between two mount points during its time window and returns it to PoolHeap. The
 * third is the timed handlers of AnimatorState. Flame, Dragon and Breathe build the effect
 * template, the creature and its trigger for the effect test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using DarkTonic.MasterAudio;
using DRARITEC.Animation;
using DRARITEC.Unity;
using DRARITEC.Unity.AnimationUtils;
using UnityEngine;
using Xunit;
using static Example.Scenes;

namespace Game.Tests
{
	public class AnimationFxTests : GameTest
	{
		/// <summary>
		/// True only when the sound is in MasterAudio.Playing paired with exactly this transform,
		/// so the same sound playing on another object does not count.
		/// </summary>
		static bool Plays(string sound, Transform at) => MasterAudio.Playing.Contains(new KeyValuePair<string, Transform>(sound, at));

		[Fact]
		public void HeroSoundsFollowItsAnimatorStates()
		{
			Launch();
			var mesh = GameObject.Find("KeshaMesh").transform;
			Host.Run(0.5f);
			// Half a second after launch the home sound is playing on the KeshaMesh transform.
			Assert.True(Plays("KeshaHome", mesh));

			// A tap: touch down, one frame, touch up; then 1.5 s for what the tap sets off to play
			// out.
			Host.TouchDown(new Vector2(640, 360));
			Host.Step();
			Host.TouchUp();
			Host.Run(1.5f);
			// Nor on the copies the other tiles hid, whose home loop came round while she went out.
			Assert.DoesNotContain(MasterAudio.Playing, p => p.Key == "KeshaHome");

			// This touch is held for a full second before TouchUp, and the run sound is checked
			// while it is still held; one second after release it must have stopped on the mesh.
			Host.TouchDown(new Vector2(900, 360));
			Host.Run(1f);
			Assert.True(Plays("KeshaRun", mesh));
			Host.TouchUp();
			Host.Run(1f);
			Assert.False(Plays("KeshaRun", mesh));
		}

		/// <summary>
		/// One effect event: while the Breath state plays, the Flame entry starts at 0.2 and stops
		/// at 0.6, mounted on the Mouth and Tail children in that order.
		/// </summary>
		const string FxSettings = "<CharacterAnimationControllerXmlProxy><CompositeFXEvents>" +
			"<CompositeFXProxy AnimationName=\"Breath\" EntryName=\"Flame\" TimeToPlay=\"0.2\" TimeToStop=\"0.6\">" +
			"<MountPoints><string>Mouth</string><string>Tail</string></MountPoints></CompositeFXProxy></CompositeFXEvents></CharacterAnimationControllerXmlProxy>";

		/// <summary>
		/// The effect template: a particle system, a StretchFX whose PointEnd is local (1,0,0), and
		/// the PrefabFX the container hands out; the test checks that local zero lands on the first
		/// mount point and local (1,0,0) on the second.
		/// </summary>
		static PrefabFX Flame()
		{
			var go = Template(Go("Flame"));
			Add<ParticleSystem>(go);
			Add<StretchFX>(go, "PointEnd", Vector3.right);
			return Add<PrefabFX>(go);
		}

		/// <summary>A creature whose "Breath" state plays the flame from its mouth to its tail, as its saved settings say.</summary>
		static BaseAnimationController Dragon(string name, PrefabFX flame, float x, string settings = FxSettings)
		{
			// The settings text is registered as an asset under a path ending in the creature's
			// name, so Dragon and Other each have their own.
			Host.RegisterAsset("SavedSettings/CharControllers/" + name, new TextAsset(Encoding.UTF8.GetBytes(settings)));
			var go = Go(name, null, x);
			// Child names match the mount points named in the settings.
			Go("Mouth", go.transform, 0, 1);
			Go("Tail", go.transform, 0, 3);
			// Idle goes to Breath only on the Breathe trigger; Breath goes back to Idle with no
			// condition.
			Add<Animator>(go).runtimeAnimatorController = new AnimatorController().AddState("Idle", 1f, true).AddState("Breath")
				.AddTransition("Idle", "Breath", "Breathe").AddTransition("Breath", "Idle");
			// The container maps the entry name Flame, which the settings use, to the given
			// template; creatures built with the same template get the same pooled instance, as
			// the last steps of the effect test show.
			Add<FXContainer>(go, "_containerEntries", new[] { new FXContainerEntry { EntryName = "Flame", PrefabFX = flame } });
			return Add<BaseAnimationController>(go);
		}

		/// <summary>
		/// Fires the trigger and then runs the game for the given seconds, so the times in the
		/// asserts count from the trigger.
		/// </summary>
		static void Breathe(Component dragon, float seconds)
		{
			dragon.GetComponent<Animator>().SetTrigger("Breathe");
			Host.Run(seconds);
		}

		static void AssertNear(Vector3 expected, Vector3 actual) => Assert.InRange((expected - actual).magnitude, 0f, 1e-3f);

		[Fact]
		public void RestoredFxEventPlaysPooledEffectOnItsMountPointsBetweenItsTimes()
		{
			// Settings saved as the editor saves them name the container on the dragon itself.
			var saved = Dragon("Dragon", Flame(), 0);
			// The proxy built from the first dragon is written to DataPath/Dragon.xml; that dragon
			// is destroyed and a fresh one is built from the file's text and a new template.
			AnimationXMLSerializer.SaveFile(DataPath, "Dragon", new CharacterAnimationControllerXmlProxy("Dragon", saved));
			UnityEngine.Object.DestroyImmediate(saved.gameObject);
			var flame = Flame();
			var dragon = Dragon("Dragon", flame, 0, File.ReadAllText(DataPath + "/Dragon.xml"));
			var mouth = dragon.transform.Find("Mouth");
			var tail = dragon.transform.Find("Tail");
			Host.Run(0.5f);
			// 0.1 s after the trigger is before TimeToPlay (0.2), so no effect is mounted yet.
			Breathe(dragon, 0.1f);
			Assert.Null(mouth.GetComponentInChildren<PrefabFX>());

			// Now 0.3 s in, inside the 0.2 to 0.6 window: the effect plays with its origin on
			// Mouth and its PointEnd stretched onto Tail.
			Host.Run(0.2f);
			var fx = mouth.GetComponentInChildren<PrefabFX>();
			Assert.True(fx.GetComponent<ParticleSystem>().isPlaying);
			AssertNear(mouth.position, fx.transform.TransformPoint(Vector3.zero));
			AssertNear(tail.position, fx.transform.TransformPoint(Vector3.right));

			// At 0.7 s, past TimeToStop (0.6), the instance is deactivated, its particles are
			// stopped and it is moved under PoolHeap.
			Host.Run(0.4f);
			Assert.False(fx.gameObject.activeInHierarchy);
			Assert.False(fx.GetComponent<ParticleSystem>().isPlaying);
			Assert.Equal("PoolHeap", fx.transform.parent.name);

			Host.Run(0.5f);
			// A second breath, again 0.4 s in, gets the very same instance back from the pool;
			// disabling the dragon while it plays hides it, and it is still hidden a second later.
			Breathe(dragon, 0.4f);
			Assert.Same(fx, mouth.GetComponentInChildren<PrefabFX>());
			dragon.Disable();
			Assert.False(fx.gameObject.activeInHierarchy);
			Host.Run(1f);
			Assert.False(fx.gameObject.activeInHierarchy);

			// Another creature breathing the same flame gets the pooled one, on its own mouth and tail.
			var other = Dragon("Other", flame, 5);
			Host.Run(0.5f);
			Breathe(other, 0.4f);
			Assert.Same(fx, other.transform.Find("Mouth").GetComponentInChildren<PrefabFX>());
			// Other was built with x = 5 instead of 0, so matching both of its points shows the
			// reused instance was placed and stretched anew.
			AssertNear(other.transform.Find("Mouth").position, fx.transform.TransformPoint(Vector3.zero));
			AssertNear(other.transform.Find("Tail").position, fx.transform.TransformPoint(Vector3.right));
		}

		[Fact]
		public void TimedHandlersFireOncePerPassOverHalfOpenWindowsAcrossLoops()
		{
			// Handler marks repeat every 1.0 of state time here; each update fires the marks in
			// the half-open range from the previous time up to, but not including, the new one.
			var fired = new List<string>();
			var state = new AnimatorState("Walk", null);
			state.AddEnterHandler(() => fired.Add("enter"));
			state.AddHandler(0.1f, () => fired.Add("a"));
			state.AddHandler(0.95f, () => fired.Add("b"));
			state.AddLeaveHandler(() => fired.Add("leave"));
			Action<float, bool> at = (time, loop) =>
			{
				state.AnimatorStateInfo = new AnimatorStateInfo("Walk", time, 1f, loop);
				state.Update();
			};

			state.Enter();
			// Reaching exactly 0.1 does not fire a yet; only enter has fired.
			at(0.1f, false);
			Assert.Equal(new[] { "enter" }, fired);
			at(0.5f, false);
			// From 0.5 to 1.2 the range covers 0.95 (b) and 1.1, the second pass's 0.1 (a).
			at(1.2f, true);
			Assert.Equal(new[] { "enter", "a", "b", "a" }, fired);
			fired.Clear();
			// From 1.2 to 2.97 it covers 1.95 (b), 2.1 (a) and 2.95 (b), each once.
			at(2.97f, true);
			Assert.Equal(new[] { "b", "a", "b" }, fired);
			state.Leave();
			// Leave does not stop later updates: the next update at 0.2 still fires a once.
			at(0.2f, false);
			Assert.Equal(new[] { "b", "a", "b", "leave", "a" }, fired);
		}
	}
}

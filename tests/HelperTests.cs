/*
 * Exercises small engine helpers on their own: faders driven by code or by an animator, polygon
 * triangulation, vector math, material and texture animators, web view inset equality, and timed
 * particle and delay components. Objects are built with GameTest's Go, Add and Template helpers.
 * Time is advanced with Host.Run or Host.Step, so each helper's effect can be checked just before
 * and just after the time it acts.
 */
using System;
using System.Linq;
using DRARITEC.Particles;
using DRARITEC.UI;
using DRARITEC.Unity;
using DRARITEC.Zalravio;
using DRARITEC.Zalravio.ArtTools;
using TM.FX;
using UnityEngine;
using Xunit;
using static Example.Scenes;

namespace Game.Tests
{
	public class HelperTests : GameTest
	{
		/// <summary>The fade clip's animation event at its end, which calls OnFadeComplete on the fader.</summary>
		public class FadeClipEnd : StateMachineBehaviour
		{
			/// <summary>
			/// _sent limits the message to one per visit to the state, and entering the state
			/// clears it.
			/// </summary>
			bool _sent;

			public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) => _sent = false;

			public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
			{
				// normalizedTime reaches 1 once the state has played through, and
				// SendMessageUpwards lets a fader on a parent object receive OnFadeComplete.
				if (!_sent && stateInfo.normalizedTime >= 1f)
				{
					_sent = true;
					animator.SendMessageUpwards("OnFadeComplete");
				}
			}
		}

		/// <summary>
		/// Builds a fader template with the given Id and a Curtain child animator. The animator
		/// goes from Open to Closed when the closed parameter is set, from Closed to Opening when
		/// it is cleared, and back to Closed if it is set again. Closed and Opening each carry a
		/// FadeClipEnd.
		/// </summary>
		static Fader AnimatorFader(int id)
		{
			var go = Template(Go("AnimatorFader"));
			var fader = Add<FaderWithAnimator>(go, "Id", id);
			Add<Animator>(Go("Curtain", go.transform)).runtimeAnimatorController = new AnimatorController().AddState("Open")
				.AddState("Closed", 0.3f, false, ScriptableObject.CreateInstance<FadeClipEnd>())
				.AddState("Opening", 0.3f, false, ScriptableObject.CreateInstance<FadeClipEnd>())
				.AddTransition("Open", "Closed", "closed").AddTransition("Closed", "Opening", "!closed").AddTransition("Opening", "Closed", "closed");
			return fader;
		}

		[Fact]
		public void BothFaderKindsCoverTheScreenWithTheUiOffUntilUncovered()
		{
			var ui = Launch();
			var uiCamera = Find<UICamera>();
			// The animator fader is appended with id 3, so the same loop checks it alongside fader
			// 1.
			ui.FadersPrefabs = ui.FadersPrefabs.Append(AnimatorFader(3)).ToArray();
			foreach (int id in new[] { 1, 3 })
			{
				// The UI camera is off while a fader fades in and while it fades out. It comes
				// back on only once the fader has faded out and been deactivated.
				ui.StartCoroutine(ui.ShowFader(id));
				var fader = UnityEngine.Object.FindObjectsOfType<Fader>().Single(f => f.Id == id);
				Assert.Equal(Fader.FaderStates.FadingIn, fader.CurrentState);
				Assert.False(uiCamera.enabled);
				Assert.True(RunUntil(() => fader.CurrentState == Fader.FaderStates.FadedIn, 1f));

				ui.StartCoroutine(ui.HideFader());
				Assert.False(uiCamera.enabled);
				Assert.True(RunUntil(() => !fader.gameObject.activeInHierarchy, 1f));
				Assert.Equal(Fader.FaderStates.FadedOut, fader.CurrentState);
				Assert.True(uiCamera.enabled);
			}
		}

		[Theory]
		[InlineData(new float[] { 0, 0, 2, 0, 2, 2, 0, 2 }, 4f)]
		[InlineData(new float[] { 0, 0, 0, 2, 2, 2, 2, 0 }, 4f)]
		[InlineData(new float[] { 0, 0, 3, 0, 3, 1, 1, 1, 1, 3, 0, 3 }, 5f)]
		[InlineData(new float[] { 0, 0, 1, 1 }, 0f)]
		public void TriangulationCoversThePolygonWithClockwiseTriangles(float[] xy, float area)
		{
			// Pairs of floats become points. The third case is an L shape of area 3·1 + 1·2 = 5,
			// and the two-point case has no area.
			var p = Enumerable.Range(0, xy.Length / 2).Select(i => new Vector2(xy[2 * i], xy[2 * i + 1])).ToArray();
			var t = new Triangulator(p).Triangulate();

			// n points give n − 2 triangles of three indices each, and none when there are fewer
			// than three points.
			Assert.Equal(Math.Max(0, p.Length - 2) * 3, t.Length);
			float sum = 0;
			for (int i = 0; i < t.Length; i += 3)
			{
				Vector2 a = p[t[i]], b = p[t[i + 1]], c = p[t[i + 2]];
				// A negative cross product of ab and ac means every triangle winds clockwise. The
				// first two cases list the same square in both directions, so this holds whatever
				// the input order.
				Assert.True((b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x) < 0);
				sum += VectorUtils.TriangleArea(a, b, c);
			}
			// The summed triangle areas must equal the polygon's area to three decimals, so the
			// triangles account for the whole shape.
			Assert.Equal(area, sum, 3);
		}

		[Fact]
		public void VectorHelpersInterpolateAndCompareDirections()
		{
			// Linear extrapolates past its range (15 on 0..10 gives x 15), while LinearClamp stops
			// at the ends. MakeByAngle(π/2, 2) points along y with length 2. Equals compares
			// directions only, and a zero vector matches nothing, not even itself.
			Assert.Equal(new Vector3(15, 0, 0), VectorUtils.Linear(15, 0, 10, Vector3.zero, new Vector3(10, 0, 0)));
			Assert.Equal(new Vector3(10, 0, 0), VectorUtils.LinearClamp(15, 0, 10, Vector3.zero, new Vector3(10, 0, 0)));
			Assert.Equal(Vector3.zero, VectorUtils.LinearClamp(-5, 0, 10, Vector3.zero, new Vector3(10, 0, 0)));
			var v = VectorUtils.MakeByAngle(Mathf.PI / 2, 2);
			Assert.Equal(0f, v.x, 4);
			Assert.Equal(2f, v.y, 4);
			Assert.True(VectorUtils.Equals(Vector3.right, new Vector3(5, 0, 0)));
			Assert.False(VectorUtils.Equals(Vector3.right, Vector3.up));
			Assert.False(VectorUtils.Equals(Vector3.zero, Vector3.zero));
		}

		[Fact]
		public void MaterialHelpersChangeOnlyTheirOwnRenderersCopy()
		{
			// All four renderers start with one shared material. The later asserts show that each
			// helper changes only its renderer's copy, while the shared material keeps queue 2000,
			// offset zero and scale one.
			var shared = new Material(Shader.Find("Unlit")) { name = "Sheet" };
			Func<string, GameObject> board = name =>
			{
				var go = Go(name);
				Add<MeshRenderer>(go).sharedMaterial = shared;
				return go;
			};
			var order = board("Order");
			// The Transparent queue of 3000 shifted by -1 gives 2999.
			Add<RenderOrder>(order, "RenderQueue", RenderQueue.Transparent, "IndexShift", -1);
			var detached = board("Detached");
			Add<SharedMaterialDetacher>(detached);
			var scroll = board("Scroll");
			// After one second at 0.3 per second the offset reaches 0.3.
			Add<BaseTextureAnimator>(scroll, "OffsetSpeed", new Vector2(0.3f, 0));
			var sheet = board("Sheet");
			var node = Go("Node");
			// UVAnimation sets the texture scale to a quarter each way and picks the offset from
			// the node's local x.
			Add<UVAnimation>(sheet, "_animatedNode", node.transform);
			Host.Run(1f);

			Assert.Equal(2999, order.GetComponent<Renderer>().sharedMaterial.renderQueue);
			Assert.Equal(0.3f, scroll.GetComponent<Renderer>().sharedMaterial.mainTextureOffset.x, 3);
			var own = detached.GetComponent<Renderer>().sharedMaterial;
			var uv = sheet.GetComponent<Renderer>().sharedMaterial;
			Assert.Equal(new Vector2(0.25f, 0.25f), uv.mainTextureScale);
			Assert.Equal(2000, shared.renderQueue);
			Assert.Equal(Vector2.zero, shared.mainTextureOffset);
			Assert.Equal(Vector2.one, shared.mainTextureScale);

			// Small moves of the node select cells: -0.06 and -0.064 keep (0.5, 0.25), -0.066
			// steps to (0.75, 0.25), and 0.004 returns to zero.
			foreach (var (x, offset) in new[] { (-0.06f, new Vector2(0.5f, 0.25f)), (-0.064f, new Vector2(0.5f, 0.25f)), (-0.066f, new Vector2(0.75f, 0.25f)), (0.004f, Vector2.zero) })
			{
				node.transform.localPosition = new Vector3(x, 0, 0);
				Host.Step();
				Assert.Equal(offset, uv.mainTextureOffset);
			}

			// Destroying the detached object also disposes of its own material copy, so own
			// compares equal to null while the shared material remains.
			UnityEngine.Object.Destroy(detached);
			Host.Step();
			Assert.NotSame(shared, own);
			Assert.True(own == null);
		}

		[Fact]
		public void WebViewInsetsCompareWithNullAndByTheirSides()
		{
			// The insets type overloads == and !=, so a null reference equals null and two insets
			// with the same four sides are equal.
			UniWebViewEdgeInsets none = null;
			Assert.True(none == null);
			Assert.False(none != null);
			Assert.True(new UniWebViewEdgeInsets(5, 5, 5, 5) != null);
			Assert.True(new UniWebViewEdgeInsets(5, 5, 5, 5) == new UniWebViewEdgeInsets(5, 5, 5, 5));
		}

		[Fact]
		public void ParticleAndDelayHelpersActOnTime()
		{
			// Timings: the burst has a 0.5-second delay and a 1-second duration and is removed by
			// about 1.6 seconds. Gone and Hidden act at 1 second, and Smoke is gone by 1.2
			// seconds.
			var burst = Go("Burst");
			Add<ParticleSystem>(burst, "m_StartDelay", 0.5f, "m_Duration", 1f);
			Add<AutoDestroyParticles>(burst);
			var smoke = Go("Smoke");
			var smokeParticles = Add<ParticleSystem>(smoke, "m_MaxParticles", 30);
			Add<SoftHideParticles>(smoke, "_timeLife", 1f, "_hideParticlesPerFrame", 10);
			var gone = Go("Gone");
			Add<DestroyWitDelay>(gone, "_delay", 1f);
			var hidden = Go("Hidden");
			Add<DeactivateWitDelay>(hidden, "_delay", 1f);
			// The sparks sit under a wand placed at x 5, so enabling them at (0, 1, 0) puts them
			// at world (5, 1, 0) and starts them playing.
			var sparks = Add<EnableParticles>(Go("Sparks", Go("Wand", null, 5).transform));
			sparks.EnableAtPosition(new Vector3(0, 1, 0));
			Assert.True(sparks.GetComponent<ParticleSystem>().isPlaying);
			Assert.Equal(new Vector3(5, 1, 0), sparks.transform.position);

			Host.Run(0.9f);
			Assert.True(gone != null && hidden.activeInHierarchy && burst != null);
			// At 0.9 seconds SoftHideParticles has not yet lowered the particle limit from 30.
			Assert.Equal(30, smokeParticles.maxParticles);
			Host.Run(0.3f);
			Assert.True(gone == null && smoke == null && burst != null);
			Assert.False(hidden.activeInHierarchy);
			Host.Run(0.4f);
			Assert.True(burst == null);

			// Reactivating the hidden object does not restart the delay, so it is still active 1.5
			// seconds later.
			hidden.SetActive(true);
			Host.Run(1.5f);
			Assert.True(hidden.activeInHierarchy);
		}
	}
}

/*
 * Exercises MultiresolutionManager with a data asset built in code. Data registers three
 * resolution tiers and the height overrides under FileName. Resolution registers each tier's atlas
 * texture and font as loadable assets. Each test then sets a screen size, calls Init and
 * SetupCurrentResolution, and reads back the pixel size, the swapped textures, the font
 * replacement and the UIRoot scaling.
 */
using DRARITEC.Multiresolution;
using UnityEngine;
using Xunit;
using static DRARITEC.Multiresolution.MultiresolutionData;
using static Example.Scenes;

namespace Game.Tests
{
	public class MultiresolutionTests : GameTest
	{
		/// <summary>
		/// One instance serves every test in the class, so each test calls Init before setting up.
		/// </summary>
		static readonly MultiresolutionManager Manager = MultiresolutionManagerSingleton.Instance;

		/// <summary>Data as the asset holds it: SD up to 480 lines, HD up to 900, XHD above; each with its own atlas texture and font.</summary>
		static MultiresolutionData Data()
		{
			var data = ScriptableObject.CreateInstance<MultiresolutionData>();
			data.Resolutions = new[] { Resolution("SD", 480, 2f), Resolution("HD", 900, 1f), Resolution("XHD", 1600, 0.5f) };
			data.ReferenceMaterials = new[] { "Atlas" };
			data.ReferenceFonts = new[] { "Font" };
			// Overrides match on screen height, and the last one on width too. For a 1280x2000
			// screen both the second and third entries fit, and the test expects 1536, so the
			// width-specific entry wins over the height-only one.
			data.ManualHeightOverrides = new[]
			{
				new ManualHeightOverride { ScreenHeight = 720, ManualHeight = 768 },
				new ManualHeightOverride { ScreenHeight = 2000, ManualHeight = 1000 },
				new ManualHeightOverride { ScreenWidth = 1280, ScreenHeight = 2000, ManualHeight = 1536 },
			};
			Host.RegisterAsset(FileName, data);
			return data;
		}

		static ResolutionData Resolution(string name, int maxHeight, float pixelSize)
		{
			// Texture and font are registered under exactly the paths the replacement entries
			// name, so the manager can load them by those strings.
			Host.RegisterAsset("Textures/Atlas" + name, new Texture { name = "Atlas" + name });
			var font = Template(Go("Font" + name));
			Add<UIFont>(font);
			Host.RegisterAsset("Fonts/Font" + name, font);
			return new ResolutionData
			{
				Name = name, MaximumHeight = maxHeight, PixelSize = pixelSize,
				MaterialTextureReplacements = new[] { new ResolutionData.StringKeyValue { Key = "Atlas", Value = "Textures/Atlas" + name } },
				FontReplacements = new[] { new ResolutionData.StringKeyValue { Key = "Font", Value = "Fonts/Font" + name } },
			};
		}

		[Theory]
		[InlineData(720, "HD", 1f, 768)]
		[InlineData(400, "SD", 2f, 768)]
		[InlineData(2000, "XHD", 0.5f, 1536)]
		public void ScreenHeightPicksTheResolutionItsAssetsAndTheUiHeight(int screenHeight, string resolution, float pixelSize, int uiHeight)
		{
			Data();
			// Both the shared material and the renderer's own instanced copy are checked, so the
			// texture switch must reach instanced materials as well as the shared one.
			var shared = new Material(Shader.Find("Unlit")) { name = "Atlas" };
			var renderer = Add<MeshRenderer>(Go("Board"));
			renderer.sharedMaterial = shared;
			var own = renderer.material;
			var atlas = Add<UIAtlas>(Go("Atlas"));
			var font = Add<UIFont>(Go("Font"));
			var root = Add<UIRoot>(Go("UIRoot"));
			// Worked case: height 720 is above 480 and at most 900, so HD is chosen with pixel
			// size 1, and the 720 override sets the UI height to 768.
			Host.SetScreen(1280, screenHeight);

			// Init receives whatever Load returns, not the object Data built directly.
			Manager.Init(Load());
			Assert.True(Manager.SetupCurrentResolution());

			Assert.Equal(resolution, Manager.CurrentResolution);
			Assert.Equal(pixelSize, atlas.pixelSize);
			Assert.Equal("Atlas" + resolution, shared.mainTexture.name);
			Assert.Equal("Atlas" + resolution, own.mainTexture.name);
			Assert.Equal("Font" + resolution, font.replacement.name);
			Assert.Equal(UIRoot.Scaling.Constrained, root.scalingStyle);
			Assert.Equal(uiHeight, root.manualHeight);
		}

		[Fact]
		public void AssetsAreSwitchedOnlyWhenTheResolutionChangesOrWhenForced()
		{
			var shared = new Material(Shader.Find("Unlit")) { name = "Atlas" };
			Manager.Init(Data());
			Manager.SetupCurrentResolution();
			var other = new Texture();
			shared.mainTexture = other;

			// A second call at the same screen size leaves the hand-set texture in place, so
			// assets are reswapped only when the chosen tier changes.
			Manager.SetupCurrentResolution();
			Assert.Same(other, shared.mainTexture);
			Host.SetScreen(1280, 400);
			Manager.SetupCurrentResolution();
			Assert.Equal("AtlasSD", shared.mainTexture.name);
			shared.mainTexture = other;
			// Passing true reapplies the tier's textures even though it is unchanged.
			Manager.SetupCurrentResolution(true);
			Assert.Equal("AtlasSD", shared.mainTexture.name);
		}

		[Fact]
		public void WithoutResolutionsNothingIsSetUp()
		{
			var root = Add<UIRoot>(Go("UIRoot"));
			// Both a null data object and an empty Resolutions array make setup report false.
			Manager.Init(null);
			Assert.False(Manager.SetupCurrentResolution());
			var data = Data();
			data.Resolutions = new ResolutionData[0];
			Manager.Init(data);
			Assert.False(Manager.SetupCurrentResolution());
			// A root updated without any tier keeps Flexible scaling, unlike the Constrained style
			// a successful setup applies.
			Manager.UpdateObject(root.gameObject);
			Assert.Equal(UIRoot.Scaling.Flexible, root.scalingStyle);
		}
	}
}

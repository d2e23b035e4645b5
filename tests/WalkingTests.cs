/*
 * Walks the hero on the map after leaving home. The tests check that a held touch moves the hero,
 * that landscape tiles wrap around it, that map colours blend with its position, and that the hero
 * stays put when touched on itself or while a popup is open. Paint reads the material colour of a
 * named object's mesh renderer.
 */
using System.Linq;
using DRARITEC.Bears;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class WalkingTests : MapTest
	{
		static Color Paint(string part) => GameObject.Find(part).GetComponent<MeshRenderer>().material.color;

		[Fact]
		public void HeldTouchWalksTheHeroOverWrappingTilesAndRecoloursTheMap()
		{
			LeaveHome();
			var ground = Paint("Background");

			// The target lies past the starting tile in negative x and z, which forces the tiles
			// to wrap.
			WalkTo(new Vector3(-9, 0, -9));
			var at = Hero.transform.position;
			Assert.True(at.x < -8 && at.z < -8, "hero at " + at);
			Near(at, EndlessLandscape.FollowObject.transform.position, 0.5f);
			// Tiles sit 30 units apart and now cover the quadrant the hero walked into.
			Assert.Equal(new[] { new Vector3(0, 0, 0), new Vector3(-30, 0, 0), new Vector3(0, 0, -30), new Vector3(-30, 0, -30) },
				Map.Tiles.Select(t => t.transform.position));
			Assert.NotEqual(ground, Paint("Background"));
		}

		[Fact]
		public void MapColoursBlendTheNearestQuads()
		{
			LeaveHome();
			// A quarter of the way from the quad at (-7.5, -7.5) to the one at (7.5, -7.5); the quads' colours step by quad index.
			Hero.transform.position = new Vector3(-3.75f, 0, -7.5f);
			Host.Step(3);

			// Compared to three decimal places.
			Assert.Equal(0.425f, Paint("Background").r, 3);
			Assert.Equal(0.875f, RenderSettings.fogColor.b, 3);
			Assert.Equal(0.625f, Paint("Sky").g, 3);
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void HeroStaysWhenTouchedRightOnItOrWhileAPopupIsOpen(bool popup)
		{
			LeaveHome();
			if (popup)
				Click(Scenes.Names.SettingsButton);
			var at = Hero.transform.position;

			// With a popup open the touch goes to a fixed screen point; otherwise it lands two
			// pixels right of the hero's screen position.
			Host.TouchDown(popup ? new Vector2(900, 360) : Screen(at) + new Vector2(2, 0));
			Host.Run(1f);
			Host.TouchUp();
			Host.Run(0.5f);
			Near(at, Hero.transform.position);
		}
	}
}

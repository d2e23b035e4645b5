/*
 * Checks the map's attraction pointer once Kesha has been chosen. It must face an unvisited
 * attraction, move on after a visit, keep visits across a relaunch, and skip attractions the hero
 * cannot use.
 */
using DRARITEC.Bears;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class AttractionTests : MapTest
	{
		/// <summary>Attractions are offered as soon as Kesha has been chosen on a fresh map.</summary>
		static AttractionPointer ChooseKesha()
		{
			LeaveHome();
			Host.Step(2);
			return Map.AttractionPointer;
		}

		[Fact]
		public void PointerLeadsToAnUnvisitedAttractionAndMovesOnAfterAVisit()
		{
			var pointer = ChooseKesha();
			var first = pointer.Target;
			Assert.NotNull(first);
			Assert.True(pointer.gameObject.activeInHierarchy);
			// Height is dropped so that only the horizontal heading is compared, within one
			// degree.
			var way = first.transform.position - pointer.transform.position;
			way.y = 0;
			Assert.True(Vector3.Angle(pointer.transform.forward, way) < 1f);

			WalkTo(first.transform.position);
			Assert.Contains(first.Name, Map.MapState.VisitedAttractions);
			Assert.NotNull(pointer.Target);
			Assert.NotEqual(first.Name, pointer.Target.Name);

			// After a relaunch the visit is still recorded and the pointer still avoids that
			// attraction.
			Relaunch();
			Host.Step();
			Assert.Contains(first.Name, Map.MapState.VisitedAttractions);
			Assert.NotEqual(first.Name, Map.AttractionPointer.Target.Name);
		}

		[Theory]
		[InlineData("inactive")]
		[InlineData("for Fox only")]
		[InlineData("not bought")]
		public void PointerSkipsAttractionsTheHeroCannotUse(string why)
		{
			var pointer = ChooseKesha();
			// Swing and Pond are made unusable in the way the case names, leaving Tree as the only
			// target.
			foreach (var name in new[] { "Swing", "Pond" })
			{
				var go = GameObject.Find(name);
				if (why == "inactive")
					go.SetActive(false);
				else if (why == "for Fox only")
					Scenes.Add<InteractiveZone>(go, "AvailableFor", new[] { HeroTypes.Fox });
				else
					Scenes.Add<InappDependentActivatableObject>(go, "_purchaseName", "Fox");
			}

			// Updating ten times checks that Tree is chosen on every update, not only on the
			// first.
			for (int i = 0; i < 10; i++)
			{
				Map.UpdateUnvisitedAttractions();
				Assert.Equal("Tree", pointer.Target.Name);
			}
		}
	}
}

/*
 * Checks that the rating dialog appears on the third start only and that each of its buttons
 * closes it. The store and feedback buttons open a URL, which the test reads from console output
 * captured around the click. A fourth start must show no dialog.
 */
using System;
using System.IO;
using UserRating;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class RatingTests : ShopTest
	{
		[Theory]
		[InlineData(Scenes.Names.RateStoreButton, "Application.OpenURL: market://details?id=com.fenbemex.bebebearsfree\n")]
		[InlineData(Scenes.Names.RateFeedbackButton, "Application.OpenURL: mailto:")]
		[InlineData(Scenes.Names.RateCloseButton, null)]
		public void TheRatingDialogComesOnTheThirdStartOnly(string button, string opens)
		{
			Launch();
			Relaunch();
			Assert.Null(Find<RatingView>());
			Relaunch();
			Assert.NotNull(GameObject.Find("ReviewPanel"));

			var log = new StringWriter();
			var stdout = Console.Out;
			// Output is redirected only for the click, so the log holds just what that click
			// printed.
			Console.SetOut(log);
			Click(button);
			Console.SetOut(stdout);
			Host.Step();
			Assert.Null(Find<RatingView>());
			if (opens != null)
				Assert.Contains(opens, log.ToString());
			else
				Assert.DoesNotContain("OpenURL", log.ToString());

			Relaunch();
			Assert.Null(Find<RatingView>());
		}
	}
}

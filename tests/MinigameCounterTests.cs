/*
 * Verifies two pieces of minigame bookkeeping kept in BearsConfig. One is the count of finished
 * minigames, which must survive a relaunch. The other is the activator, which switches a minigame
 * on from the distances reported for its copies.
 */
using System.Collections.Generic;
using DRARITEC.Bears;
using DRARITEC.Bears.Config;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MinigameCounterTests : MinigameTest
	{
		[Fact]
		public void FinishedMinigamesAreCountedAndTheCountIsKept()
		{
			PlayClay();
			Assert.True(RunUntil(() => Scene == Scenes.MapScene, 8f));
			// Relaunching before reading shows the count was persisted, not only held in memory.
			Relaunch();
			Assert.Equal(1, BearsConfig.GetCompleteMinigame(MiniGame.Plastic));
			Assert.Equal(0, BearsConfig.GetCompleteMinigame(MiniGame.Wearing));
		}

		[Theory]
		[InlineData(true, 20f, 16f, true)]
		[InlineData(true, 20f, 10f, false)]
		[InlineData(false, 20f, 16f, false)]
		public void AMinigameIsActivatedWhenItsNearestCopyIsFarEnough(bool listened, float d1, float d2, bool activated)
		{
			// Starting deactivated makes activation observable: the nearest distance 16 activates
			// the minigame and 10 does not, and without a listener it stays off even at 16.
			BearsConfig.ActivedMiniGame(MiniGame.EraserSnow, false);
			var activator = Scenes.Add<MinigamesActivator>(Scenes.Go("MinigamesActivator"));
			var heard = new List<MiniGame>();
			if (listened)
				activator.OnActiveted += heard.Add;
			activator.AddDistance(MiniGame.EraserSnow, d1);
			activator.AddDistance(MiniGame.EraserSnow, d2);
			// Two frames give the activator time to evaluate the distances it was given.
			Host.Step(2);
			Assert.Equal(activated ? new[] { MiniGame.EraserSnow } : new MiniGame[0], heard);
			Assert.Equal(activated, BearsConfig.IsActivedMiniGame(MiniGame.EraserSnow));
		}
	}
}

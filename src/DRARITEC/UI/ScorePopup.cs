/*
 * Result window that also writes Score into its label. In the PhotoHunting minigame it swaps the
 * hero sprite to match the active hero type, and any other hero type keeps the prefab sprite.
 */
using DRARITEC.Bears;	using UnityEngine;

namespace DRARITEC.UI
{
	public class ScorePopup : ResultWnd
	{
		[SerializeField] private UILabel _scoreLabel;
		[SerializeField] private UISprite _heroSprite;

		public int Score { get; set; }

		public override void Start()
		{
			// Score must be set before Start runs, because the label is filled only once, here.
			base.Start();
			if(_scoreLabel != null)
				_scoreLabel.text = Score.ToString();

			if(_minigameBase._miniGame == MiniGame.PhotoHunting && _heroSprite != null)
			{
				switch (EndlessLandscape.Instance.ActiveHero.HeroType)
				{
					case HeroTypes.Kesha:
						_heroSprite.spriteName = "GUI_PhotoHunting_Kesha_Complete";
						break;
					case HeroTypes.Clod:
						_heroSprite.spriteName = "GUI_PhotoHunting_Clod_Complete";
						break;
					case HeroTypes.Fox:
						_heroSprite.spriteName = "GUI_PhotoHunting_Fox_Complete";
						break;
				}
			}
		}
	}
}

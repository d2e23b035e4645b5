/*
 * Identifies a minigame; MinigameBase.Done passes its value to BearsConfig.AddToCompleteMinigame.
 */
namespace DRARITEC.Bears
{
    public enum MiniGame
    {
        EraserAutumn,
        EraserSnow,
        EraserStones,
        PhotoHunting,
        Plastic,
        Wearing
    }
}

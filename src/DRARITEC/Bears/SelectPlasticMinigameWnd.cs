namespace DRARITEC.Bears {
    /// <summary>
    /// Represents window to select plastic minigame type.
    /// Initializes items and open next scene after item selection.
    /// </summary>
    public class SelectPlasticMinigameWnd : SelectMinigameWnd {
    }
}

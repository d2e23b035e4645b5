/*
 * Persists game state and minigame progress, initialized with all scene names, with a Reset.
 */
namespace DRARITEC.State
{
  using Bears;
  using System.Collections.Generic;

  public interface IStateSerializer
  {
    void Init(List<string> allScenes);
    void Save(GameState state);
    GameState Load();
    void SaveMinigamesProgress(MinigameItem[] minigames);
    string[] LoadMinigamesProgress();
    void Reset();
  }
}

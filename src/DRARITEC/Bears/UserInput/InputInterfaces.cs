/*
 * Contracts for a switchable input controller and an internal touch source, each exposing touches,
 * a way to clear them, and Update.
 */
namespace DRARITEC.Bears.UserInput
{
  using System.Collections.Generic;
  using DRARITEC.UserInput;

  public interface IInputController
  {
    bool IsEnabled { get; set; }
    IEnumerable<Touch> Touches { get; }
  
    void ResetTouches();
  
    void Update();
  }

  interface ITouchProvider
  {
    IEnumerable<Touch> Touches { get; }

    void ClearTouches();
    void Update();
  }
}

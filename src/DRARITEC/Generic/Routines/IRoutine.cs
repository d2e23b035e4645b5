/*
 * A routine is an enumerator with start and finish flags, Break and an exit value; an executor
 * starts and stops such routines.
 */
using System.Collections;

namespace DRARITEC.Generic.Routines
{
  public interface IRoutine: IEnumerator
  {
    bool IsStarted { get; }
    bool IsFinished { get; }
    void Break();
    object ExitValue { get; }
  }

  public interface IRoutineExecutor
  {
    IRoutine StartRoutine(IEnumerator routine);
    IRoutine StartRoutine(IRoutine cr);
    void StopRoutine(IRoutine cr);
  }

  public delegate bool Predicate();
}

/*
 * Supplies the current UTC time, so callers can replace the system clock.
 */
using System;

namespace DRARITEC.IAP
{
  public interface ITimeProvider
  {
    DateTime GetUtcNow();
  }
}

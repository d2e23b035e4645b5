/*
 * Inspector data: a condition string and description keys used for reminder texts.
 */
using System;

namespace DRARITEC
{
  [Serializable]
  public class NotificationInfo
  {
    public string Condition;
    public string[] Descriptions;
  }

}

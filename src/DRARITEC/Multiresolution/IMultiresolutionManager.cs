/*
 * Contract for resolution profiles: after Init with profile data, it lists the available profiles,
 * reports the current one, sets it up on request and updates given game objects.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRARITEC.Multiresolution
{
  public interface IMultiresolutionManager
  {
    int FixedHeight { get; }
    IEnumerable<string> AvailableResolutions { get; }
    IEnumerable<MultiresolutionData.ResolutionData> AvailableResolutionData { get; }
    string CurrentResolution { get; }
    MultiresolutionData.ResolutionData CurrentResolutionData { get; }
    void Init(MultiresolutionData data);
    void UpdateObject(GameObject go);
    bool SetupCurrentResolution(bool force = false);
    int CurrentManualHeightOverideIndex { get; }
  }
}

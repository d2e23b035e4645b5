/*
 * Contracts for a timed animation event with enter, play, stop and leave steps, and for effects
 * attached at indexed mount-point transforms.
 */
using UnityEngine;

namespace DRARITEC.Animation {
  public interface IAnimationEvent {
    string AnimationName { get; set; }
    float TimeToPlay { get; set; }
    float TimeToStop { get; set; }

    void Enter();
    void Play();
    void Stop();
    void Leave();
  }

  public interface IMountableFX {
    int MountPointsCount { get; }

    void SetMountPoint(int idx, Transform mounts);
    Transform GetMountPoint(int idx);
  }
}

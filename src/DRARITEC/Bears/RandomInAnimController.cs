/*
 * Writes a fresh random value between 0 and 1 to the required Animator's "Random" float on every
 * frame, for its transitions to test.
 */
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Bears
{
  [RequireComponent(typeof(Animator))]
  public class RandomInAnimController : SceneObject
  {
    public Animator Animator { get; private set; }

    public override void Awake()
    {
      base.Awake();
      Animator = GetComponent<Animator>();
    }

    public void Update()
    {
      Animator.SetFloat("Random", UnityEngine.Random.Range(0f, 1f));
    }
  }
}

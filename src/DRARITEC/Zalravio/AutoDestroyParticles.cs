/*
 * Destroys the object once the particle system's start delay plus duration has passed, so 0.5 and
 * 2 give 2.5 s.
 */
using UnityEngine;

namespace DRARITEC.Zalravio
{
  [RequireComponent(typeof (ParticleSystem))]
  public class AutoDestroyParticles : MonoBehaviour
  {
    private void Start()
    {
      var particle = GetComponent<ParticleSystem>();
      var time = particle.startDelay + particle.duration;
      Destroy(gameObject, time);
    }
  }
}

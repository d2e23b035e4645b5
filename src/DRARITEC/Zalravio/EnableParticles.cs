/*
 * Plays the required particle system after moving it to a local position; Enable places it at its
 * parent's origin.
 */
using UnityEngine;

namespace DRARITEC.Zalravio
{
  [RequireComponent(typeof (ParticleSystem))]
  public class EnableParticles : MonoBehaviour
  {
    public void Enable()
    {
      EnableAtPosition(Vector3.zero);
    }

    public void EnableAtPosition(Vector3 position)
    {
      var particle = GetComponent<ParticleSystem>();
      particle.transform.localPosition = position;
      particle.Play();
    }
  }
}

/*
 * Fades out a particle effect: after _timeLife seconds it lowers the particle cap each frame, then
 * destroys the object.
 */
using System.Collections;
using UnityEngine;

namespace DRARITEC.Particles
{
  [RequireComponent(typeof(ParticleSystem))]
  public class SoftHideParticles : MonoBehaviour
  {
    private ParticleSystem _particleSystem;
    [SerializeField]
    private float _timeLife;
    [SerializeField]
    private int _hideParticlesPerFrame = 10;
    
    void Start()
    {
      _particleSystem = GetComponent<ParticleSystem>();
      StartCoroutine(HideParticles());
    }

    private IEnumerator HideParticles()
    {
      yield return new WaitForSeconds(_timeLife);
      while (_particleSystem.maxParticles > 0)
      {
        // A cap of 100 and a step of 10 reach 0 after ten frames; the step must be positive for
        // the loop to end.
        _particleSystem.maxParticles -= _hideParticlesPerFrame;
        yield return new WaitForEndOfFrame();
      }
      Destroy(gameObject);
    }
  }
}

using UnityEngine;

namespace DRARITEC.Unity
{
    /// <summary>
    /// Root of an effect prefab; plays and stops every particle system in it.
    /// </summary>
    public class PrefabFX : MonoBehaviour
    {
        public void Play()
        {
            foreach (var particles in GetComponentsInChildren<ParticleSystem>())
            {
                particles.Play();
            }
        }

        public void Stop()
        {
            foreach (var particles in GetComponentsInChildren<ParticleSystem>())
            {
                particles.Stop();
            }
        }
    }
}

/*
 * Plays a sound in step with this object's particle system, waiting out the system's start delay
 * first; it runs on Start unless disabled, or whenever PlaySound is called.
 */
using System.Collections;
using DRARITEC.Audio;
using UnityEngine;

[RequireComponent(typeof (ParticleSystem))]
public class ParticleEffectSound: MonoBehaviour
{
   [SerializeField]
   private bool _playOnStart = true;
   private Sound _sound = Sound.WinBang;

   private void Start()
   {
      if (_playOnStart)
      {
         PlaySound();
      }
   }

   public void PlaySound()
   {
      StartCoroutine(PlaySound(GetComponent<ParticleSystem>().startDelay));
   }

   private IEnumerator PlaySound(float delay)
   {
      yield return new WaitForSeconds(delay);
      _sound.Play();
   }
}

/*
 * Scene object that spawns one copy of its serialized prefab during Awake, after the base Awake
 * runs.
 */
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Audio
{
   public class SoundController: SceneObject
   {
      [SerializeField]
      private GameObject _soundControllerPrefab;
      
      public override void Awake()
      {
         base.Awake();
         Instantiate(_soundControllerPrefab);
      }

      public void Start()
      {
      
      }
   }
}

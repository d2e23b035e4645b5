/*
 * A level loader that keeps the base start-up behaviour and adds a method that loads the scene
 * named Map.
 */
using UnityEngine;

namespace DRARITEC.Bears
{
    public class ConstructorLevelLoader : LevelLoader
    {
        public override void Start()
        {
            base.Start();
        }

        public void GoToMap()
        {
            Application.LoadLevel("Map");
        }
    }
}

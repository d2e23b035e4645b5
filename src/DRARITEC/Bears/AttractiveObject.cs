using System;
using UnityEngine;

namespace DRARITEC.Bears
{
    /// <summary>
    /// A place the attraction pointer can lead to. It is visited when the controlled hero enters
    /// its trigger.
    /// </summary>
    public class AttractiveObject : MonoBehaviour
    {
        public string Name;

        public event Action<AttractiveObject> AttractiveObjectVisited;

        public bool IsAvailable
        {
            get { return gameObject.activeInHierarchy; }
        }

        public InteractiveZone InteractiveZone
        {
            get { return GetComponent<InteractiveZone>(); }
        }

        public void OnTriggerEnter(Collider other)
        {
            var hero = other.GetComponent<PlayerControl>();
            if (hero != null && hero.IsControlled && AttractiveObjectVisited != null)
            {
                AttractiveObjectVisited(this);
            }
        }
    }
}

using System.Collections.Generic;
using UnityEngine;

namespace DRARITEC.Bears
{
    /// <summary>
    /// A trigger that runs its lists for the controlled hero, when that hero is one it is
    /// available for. Stay actions run through the hero, once it has stopped.
    /// </summary>
    public class InteractiveZone : MonoBehaviour
    {
        public List<HeroTypes> AvailableFor = new List<HeroTypes> { HeroTypes.Kesha, HeroTypes.Clod, HeroTypes.Fox };

        public List<EventDelegate> OnEnter = new List<EventDelegate>();
        public List<EventDelegate> OnStay = new List<EventDelegate>();
        public List<EventDelegate> OnExit = new List<EventDelegate>();

        private bool IsFor(PlayerControl hero)
        {
            return hero != null && hero.IsControlled && AvailableFor.Contains(hero.HeroType);
        }

        public void OnTriggerEnter(Collider other)
        {
            if (IsFor(other.GetComponent<PlayerControl>()))
            {
                EventDelegate.Execute(OnEnter);
            }
        }

        public void OnTriggerStay(Collider other)
        {
            var hero = other.GetComponent<PlayerControl>();
            if (IsFor(hero))
            {
                hero.OnStayInInteractiveZone(OnStay, this);
            }
        }

        /// <summary>
        /// Any hero leaving is told, so a hero that lost control meanwhile can use the zone again.
        /// </summary>
        public void OnTriggerExit(Collider other)
        {
            var hero = other.GetComponent<PlayerControl>();
            if (hero != null)
            {
                hero.OnExitInteractiveZone(this);
                if (IsFor(hero))
                {
                    EventDelegate.Execute(OnExit);
                }
            }
        }
    }
}

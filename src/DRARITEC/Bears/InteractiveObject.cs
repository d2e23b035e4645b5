/*
 * While active, checks every tap each frame, casts a ray from the main camera through the tap
 * point and reacts when a hit's transform is this object's own. A reaction plays the marker tap
 * sound and runs the onClick delegates. Hits on child objects do not count.
 */
using System.Collections.Generic;
using DRARITEC.Audio;
using DRARITEC.UserInput;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Bears
{
    public class InteractiveObject : ActivatableObject
    {
        public List<EventDelegate> onClick = new List<EventDelegate>();

        [Dependency]
        public IInputController InputController { get; set; }

        void Update()
        {
            if (!_isActive)
            {
                return;
            }

            foreach (var t in InputController.Touches)
            {
                if (!t.IsTap)
                {
                    continue;
                }

                var ray = Camera.main.ScreenPointToRay(t.Position);
                Debug.DrawRay(ray.origin, ray.direction * 100, Color.red);

                // RaycastAll lets taps reach this object even when other colliders lie in front of
                // it.
                var hits = Physics.RaycastAll(ray);
                foreach (var hit in hits)
                {
                    if(hit.transform != transform)
                    {
                        continue;
                    }

                    // This runs once for each matching hit, so several hits on this transform in
                    // one ray fire onClick several times.
                    Sound.MarkerTap.Play();
                    EventDelegate.Execute(onClick);
                }
            }
        }
    }
}

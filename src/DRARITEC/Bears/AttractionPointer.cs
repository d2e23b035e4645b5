using UnityEngine;

namespace DRARITEC.Bears
{
    /// <summary>
    /// Turns about the vertical axis to point at the current attraction.
    /// </summary>
    public class AttractionPointer : MonoBehaviour
    {
        public AttractiveObject Target { get; set; }

        public void Update()
        {
            if (Target == null)
            {
                return;
            }

            var direction = Target.transform.position - transform.position;
            direction.y = 0f;
            if (direction != Vector3.zero)
            {
                transform.rotation = Quaternion.LookRotation(direction);
            }
        }
    }
}

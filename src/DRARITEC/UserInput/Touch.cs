using UnityEngine;

namespace DRARITEC.UserInput
{

    /// <summary>
    /// One pointer in one frame, in screen pixels. IsTap is set only in the frame a short press ends.
    /// </summary>
    public class Touch
    {

        public Touch(Vector2 position, bool isTap)
        {
            Position = position;
            IsTap = isTap;
        }

        public Vector2 Position { get; private set; }

        public bool IsTap { get; private set; }

    }

}

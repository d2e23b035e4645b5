/*
 * Declares a switchable input source exposing current touches and zoom delta, refreshed through
 * Update.
 */
using System.Collections.Generic;

namespace DRARITEC.UserInput
{

    public interface IInputController
    {

        bool IsEnabled { get; set; }

        IEnumerable<Touch> Touches { get; }

        float DeltaZoom { get; }

        void ResetTouches();

        void Update();

    }

}

/*
 * Internal contract that supplies touches and a zoom delta, which can be cleared or refreshed on
 * demand.
 */
using System.Collections.Generic;

namespace DRARITEC.UserInput
{

    internal interface ITouchProvider
    {

        IEnumerable<Touch> Touches { get; }

        float DeltaZoom { get; }

        void ClearTouches();

        void Update();

    }

}

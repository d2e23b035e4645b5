using UnityEngine;

namespace DRARITEC.Bears
{
    /// <summary>
    /// Marks a place in a tile where the aerostat may stand.
    /// </summary>
    public class AerostatPositioner : MonoBehaviour
    {
    }
}

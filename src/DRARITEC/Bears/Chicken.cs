using UnityEngine;

namespace DRARITEC.Bears
{
    /// <summary>
    /// The tile's chicken.
    /// </summary>
    public class Chicken : MonoBehaviour
    {
    }
}

using UnityEngine;

namespace DRARITEC.Bears
{
    /// <summary>
    /// Marks a place in a tile where the chicken may appear.
    /// </summary>
    public class ChickenSpawnPoint : MonoBehaviour
    {
    }
}

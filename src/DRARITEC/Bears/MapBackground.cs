using UnityEngine;

namespace DRARITEC.Bears
{
    /// <summary>
    /// Passes the map's sky and background colours on to its background tiles.
    /// </summary>
    public class MapBackground : MonoBehaviour
    {
        private BackgroundTile[] _tiles;

        public void Awake()
        {
            _tiles = GetComponentsInChildren<BackgroundTile>();
        }

        public void SetSkyColor(Color color)
        {
            foreach (var tile in _tiles)
            {
                tile.SetSkyColor(color);
            }
        }

        public void SetBacgroundColor(Color color)
        {
            foreach (var tile in _tiles)
            {
                tile.SetBacgroundColor(color);
            }
        }
    }
}

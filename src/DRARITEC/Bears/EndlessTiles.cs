using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Bears
{
    /// <summary>
    /// Lays the tile prefab out in a square grid and moves every tile that falls more than half
    /// the grid behind the followed object to the far side, so the land never ends.
    /// </summary>
    public class EndlessTiles : SceneObject
    {
        [SerializeField]
        private GameObject _tilePrefab;

        [SerializeField]
        private int _tilesPerSide = 3;

        [SerializeField]
        protected Vector3 _tileSize = new Vector3(30f, 0f, 30f);

        protected GameObject[] _tileObjects;

        private Transform _followed;

        public override void Awake()
        {
            base.Awake();
            _followed = FindObjectOfType<FollowObject>().transform;
        }

        /// <summary>
        /// Tiles are made in Start: their heroes need EndlessLandscape.FollowObject, which its
        /// Start sets first.
        /// </summary>
        public virtual void Start()
        {
            InstantiateTiles();
        }

        public virtual void Update()
        {
            float spanX = _tileSize.x * _tilesPerSide;
            float spanZ = _tileSize.z * _tilesPerSide;

            foreach (var tile in _tileObjects)
            {
                var offset = tile.transform.position - _followed.position;
                var shift = Vector3.zero;
                if (offset.x > spanX / 2) shift.x = -spanX;
                else if (offset.x < -spanX / 2) shift.x = spanX;
                if (offset.z > spanZ / 2) shift.z = -spanZ;
                else if (offset.z < -spanZ / 2) shift.z = spanZ;
                tile.transform.position += shift;
            }
        }

        public virtual void OnApplicationQuit()
        {
        }

        /// <summary>
        /// Tile 0 sits at this object's position; the others follow along +x, then +z.
        /// </summary>
        protected virtual void InstantiateTiles()
        {
            _tileObjects = new GameObject[_tilesPerSide * _tilesPerSide];
            for (int i = 0; i < _tileObjects.Length; i++)
            {
                var tile = Instantiate(_tilePrefab, transform);
                tile.transform.localPosition = new Vector3(i % _tilesPerSide * _tileSize.x, 0f, i / _tilesPerSide * _tileSize.z);
                _tileObjects[i] = tile;
            }
        }
    }
}

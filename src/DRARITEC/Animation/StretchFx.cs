/*
 * Stretches, rotates and moves its object every LateUpdate so that a local segment from PointBgn
 * to PointEnd spans the positions of the first two mount objects. Start caches the original scale
 * and the scaled segment once. Stretch derives a per-axis scale along the stretch direction and a
 * rotation aligning the segment with the mount direction. Mounts marked UserDefined are skipped by
 * the index used in SetMountPoint and GetMountPoint, which is how FXContainer fills only the rest.
 */
using System;
using UnityEngine;

namespace DRARITEC.Animation
{
    public class StretchFX : MonoBehaviour, IMountableFX
    {
        #region Nested Types
        #region Public
        [Serializable]
        public class MountObject
        {
            public Transform Object;
            /// <summary>
            /// UserDefined mounts are excluded from MountPointsCount and from index counting.
            /// </summary>
            public bool UserDefined;
        }
        #endregion
        #endregion

        #region Fields
        #region Public
        public Vector3 StretchDir = new Vector3(1.0f, 0.0f, 0.0f);
        public Vector3 ViewDir = new Vector3(0.0f, 0.0f, 1.0f);
        public Vector3 PointBgn, PointEnd;
        public bool AutoStretchDir, ViewDirByCamera;

        public MountObject[] MountObjects = new MountObject[]{new MountObject(), new MountObject()};
        /// <summary>
        /// With the default two non-UserDefined mounts this returns 2.
        /// </summary>
        public int MountPointsCount
        {
            get 
            {
                int count = 0;
                foreach(var obj in MountObjects)
                {
                    if (!obj.UserDefined)
                        count++;
                }
                return count;
            }
        }
        #endregion
        #region Private
        private Vector3 _bgn, _end, _segmentDir;
        private float _segmentLen;
        private Vector3 _origScale;
        private Vector3 _stretchDir;
        #endregion
        #endregion

        #region Methods

        #region Mono
        /// <summary>
        /// idx counts only non-UserDefined mounts. With mounts [UserDefined, auto, auto] and idx 1,
        /// the second mount makes idx 0 and the third makes it -1, so the third is set. An index
        /// not below MountPointsCount leaves idx at zero or above and throws.
        /// </summary>
        public void SetMountPoint(int idx, Transform obj)
        {
            foreach(var mount in MountObjects) 
            {
                if (!mount.UserDefined)
                    idx--;
                if (idx==-1)
                {
                    mount.Object = obj;
                    break;
                }
            }
            if (idx>=0)
            {
                throw new ArgumentOutOfRangeException("Index of mount points for '"+gameObject.name+"' is out of range");
            }
        }

        public Transform GetMountPoint(int idx)
        {
            foreach(var mount in MountObjects) 
            {
                if (!mount.UserDefined)
                    idx--;
                if (idx==-1)
                {
                    return mount.Object;
                }
            }
            throw new ArgumentOutOfRangeException("Index of mount points for '"+gameObject.name+"' is out of range");
        }
        private void Start()
        {
            // The original scale is read once, so PointBgn and PointEnd are treated as unscaled
            // local offsets scaled by it.
            _origScale = transform.localScale;
            _bgn = Vector3.Scale(PointBgn, _origScale);
            _end = Vector3.Scale(PointEnd, _origScale);
            _segmentDir = (_end - _bgn).normalized;
            _segmentLen = (_end - _bgn).magnitude;
            _stretchDir = (AutoStretchDir) ? _segmentDir : StretchDir.normalized;
        }

        private void LateUpdate()
        {
            // Only the first two array elements drive the stretch, whether UserDefined or not, so
            // MountObjects needs at least two entries.
            var m0 = MountObjects[0].Object;
            var m1 = MountObjects[1].Object;
            if (m0 != null && m1 != null)
            {
                Stretch(m0.position, m1.position);
            }
        }

        private void Stretch(Vector3 from, Vector3 to)
        {
            var dir = to - from;
            var on = _segmentDir * _segmentLen;
            // The stretch amount p along the unit stretch direction is chosen so that |on + p|
            // equals |dir|. That gives p = sqrt(l3(d²-1) + l1) - l2·d. When the stretch direction
            // equals the segment direction, d is 1. For a segment of length 2 with mounts 5 apart,
            // p is 3, so scaled has length 5.
            var d = Vector3.Dot(_segmentDir, _stretchDir);
            var l1 = dir.sqrMagnitude;
            var l2 = _segmentLen;
            var l3 = l2 * l2;
            var tmp = (l3 * (d * d - 1.0f) + l1);
            // Max clamps a negative value under the root to zero when no real solution exists.
            var p = _stretchDir * (Mathf.Sqrt(Mathf.Max(tmp, 0)) - l2 * d);
            var scaled = on + p;
            // Per-axis ratio of the stretched segment to the original one. In the example above
            // the segment axis gets 2.5. Axes where the segment has no component keep scale 1,
            // which avoids dividing by zero.
            var scale = new Vector3((Mathf.Abs(on.x) > Mathf.Epsilon) ? scaled.x / on.x : 1.0f,
                    (Mathf.Abs(on.y) > Mathf.Epsilon) ? scaled.y / on.y : 1.0f,
                    (Mathf.Abs(on.z) > Mathf.Epsilon) ? scaled.z / on.z : 1.0f);

            var v = Vector3.Cross(scaled, Vector3.Cross(Vector3.up, scaled).normalized);
            // trinv undoes the rotation that points forward along the stretched segment, with an
            // up vector built from world up.
            var trinv = Quaternion.Inverse(Quaternion.LookRotation(scaled, v));
            // tr points forward along the mount direction, with up perpendicular to both that
            // direction and ViewDir. tr * trinv therefore turns the local segment onto the mount
            // direction.
            var tr = Quaternion.LookRotation(dir, Vector3.Cross(dir, ViewDir).normalized);
            transform.rotation = tr * trinv;
            // Places the object so that the scaled, rotated PointBgn lands on the first mount.
            transform.position = from - transform.rotation * Vector3.Scale(_bgn, scale);
            transform.localScale = Vector3.Scale(_origScale, scale);
        }

        private void OnRenderObject()
        {
            // Camera.current is set only while a camera renders. The layer-mask test limits this
            // to cameras that draw this object, and the new ViewDir is used by the next Stretch.
            if (ViewDirByCamera && Camera.current != null && (Camera.current.cullingMask & (1 << gameObject.layer)) != 0)
            {
                ViewDir = Camera.current.transform.forward;
            }
        }
        #endregion
        #endregion
    }
}

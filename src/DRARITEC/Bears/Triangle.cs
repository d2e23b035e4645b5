/*
 * Plain data holder for a triangle's three corners and an index.
 */
using UnityEngine;

namespace DRARITEC.Bears {
    public class Triangle {
        public Vector3 P1;
        public Vector3 P2;
        public Vector3 P3;
        public int Index;
    }
}

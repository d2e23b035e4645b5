/*
 * Keeps, for a clay element, the set of other elements whose triggers currently overlap it.
 */
using System.Collections.Generic;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace DRARITEC.Bears {
    public class StuffElement : MonoBehaviour {
        public int Index;
        public StuffElement Neigbour;
        public float Distance;

        /// <summary>
        /// Holds only StuffElement overlaps; colliders without that component are ignored.
        /// </summary>
        public List<StuffElement> Vertexes = new List<StuffElement>();

        public void OnTriggerEnter2D(Collider2D other)
        {
            var element = other.GetComponent<StuffElement>();
            if(element == null) {
                return;
            }
            // Checking first keeps each neighbour in Vertexes at most once, even if enter fires
            // again; exit removes it.
            if(!Vertexes.Contains(element)) {
                Vertexes.Add(element);
            }
        }

        public void OnTriggerExit2D(Collider2D other) {
            var element = other.GetComponent<StuffElement>();
            if (element == null) {
                return;
            }
            if (Vertexes.Contains(element)) {
                Vertexes.Remove(element);
            }
        }
    }
}

using System;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace DRARITEC.Bears {
    /// <summary>
    /// A slot that takes one placable object with the same Id.
    /// </summary>
    public class PlaceHolder : MonoBehaviour {
        public string Id;

        private PlacableObject _placedObject;

        public event Action<PlacableObject> PlacableObjectAccepted;

        public bool CanAccept(PlacableObject placableObject) {
            return _placedObject == null && placableObject.Id == Id;
        }

        public void Accept(PlacableObject placableObject) {
            _placedObject = placableObject;
            placableObject.transform.SetParent(transform);
            placableObject.transform.localPosition = Vector3.zero;
            if (PlacableObjectAccepted != null) {
                PlacableObjectAccepted(placableObject);
            }
        }
    }
}

using UnityEngine;

namespace DRARITEC.Bears
{
    /// <summary>
    /// Smoothly follows FollowObj (the hero or a start point); the camera and the attraction
    /// pointer ride on it.
    /// </summary>
    public class FollowObject : MonoBehaviour
    {
        public GameObject FollowObj;

        public AttractionPointer AttractionPointer;

        [SerializeField]
        private float _speed = 5f;

        public void LateUpdate()
        {
            if (FollowObj != null)
            {
                transform.position = Vector3.Lerp(transform.position, FollowObj.transform.position, _speed * Time.deltaTime);
            }
        }
    }
}

using UnityEngine;

public class VisibleCollider : MonoBehaviour {
	void OnDrawGizmos() {
		Gizmos.color = Color.green;
		// Throws if there is no BoxCollider on this object.
		var box = GetComponent("BoxCollider") as BoxCollider;
		var worldCenter = box.transform.TransformPoint(box.center);
		// The cube stays axis aligned; its size is the collider's size in world scale.
		Gizmos.DrawWireCube(worldCenter, Vector3.Scale(box.size, box.transform.lossyScale));
	}
}

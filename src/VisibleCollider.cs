using UnityEngine;

public class VisibleCollider : MonoBehaviour {
	void OnDrawGizmos() {
		Gizmos.color = Color.green;
		// Throws if there is no BoxCollider on this object.
		var box = GetComponent("BoxCollider") as BoxCollider;
		var bl = box.center - box.size / 2;
		var bl1 = box.transform.TransformPoint(bl);
		var bl2 = box.transform.TransformPoint(box.center);
		// Size comes from center minus corner in world space, so rotation skews it while the cube
		// stays axis aligned.
		Gizmos.DrawWireCube(bl2, (bl2 - bl1) * 2);
	}
}

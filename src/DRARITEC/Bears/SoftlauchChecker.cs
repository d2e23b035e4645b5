/*
 * Deactivates its own game object in Awake whenever GameMain.IsSoftlauch is true; otherwise it
 * does nothing.
 */
using UnityEngine;
using DRARITEC.Bears;

namespace DRARITEC.Bears {
	public class SoftlauchChecker : MonoBehaviour {

		private void Awake() {
			if (GameMain.IsSoftlauch) {
				gameObject.SetActive(false);
				return;
			}
		}
		
		// Update is called once per frame
		void Update () {
		
		}
	}
}

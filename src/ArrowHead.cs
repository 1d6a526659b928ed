/*
 * Toggles two scripts' static movingUp flags on every collision this object enters.
 */
using UnityEngine;

public class ArrowHead : MonoBehaviour {
	void OnCollisionEnter(Collision col) {
		JavelinScript.movingUp = !JavelinScript.movingUp;
		HeadShotScript.movingUp = !HeadShotScript.movingUp;
	}
}

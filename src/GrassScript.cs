/*
 * Plays a squish sound object when a Player-tagged body hits this grass, then ignores further hits
 * until Invoke clears soundPlaying after coolDown seconds.
 */
using UnityEngine;

public class GrassScript : MonoBehaviour {

	private GameObject squishClone;
	public GameObject squishPrefab;
	public bool soundPlaying;
	public float coolDown;

	void OnCollisionEnter (Collision col){
		if(col.transform.tag == "Player" && soundPlaying == false){
			soundPlaying = true;

			squishClone = Instantiate(squishPrefab, transform.position, Quaternion.identity) as GameObject;
			Invoke("ResetCooldown",coolDown);
		}
	}

	void ResetCooldown () {
		soundPlaying = false;
	}
}

/*
 * Calls gameWin on the ManageScene of the object named GameManager when a Player-tagged collider
 * enters.
 */
using UnityEngine;

public class CompleteLevelCollider : MonoBehaviour {
	
	void OnTriggerEnter (Collider C) {

		if (C.gameObject.CompareTag ("Player")) {
			GameObject.Find("GameManager").GetComponent<ManageScene>().gameWin();
		}
	}
}

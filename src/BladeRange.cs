/*
 * Keeps a list of the v_AIController objects inside this trigger, and ClosestEnemy picks the
 * nearest one within 15 units.
 */
using UnityEngine;
using Invector;
using System.Collections.Generic;

public class BladeRange : MonoBehaviour {
	public List<GameObject> EnemyInSphere= new List<GameObject>();
	public GameObject closeEnemyGO;

	void OnTriggerEnter(Collider C){
		if (C.GetComponent(typeof(v_AIController))) {
			EnemyInSphere.Add (C.gameObject);
		}
	}


	public GameObject ClosestEnemy(){
		closeEnemyGO = null;
		float distance;
		// The cap starts at 15, so an enemy 15 units or farther away is never chosen and the
		// result is null.
		float myDistance=15f;
		// An enemy destroyed inside the trigger sends no exit, so its entry goes here.
		EnemyInSphere.RemoveAll(e => !e);

		foreach(GameObject e in EnemyInSphere){
			distance = Vector3.Distance (e.transform.position, this.gameObject.transform.position);
			// With enemies at 12 and 8 units, the first sets the cap to 12 and the second replaces
			// it at 8.
			if (e.GetComponent(typeof(v_AIController))&&(myDistance>distance)) {
				myDistance = distance;
				closeEnemyGO = e;
			}
		}
		return closeEnemyGO;
	}

	void OnTriggerExit(Collider C){
		if (C.GetComponent(typeof(v_AIController))) {
			EnemyInSphere.Remove (C.gameObject);
		}
	}
}

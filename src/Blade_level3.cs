/*
 * When a Player-tagged collider touches it, it passes its own transform to the GameManager and
 * destroys itself.
 */
using UnityEngine;

public class Blade_level3 : MonoBehaviour {


	void OnTriggerEnter(Collider C) {
		if (C.gameObject.CompareTag ("Player")) {
			GameObject.Find("GameManager").GetComponent<GameManager>().CollideWithMasterBlade_Level5(this.transform);
			Destroy (this.gameObject);
		}
	}
}

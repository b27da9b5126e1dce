/*
 * Opens the lock panel through ManageScene, passing this camera object, when anything whose root
 * is tagged Player enters; checking the root lets any child collider of the player count.
 */
using UnityEngine;

public class CctvCameraTrigger : MonoBehaviour {

    private ManageScene MS;

	// Use this for initialization
	void Start () {
        MS = GameObject.Find("UIElementsCanvas").transform.FindChild("GameManager").GetComponent<ManageScene>();
    }
	
	void OnTriggerEnter (Collider C) {

        Debug.Log("Triggering with " + C.transform.root.name);
		if (C.transform.root.CompareTag ("Player")) {
			MS.showPanelLock (true, this.gameObject);
		}
	}
}

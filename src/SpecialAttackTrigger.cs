using UnityEngine;

// The knockout trigger behind an enemy: the player getting in offers the knockout on that enemy.
public class SpecialAttackTrigger : MonoBehaviour {

    private ManageScene MS;

    void Start()
    {
        MS = GameObject.Find("UIElementsCanvas").transform.FindChild("GameManager").GetComponent<ManageScene>();
    }

    void OnTriggerEnter(Collider C)
    {
        if (C.gameObject.CompareTag("Player"))
        {
            MS.ShowKnockOutBtn(true, transform.parent.gameObject);
        }
    }

    void OnTriggerExit(Collider C)
    {
        if (C.gameObject.CompareTag("Player"))
        {
            MS.ShowKnockOutBtn(false);
        }
    }
}

/*
 * Acts as a sight trigger on a child of an AI character. When the player enters the trigger and
 * ManageScene.GrappleAttack is false, it destroys the SpecialAttackTrigger found under the same
 * root. While the player stays inside, it casts a ray forward. If the first thing hit is the
 * player within 9 units, it sends the player as the root's new target and removes itself, and in
 * build index 1 it also ends the game. Start must run first, because it caches the ManageScene,
 * the trigger and the scene index used by both callbacks.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Characters.ThirdPerson;

public class AIAgentView : MonoBehaviour
{
    private ManageScene MS;
    private SpecialAttackTrigger trigger;
    private GameObject Previoustarget;
    private RaycastHit hitinfo;

    private int currentScene;

    // Use this for initialization
    private void Start()
    {
        // Needs a GameManager child under an object named UIElementsCanvas when Start runs, or
        // this lookup throws.
        MS = GameObject.Find("UIElementsCanvas").transform.FindChild("GameManager").GetComponent<ManageScene>();

        // Searches the whole character hierarchy from the root, so the result can be null if no
        // SpecialAttackTrigger exists there.
        trigger = transform.root.GetComponentInChildren<SpecialAttackTrigger>();
        currentScene = SceneManager.GetActiveScene().buildIndex;
    }

    private void OnTriggerEnter(Collider C)
    {

        if (C.name.Equals("Player"))
        {
            
            if (ManageScene.GrappleAttack)
            {
                
            }
            else
            {
                
                // The null check covers characters without a SpecialAttackTrigger and a trigger
                // already destroyed on an earlier entry.
                if (trigger != null)
                Destroy(trigger.gameObject);
            }
        }
    }

    private void OnTriggerStay(Collider C)
    {
        if (C.name.Equals("Player"))
        {
            if (transform.root.GetComponent<AICharacterControl>().target != null && transform.root.GetComponent<AICharacterControl>().target.name != "Player")
            {
                

            }
     
            

            // The ray starts at this object's position but points along the root's forward axis
            // and reaches at most 10 units.
            if (Physics.Raycast(transform.position, transform.root.forward, out hitinfo, 10))
            {
                Debug.Log("In front " + hitinfo.collider.gameObject);

                // Both tests must hold: the player's root lies under 9 units away, and the ray's
                // first collider is the player, so any obstacle in front blocks sight.
                if (Vector3.Distance(transform.root.position, C.transform.position) < 9f && hitinfo.collider.name.Equals("Player"))
                {

                    Debug.Log("Player is in sight");

                    if (transform.root.GetComponent<AICharacterControl>().target != null)
                    {
                        // The old target is saved before SetTarget replaces it.
                        Previoustarget = transform.root.GetComponent<AICharacterControl>().target.gameObject;
                    }
                        
                    transform.root.SendMessage("SetTarget", C.transform);

                    // Destroy takes effect at the end of the frame, so the gameOver call below
                    // still runs; after that this sight check stops for good.
                    Destroy(gameObject);

				if (currentScene == 1)	//! In case we are at the training level
					{
						MS.gameOver();
					}
                }
                else
                {
                    if (Previoustarget)
                    {
                        transform.root.SendMessage("SetTarget", Previoustarget.transform);
                    }

                    Debug.Log("Player is Away");
                }

            }
        }

    }
}

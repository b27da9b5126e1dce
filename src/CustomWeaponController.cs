/*
 * Controls the player's revolver. Awake caches the scene index and ManageScene, and Start hides
 * the gun and flash, arming the revolver only in build indices 6 and 7. Each revolverFire gathers
 * living Enemy-tagged colliders within 10 units and turns toward the nearest one on the horizontal
 * plane. It then casts a ray, and if that ray hits a v_AIController, it spawns a blood splash and
 * sends GunDamage. EnableMuzzleFlash then plays the shot sound and flash and later removes the
 * splash.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class CustomWeaponController : MonoBehaviour {

	RaycastHit hit;
	private List<Transform> EnemiesInRange = new List<Transform>();
    private Transform ClosestEnemy;
    public GameObject MuzzleFlash;
    public GameObject BloodSplash;
    public GameObject revolverGun;
    private GameObject BloodSplashClone;


    private int currentScene;

    private ManageScene MS;

    // Use this for initialization
    void Awake () {
        currentScene = SceneManager.GetActiveScene().buildIndex;
        // An object named GameManager with ManageScene must exist before Awake, or this throws.
        MS = GameObject.Find("GameManager").GetComponent<ManageScene>();

    }
	
    void Start()
    {
        revolverGun.SetActive(false);
        MuzzleFlash.SetActive(false);

        if(currentScene == 6 || currentScene == 7)
        {
            EnableRevolver(true);
        }
    }    

    public void revolverFire() {
        // Candidates are the living enemies tagged Enemy within 10 units at this shot.
        EnemiesInRange.Clear();
        Collider[] cols = Physics.OverlapSphere(transform.position, 10f);
        foreach (Collider col in cols) {
            // Every Enemy-tagged collider must carry v_AIController; enemies at zero health or
            // below are skipped.
            if (col.CompareTag("Enemy") && col.gameObject.GetComponent<Invector.v_AIController>().currentHealth > 0) {
                EnemiesInRange.Add(col.transform);
            }
        }
        ClosestEnemy = GetClosestEnemy(EnemiesInRange);
        if (ClosestEnemy) {
            // The target's height is replaced with this object's own, so the turn is only around
            // the vertical axis.
            transform.LookAt(new Vector3(ClosestEnemy.position.x, transform.position.y, ClosestEnemy.position.z));
            // The ray starts 0.5 units up and has no length limit; if another collider is in the
            // way, no damage is dealt.
            if (Physics.Raycast(transform.position + new Vector3(0, 0.5f, 0), transform.forward, out hit)) {
                if (hit.collider.gameObject.GetComponent<Invector.v_AIController>()) {
                    // The splash is kept in BloodSplashClone so the muzzle coroutine can destroy it
                    // about 0.85 seconds later.
                    BloodSplashClone = Instantiate(BloodSplash, hit.point, Quaternion.identity);
                    hit.collider.gameObject.SendMessage("GunDamage");
                    EnemiesInRange.Remove(hit.transform);
                }
            }
            Debug.Log(ClosestEnemy.name);
        }
        // The flash and sound play even when no enemy was found.
        StartCoroutine(EnableMuzzleFlash());
    }

	IEnumerator EnableMuzzleFlash() {
        // This shot's splash, so that a second shot within 0.85 seconds does not leave it behind.
        GameObject splash = BloodSplashClone;
        MuzzleFlash.SetActive(true);
        revolverGun.GetComponent<AudioSource>().Play();
		// The flash shows for 0.1 seconds, and the splash is destroyed 0.85 seconds after the
		// shot.
		yield return new WaitForSeconds(0.1f);
		MuzzleFlash.SetActive(false);
        yield return new WaitForSeconds(0.75f);
        if (splash)
        {
            Destroy(splash);
        }

	}

	Transform GetClosestEnemy(List<Transform> enemies) {
		Transform bestTarget = null;
		// Comparing squared distances picks the same nearest enemy without a square root.
		float closestDistanceSqr = Mathf.Infinity;
		Vector3 currentPosition = transform.position;
		foreach (Transform potentialTarget in enemies) {
			Vector3 directionToTarget = potentialTarget.position - currentPosition;
			float dSqrToTarget = directionToTarget.sqrMagnitude;
			if (dSqrToTarget < closestDistanceSqr) {
				closestDistanceSqr = dSqrToTarget;
				bestTarget = potentialTarget;
			}
		}
		return bestTarget;
	}

    /// <summary>
    /// The on-screen shoot button is shown or hidden together with the gun.
    /// </summary>
    public void EnableRevolver(bool val)
    {
        revolverGun.SetActive(val);
        MS.showShootBtn(val);
    }

}

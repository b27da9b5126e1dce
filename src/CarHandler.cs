/*
 * Sits on the car. Outside build index 1, it shows the car-door prompt while a Player-tagged
 * collider is in its trigger and hides it on exit. Touching the object named CarEngineTrigger
 * breaks the car down: speeds drop near zero, the engine clip changes, an instruction appears and
 * smoke is shown. Start must run first, because it finds ManageScene and GameManager and hides the
 * smoke.
 */
using UnityEngine;

using EVP;
using UnityEngine.SceneManagement;

public class CarHandler : MonoBehaviour {

    private ManageScene MS;
    private GameManager GM;

    public AudioClip CarStopSound;
    public GameObject SmokeParticle;

    int currentScene;

    // Use this for initialization
    void Start () {

        MS = FindObjectOfType(typeof(ManageScene)) as ManageScene;
        GM = FindObjectOfType(typeof(GameManager)) as GameManager;

        currentScene = SceneManager.GetActiveScene().buildIndex;

        // Requires a child named Smoke, which stays hidden until StopCar.
        SmokeParticle = transform.FindChild("Smoke").gameObject;
        SmokeParticle.SetActive(false);
    }
	
	void OnTriggerEnter (Collider C) {

        // In build index 1, neither the door prompt nor the breakdown happens.
        if (currentScene != 1)
        {

            if (C.gameObject.CompareTag("Player"))
            {
                MS.ShowCarDoor(true, C.gameObject);
            }

            if (C.gameObject.name.Equals("CarEngineTrigger"))
            {
                StopCar();
            }
        }
    }

    void OnTriggerExit(Collider C)
    {
        Debug.Log("CAR Trigger Exit WITH " + C.name);
        if (currentScene != 1)
        {
            if (C.gameObject.CompareTag("Player"))
            {
                MS.ShowCarDoor(false, C.gameObject);
            }
        }

       
    }

    void StopCar()
    {
        // Both speed limits are cut to 0.01 rather than disabling the controller, so the car
        // barely moves.
        GetComponent<VehicleController>().maxSpeedForward = 0.01f;
        GetComponent<VehicleController>().maxSpeedReverse= 0.01f;
        GetComponent<VehicleAudio>().engine.audioSource.clip = CarStopSound;
        // Build index 5 gets the first-breakdown message; any other scene gets the second one.
        if (currentScene == 5)
        {
            GM.Instruction_2("Car Broke Down, Reach Antonio's candyShop on foot.");
        }
        else
        {
            GM.Instruction_2("Car Broke Down Again!, Reach Antonio's Location on foot. It is not so far.");
        }
        SmokeParticle.SetActive(true);
    }

}

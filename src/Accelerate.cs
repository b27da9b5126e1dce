using UnityEngine;
using UnityEngine.EventSystems;

//! This class handles the touching of UI button. (If button is pressed or released)
public class Accelerate : MonoBehaviour {

    /// <summary>
    /// Stays at 1 while the UI button is held and goes to 0 on release; it starts at 0.
    /// </summary>
    public int Accelerate_Speed;

	// Use this for initialization
	void Start () {

    }
	
	// Update is called once per frame
	void Update () {
	
	}

    //! Handle events when button is being pressed.
    public void SetButtonDown()
    {
        Accelerate_Speed = 1;
    }

    //! Handle events when button is being released.
    public void SetButtonUp()
    {
        Accelerate_Speed = 0;
    }
}

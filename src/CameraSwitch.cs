using UnityEngine;
using UnityEngine.UI;

//! This class is used to change between cameras during the Training level.
/*!
Change between the details of the car to see the various components.
*/
public class CameraSwitch : MonoBehaviour {
	public GameObject[] objects;		//!< different cameras of the car to look at.
	public Text text;					//!< the UI text on which model name will be displayed.

	private int m_CurrentActiveObject;	//!< int value of the current camera. 

	private void OnEnable()
	{
		text.text = objects[m_CurrentActiveObject].name;
	}
	
	//! Show the next camera.
	/*!
        This method will contain the binding in the Inspector which will be attached to an UI button.
    */
	public void NextCamera()
	{
		// Wraps to the first camera after the last one: with 3 cameras, index 2 goes to 0.
		int nextactiveobject = m_CurrentActiveObject + 1 >= objects.Length ? 0 : m_CurrentActiveObject + 1;

		// Exactly one camera is left active, and every other one is switched off.
		for (int i = 0; i < objects.Length; i++)
		{
			objects[i].SetActive(i == nextactiveobject);
		}

		m_CurrentActiveObject = nextactiveobject;
		text.text = objects[m_CurrentActiveObject].name;
	}
}

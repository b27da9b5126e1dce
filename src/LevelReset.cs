using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

//! This is class loads the level again from beginning.
public class LevelReset : MonoBehaviour, IPointerClickHandler
{
    //! This is called when the Button is clicked.
    public void OnPointerClick(PointerEventData data)
    {
        // Reloads the first of the loaded scenes, which need not be the active one.
        SceneManager.LoadScene(SceneManager.GetSceneAt(0).path);
    }


    void Update()
    {

    }
}

// Replacement for the parts of Unity's Standard Assets that the scripts use: the AI character's
// target and the pause menu that SceneAndURLLoader turns off.
using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    public class AICharacterControl : MonoBehaviour
    {
        public Transform target;

        public void SetTarget(Transform target)
        {
            this.target = target;
        }
    }
}

public class PauseMenu : MonoBehaviour
{
    public void MenuOff()
    {
        Time.timeScale = 1;
        gameObject.SetActive(false);
    }
}

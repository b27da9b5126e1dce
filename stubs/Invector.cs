// Replacement for the parts of the Invector third-person controller package that the scripts
// use: the AI enemy's health and sight, the damage object and the top-down controller's run flag.
using UnityEngine;

namespace Invector
{
    public class v_AIController : MonoBehaviour
    {
        public float currentHealth = 100;
        public float fieldOfView = 90;
        public float gunDamage = 50;

        // Received through SendMessage from the revolver.
        void GunDamage()
        {
            currentHealth = System.Math.Max(0, currentHealth - gunDamage);
        }
    }

    public class vObjectDamage : MonoBehaviour { }
}

namespace Invector.CharacterController
{
    public class vTopDownController : MonoBehaviour
    {
        public bool isRunOnly;
    }
}

// Replacement for the touch joystick package: the held direction, dropped by ResetController.
using UnityEngine;

public class TouchController : MonoBehaviour
{
    public float horizontal, vertical;

    public void ResetController()
    {
        horizontal = vertical = 0;
    }
}

using UnityEngine;

public class TransportBus : MonoBehaviour {

    public Transform destination;
    public float speed = 8f;

    private bool driving;

    // Sends the bus on its way to the destination.
    public void SetTarget()
    {
        driving = true;
    }

    void Update()
    {
        if (driving)
        {
            transform.position = Vector3.MoveTowards(transform.position, destination.position, speed * Time.deltaTime);
        }
    }
}

// Replacement for the minimap package: the map follows playerTransform, and a MapMarker shows
// its object on the map. Nothing is drawn here.
using UnityEngine;

public class MapCanvasController : MonoBehaviour
{
    public Transform playerTransform;
}

public class MapMarker : MonoBehaviour { }

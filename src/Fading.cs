using UnityEngine;

public class Fading : MonoBehaviour {

    // Seconds a whole fade takes.
    public float fadeTime = 1f;

    private float alpha;
    private int fadeDirection = -1;

    // 1 fades to dark and -1 back; returns how long the fade takes.
    public float BeginFade(int direction)
    {
        fadeDirection = direction;
        return fadeTime;
    }

    void Update()
    {
        alpha = Mathf.Clamp01(alpha + fadeDirection * Time.deltaTime / fadeTime);
        GetComponent<CanvasGroup>().alpha = alpha;
    }
}

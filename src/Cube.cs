/*
 * Drops each cube after a delay read from its name, then destroys it.
 */
using UnityEngine;
using System.Collections;

public class Cube : MonoBehaviour {

    // Use this for initialization
    void Start()
    {     
       StartCoroutine(Starting());
    }


    IEnumerator Starting()
    {
        
        // A name of length 8 yields one digit at index 6, otherwise two digits, e.g. "Cube (3)"
        // gives 3 and "Cube (12)" gives 12.
        int cubeNum = int.Parse(this.gameObject.name.Length == 8 ? this.gameObject.name.Substring(6, 1) : this.gameObject.name.Substring(6, 2));
        // Integer division halves the number rounded up: 3 waits 3-1=2 seconds, 12 waits 6.
        yield return new WaitForSeconds(cubeNum - (cubeNum/2));
        // Adding a Rigidbody hands the cube to physics so it falls, and it is removed 10 seconds
        // later.
        gameObject.AddComponent(typeof(Rigidbody));
        Destroy(gameObject, 10);
    }

}

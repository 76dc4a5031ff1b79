using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Sonar_animation : MonoBehaviour
{
    public float animation_time; //le temps que met mon sonar a grandir
    // Start is called before the first frame update
    void Start()
    {
        // Tipped 90 degrees on X when spawned.
        transform.Rotate(-90, 0, 0);
        StartCoroutine(destroy());
    }

    IEnumerator destroy()
    {
        yield return new WaitForSeconds(animation_time);
        // Destroy is deferred to the end of the frame, so deactivating first hides the object
        // immediately.
        gameObject.SetActive(false);
        Destroy(gameObject);
        yield return null;
    }
}

/*
 * Plays a door-opening animation when a Player-tagged object collides with it, then queues the
 * closing animation after time_before_close seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Doors_scrpt : MonoBehaviour
{
    Animation animate;
    public float time_before_close;
    bool opened;
    // Start is called before the first frame update
    void Start()
    {
        animate = gameObject.GetComponent<Animation>();
        
    }

    void OnCollisionEnter(Collision other)
    {
        if (other.collider.CompareTag("Player") && !opened)
        {
            animate.Play("AnimPorte");
            StartCoroutine(close_the_door());
            opened = true;
            // Turning the collider off lets the player pass and stops new collisions from
            // restarting the cycle until the coroutine turns it back on.
            gameObject.GetComponent<Collider>().enabled = false;
        }
    }

    IEnumerator close_the_door()
    {
        yield return new WaitForSeconds(time_before_close);
        animate.PlayQueued("AnimPortebackward");
        opened = false;
        gameObject.GetComponent<Collider>().enabled = true;
        yield return null;
    }
}

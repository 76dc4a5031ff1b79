/*
 * Trap zone for Player-tagged objects: entering emits one sonar pulse. Each physics step inside
 * keeps the player visible until timeSeen seconds after the latest contact.
 */
using UnityEngine;

public class This_is_a_trap : MonoBehaviour
{

    Sonar trapDetected;
    public float timeSeen;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            trapDetected = other.GetComponent<Sonar>();
            print("bite");
            trapDetected.ShowCharacter(timeSeen);
        }

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            trapDetected = other.GetComponent<Sonar>();
            print("bite");
            trapDetected.BasicSonar();


        }
    }

}

/*
 * When any collider carrying a Sonar enters this trigger, that object emits a sonar pulse and
 * stays visible for timeSeen seconds.
 */
using UnityEngine;

public class BigWaveTrigger : MonoBehaviour
{

    Sonar Sonar_Player_Touched;
    public float timeSeen;
    
    private void Start()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.GetComponent<Sonar>() != null)
        {
            Sonar_Player_Touched = other.gameObject.GetComponent<Sonar>();
            Sonar_Player_Touched.BasicSonar();
            Sonar_Player_Touched.ShowCharacter(timeSeen);
        }
    }
}

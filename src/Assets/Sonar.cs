using UnityEngine;

public class Sonar : MonoBehaviour
{
    public GameObject PlayerSonar;
    public KeyCode Sonnar_Button;
    bool visible;
    float when_will_disappear;

    public GameObject particle_effect;
    // Start is called before the first frame update
    void Start()
    {
        particle_effect.SetActive(false);
        visible = false;
        // Each player is shown for 3 seconds at spawn.
        ShowCharacter(3);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(Sonnar_Button))
        {
            //do a basic sonar
            if (GameManager.GameFinished == false)
            {
                BasicSonar();
            }
        }

        //when is aperance is not true any more
        if (Time.time >= when_will_disappear && visible)
        {
            visible = false;
            particle_effect.SetActive(false);
        }
    }

    public void BasicSonar()
    {
        Instantiate(PlayerSonar, transform.position, Quaternion.identity);
    }

    /// <summary>
    /// This replaces the deadline instead of extending it. ShowCharacter(3) at t=0 and then
    /// ShowCharacter(1) at t=1 hides the character at t=2.
    /// </summary>
    public void ShowCharacter(float Time_Visible)
    {
        particle_effect.SetActive(true);
        when_will_disappear = Time.time + Time_Visible;
        visible = true;
    }

    private void OnDestroy()
    {
        ShowCharacter(1);
    }
}

using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Shot : MonoBehaviour
{
    bool canShoot;
    public GameObject shoot;    // prefab of the bullet
    public float shootDelay;   

    public float speedBullet;

    public string vertical_axe_shot;      // name of the controls that we use for shoting and addapt the gameobject depending on that
    public string horizontal_axe_shot;
    public AudioClip sound_shoot;
    

    /// <summary>
    /// Static and shared by every player. Each Shot.Start resets it to 1, so it equals one plus the
    /// number of dead players.
    /// </summary>
    public static int deathcount; //what is the number of players that died


    //Sonar
    Sonar sonar_player;

    public AudioClip DeathSound;
    public GameObject DeathSmokeEffect;
    public GameObject Game_Manager;
    GameManager Game_Manager_script;

    public GameObject death_icon;
    GameObject last_bullet;     // the bullet this player fired last, which does not kill it
    
    private float time_started;
    
    // Start is called before the first frame update
    void Start()
    {
        time_started = Time.time;
        death_icon.SetActive(false);
        deathcount = 1;
        sonar_player = GetComponent<Sonar>();

        Game_Manager_script = Game_Manager.GetComponent<GameManager>();

        canShoot = true;
  
    }

    // Update is called once per frame
    void Update()
    {
        // No shooting until time_start_can_shoot seconds after spawn, and none once a winner is
        // chosen.
        if (time_started + Game_Manager_script.time_start_can_shoot <= Time.time && GameManager.GameFinished == false)
        {
            DirectionShooting();
        }
    }

    void DirectionShooting()
    {
        float shootH = Input.GetAxis(horizontal_axe_shot);      // get an axis xbox joystick axis horizontal for shooting
        float shootV = Input.GetAxis(vertical_axe_shot);        // get an axis xbox joystick axis vertical for shooting
        Vector3 direction = new Vector3(shootH, 0f, shootV);    // setup the vector3 with the axis of the xbox controller

        if (canShoot)
        {
            // The zero check skips the neutral stick, where LookRotation would get a zero vector.
            if (shootH != 0 || shootV != 0)
            {
                transform.rotation = Quaternion.LookRotation(direction, Vector3.up);
                Shoot();
                // Cleared after Shoot, whose coroutine cannot set it back to true before its first
                // wait ends.
                canShoot = false;
            }
        }
    }

    void Shoot()
    {
        AudioSource.PlayClipAtPoint(sound_shoot, transform.position);
        sonar_player.BasicSonar();
        // Firing reveals the shooter for one second.
        sonar_player.ShowCharacter(1);
        last_bullet = Instantiate(shoot, transform.position, transform.rotation);     // instantiate the bullet dduirng the shoot
        last_bullet.GetComponent<Rigidbody>().velocity = transform.forward * speedBullet;
        StartCoroutine(ResetShootDelay());
    }

    IEnumerator ResetShootDelay()
    {
        // The cooldown shortens as players die. With shootDelay 1, it is 1, 0.5 and then 0.33
        // seconds.
        yield return new WaitForSeconds(shootDelay/ deathcount);
        canShoot = true;
        yield return null;
    }

    private void OnTriggerEnter(Collider other)
    {
        // Only the most recent bullet of this player is ignored, so its own older bullets can
        // still kill it.
        if (other.CompareTag("Bullet") && other.gameObject != last_bullet)
        {
            // Increment before Destroy, since the GameManager win check reads this count.
            deathcount++;
            AudioSource.PlayClipAtPoint(DeathSound, transform.position);
            Instantiate(DeathSmokeEffect, transform.position, Quaternion.identity);
            death_icon.SetActive(true);
            Destroy(other.gameObject);
            Destroy(gameObject);
        }
    }
}

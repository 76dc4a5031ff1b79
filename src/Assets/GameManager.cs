/*
 * Runs a four-player round: Start hides the win texts and icons and starts a repeating big-wave
 * pulse, and Update declares a winner once Shot.deathcount reaches 4. The winner is the first of
 * player1 to player4 still referenced, because a destroyed object compares equal to null.
 * Controller buttons then restart the round or leave for the menu. GameFinished is static, so
 * Move, Shot and Sonar read it to stop input once the round ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public GameObject Big_Sonar;
    public float rate_spawn_big_wave;
    public AudioClip clip;

    public GameObject Text_winP1;
    public GameObject Text_winP2;
    public GameObject Text_winP3;
    public GameObject Text_winP4;

    public GameObject player1;
    public GameObject player2;
    public GameObject player3;
    public GameObject player4;

    public float time_start_can_shoot;



    /// <summary>
    /// Static values survive scene reloads, so Start resets this each round.
    /// </summary>
    public static bool GameFinished;

    public GameObject win_icone_P1;
    public GameObject win_icone_P2;
    public GameObject win_icone_P3;
    public GameObject win_icone_P4;
    // Start is called before the first frame update
    void Start()
    {
        GameFinished = false;
        Text_winP1.SetActive(false);
        Text_winP2.SetActive(false);
        Text_winP3.SetActive(false);
        Text_winP4.SetActive(false);
        StartCoroutine(Pulse());
        win_icone_P1.SetActive(false);
        win_icone_P2.SetActive(false);
        win_icone_P3.SetActive(false);
        win_icone_P4.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // Each Shot.Start sets deathcount to 1 and each death adds one, so 4 means three players
        // are gone. The GameFinished check makes the win screen appear only once.
        if (Shot.deathcount == 4 && GameFinished == false)
        {
            if (player1 != null)
            {
                Text_winP1.SetActive(true);
                win_icone_P1.SetActive(true);
            }
            else if (player2 != null)
            {
                Text_winP2.SetActive(true);
                win_icone_P2.SetActive(true);
            }
            else if (player3 != null)
            {
                Text_winP3.SetActive(true);
                win_icone_P3.SetActive(true);
            }
            else if (player4 != null)
            {
                Text_winP4.SetActive(true);
                win_icone_P4.SetActive(true);
            }
            GameFinished = true;
        }

        if (Input.GetKeyDown(KeyCode.JoystickButton0) && GameFinished)
        {
            SceneManager.LoadScene("main scene");
        }
        //quitter
        if (Input.GetKeyDown(KeyCode.JoystickButton7))
        {
            Destroy(GameObject.FindGameObjectWithTag("Music"));
            SceneManager.LoadScene("Prewarmmusicmenu");
            
        }
    }

    IEnumerator Pulse()
    {
        // The wait shrinks as players die. With rate_spawn_big_wave at 12, a wave comes after 12 s
        // at deathcount 1, 6 s at 2 and 4 s at 3. The coroutine restarts itself, so the pulses
        // keep repeating.
        yield return new WaitForSeconds(rate_spawn_big_wave/Shot.deathcount);
        Instantiate(Big_Sonar, new Vector3(-5, 1, -1), Quaternion.identity);
        AudioSource.PlayClipAtPoint(clip, transform.position);
        StartCoroutine(Pulse());
        yield return null;
    }
}

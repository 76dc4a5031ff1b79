/*
 * LoadLevel logs the name and loads that scene, and OnApplicationQuit logs and calls
 * Application.Quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Level_Manager : MonoBehaviour
{

    public void LoadLevel(string name)
    {
        Debug.Log("Scene :" + name);
        SceneManager.LoadScene(name);
    }

    public void OnApplicationQuit()
    {
        Debug.Log("Quitters");
        Application.Quit();
    }
}

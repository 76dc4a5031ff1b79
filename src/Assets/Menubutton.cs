/*
 * ChangeToScene loads the scene named in name_scene, which is set on each button's component.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Menubutton : MonoBehaviour
{
    public string name_scene;

    public void ChangeToScene()
    {
        SceneManager.LoadScene(name_scene);
    }
}

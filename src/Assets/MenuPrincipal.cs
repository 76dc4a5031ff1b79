/*
 * Main menu drawn with immediate-mode GUI: PLAY and CREDITS load the scenes named in mainScene and
 * credits, and QUIT exits the application. Every frame, Update frees and shows the cursor.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuPrincipal : MonoBehaviour
{
    private GUIStyle customButton;
    public int fontSizeButton;
    public Font fontButton;
    private bool lockCursor;
    public string mainScene;
    public string credits;

    void Start()
    {
        // lockCursor starts false, so this one toggle makes it true and the Update check keeps the
        // cursor unlocked and visible.
        ToggleCursorState();
    }

    void Update()
    {
        CheckSiLeCursorEstLock();
    }
    void ToggleCursorState()
    {
        lockCursor = !lockCursor;
    }
    void CheckSiLeCursorEstLock()
    {
        if (lockCursor)
        {
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }
    }
    
    void OnGUI()
    {
        // The style is rebuilt on every OnGUI call, and Unity can make several of those per frame.
        customButton = new GUIStyle("button");
        customButton.fontSize = fontSizeButton;
        customButton.font = fontButton;
        if (GUI.Button(new Rect(Screen.width/ 2 - 60, Screen.height / 2 - 30, 160, 60), "PLAY", customButton))
        {
            SceneManager.LoadScene(mainScene);
        }
        if (GUI.Button(new Rect(Screen.width / 2 - 60, Screen.height / 2 + 60, 160, 60), "CREDITS", customButton))
        {
            SceneManager.LoadScene(credits);
        }
        if (GUI.Button(new Rect(Screen.width / 2 - 60, Screen.height / 2 + 150, 160, 60), "QUIT", customButton))
        {
           Application.Quit();
        }
        
    }
}

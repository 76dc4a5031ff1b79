/*
 * Pause menu driven by toggled flags: Escape flips the pause, cursor and camera flags together.
 * Each frame, Update applies them to Time.timeScale and to the cursor lock and visibility. While
 * paused, OnGUI draws CONTINUE and QUIT buttons.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuPause : MonoBehaviour
{
    private bool enPause;
    private bool stopCamera;
    private bool lockCursor;
    private GUIStyle customButton;
    public int fontSizeButton;
    public Font fontButton;
    
    /// <summary>
    /// Every flag starts false, so these toggles start the game unpaused with the cursor locked and
    /// hidden.
    /// </summary>
    void Start()
    {
        ToggleCameraStop();
        ToggleCursorState();
    }

    void Update()
    {
        CheckTimeZero();
        CheckSiLeCursorEstLock();
        CheckInputEscape();
    }

    void ToggleCameraStop()
    {
        stopCamera = !stopCamera;
    }

    void ToggleTimeState()
    {
        enPause = !enPause;    
    }

    void ToggleCursorState()
    {
        lockCursor = !lockCursor;
    }

    void CheckInputEscape()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ToggleCameraStop();
            ToggleTimeState();
            ToggleCursorState();
        }
    }

    void CheckSiLeCursorEstLock()
    {
        if (lockCursor)
        {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }
        else
        {
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }
    }
    
    /// <summary>
    /// This runs before the Escape check, so a toggle reaches timeScale on the next frame. A
    /// timeScale of 0 freezes scaled time, including Time.deltaTime movement and WaitForSeconds.
    /// </summary>
    void CheckTimeZero()
    {
        if (enPause)
        {
            Time.timeScale = 0;
            stopCamera = true;
        }
        else
        {
            Time.timeScale = 1;
            stopCamera = false;
        }
    }

    void OnGUI()
    {
        customButton = new GUIStyle("button");
        customButton.fontSize = fontSizeButton;
        customButton.font = fontButton;
        if (enPause)
        {
            if (GUI.Button(new Rect(Screen.width / 2 - 40, Screen.height / 2 - 20, 160, 60), "CONTINUE", customButton))
            {
                // CONTINUE leaves stopCamera alone because CheckTimeZero rewrites it from enPause
                // on the next frame.
                ToggleTimeState();
                ToggleCursorState();
            }
            if (GUI.Button(new Rect(Screen.width / 2 - 40, Screen.height / 2 + 60, 160, 60), "QUIT", customButton))
            {
                SceneManager.LoadScene("MenuPrincipal");
            }
        }
    }
}

/*
 * Pressing P toggles the menu, cursor visibility and the paused flag together. It also swaps
 * Time.timeScale between 1 and 0, and input code polls paused().
 */
using UnityEngine;
using UnityEngine.UI;


public class PauseMenuScript : MonoBehaviour {

    [SerializeField]
    private GameObject _pauseMenu;

	// Use this for initialization
	void Start ()
    {
        gamePaused = false;
	}
	
	// Update is called once per frame
	void Update ()
    {
		if(Input.GetKeyDown(KeyCode.P))
        {
            Cursor.visible = !Cursor.visible;
            _pauseMenu.SetActive(!_pauseMenu.activeSelf);

            Time.timeScale = (1 - Time.timeScale);

            gamePaused = !gamePaused;
        }
	}

    private bool gamePaused;
    public bool paused()
    {
        return gamePaused;
    }
}

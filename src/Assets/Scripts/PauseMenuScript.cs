/*
 * When the pause menu is activated, controller focus goes to its first button. continueGame hides
 * it, clears the shared open-UI flag and resumes time.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PauseMenuScript : MonoBehaviour
{
    public OpenPreferenceUICursor openPreferenceUICursor;
    public GameObject startPage1FirstButton;
    // Start is called before the first frame update

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnEnable(){
        // Runs on each activation, so focus returns to the first button whenever the menu opens.
        EventSystem.current.SetSelectedGameObject(startPage1FirstButton);
    }

    public void continueGame()
    {

        gameObject.SetActive(false);
        openPreferenceUICursor.aRootUIOpen = false;
        Time.timeScale = 1;
       
        
    }


      public void openSettings()
    {
        
    }

     public void exitGame()
    {
        Application.Quit();
        
    }

}

/*
 * Reads controller buttons each frame to open and close the preference panel, two tool pie menus
 * and the pause menu. The shared flag aRootUIOpen keeps these from opening together: each opener
 * requires it false and sets it true, and each closer clears it. After input is handled, if any
 * listed panel is showing, the selected tool's cursor component is disabled, its followed object
 * is copied onto Cursor and the cursor is frozen; otherwise the cursor is unfrozen.
 */
using UnityEngine;

public class OpenPreferenceUICursor : MonoBehaviour
{
   
   public GameObject preferenceMenuUI;
   public GameObject shopUI;
   public GameObject jornalUI;
   public GameObject moneyUI;
   public GameObject piMenuTools;
   public GameObject piMenuTools2;
   public GameObject pauseMenu;

   
   /// <summary>
   /// Gates only the X and Select pie menus; the Y and Start buttons ignore it.
   /// </summary>
   public bool ableToOpenPiMenu = true;
   private bool uiAppeared = false;
   private bool piUIAppear = false;
   
   public GameObject currentDetectingObject;
   public bool aRootUIOpen = false;
    
  
    
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        //Animal/Root UI
         if(Input.GetButtonDown("YButton")){

            // Y toggles: if the panel is open and aRootUIOpen is set, it closes and the money
            // display returns; otherwise the hand cursor's hovered object is examined.
            if(preferenceMenuUI.activeSelf == true && aRootUIOpen == true){
                Debug.Log("close UI");
                preferenceMenuUI.SetActive(false); 
                moneyUI.SetActive(true);
                uiAppeared = false;
                aRootUIOpen = false;
            }else{
                
                currentDetectingObject = gameObject.GetComponent<HandCursor>().cursorFollowObject;
                
            if(currentDetectingObject != null){
                
                // Only objects tagged Animal, Flower, Plant or Tree open the panel, which buildUI
                // fills from that object after it is activated.
                if(currentDetectingObject.tag == "Animal" || currentDetectingObject.tag == "Flower"|| currentDetectingObject.tag == "Plant"|| currentDetectingObject.tag == "Tree"  ){
              

               if(aRootUIOpen == false && preferenceMenuUI.activeSelf == false ){
                Debug.Log("open UI");
                preferenceMenuUI.SetActive(true); 
                moneyUI.SetActive(false);
                preferenceMenuUI.GetComponent<PreferenceUIScript>().buildUI(currentDetectingObject); 
                uiAppeared = true;
                aRootUIOpen = true;
            }
            

        }  
      }   
 
            }
         }

    

        if(Input.GetButtonDown("XButton") && ableToOpenPiMenu == true){
            if(piMenuTools.activeSelf == false && aRootUIOpen == false){
              piMenuTools.SetActive(true);
              aRootUIOpen = true;
            }else if(piMenuTools.activeSelf == true){
              piMenuTools.SetActive(false);
              aRootUIOpen = false;
            }
        }

        if(Input.GetButtonDown("Select") && ableToOpenPiMenu == true){
            if(piMenuTools2.activeSelf == false && aRootUIOpen == false){
              piMenuTools2.SetActive(true);
              aRootUIOpen = true;
            }else if(piMenuTools2.activeSelf == true){
              piMenuTools2.SetActive(false);
              aRootUIOpen = false;
            }
        }

        if(Input.GetButtonDown("Start")){
            if(pauseMenu.activeSelf == false && aRootUIOpen == false){
              pauseMenu.SetActive(true);
              aRootUIOpen = true;
              // A timeScale of 0 halts time-scaled updates; a second Start press calls
              // continueGame, which sets it back to 1.
              Time.timeScale = 0;
              
            }else if(pauseMenu.activeSelf == true){
              pauseMenu.GetComponent<PauseMenuScript>().continueGame();
             
            }
        }

        // jornalUI and shopUI are not opened here, but they still freeze the cursor while visible.
        if(piMenuTools.activeSelf == true || piMenuTools2.activeSelf == true || preferenceMenuUI.activeSelf == true ||jornalUI.activeSelf == true || shopUI.activeSelf == true || pauseMenu.activeSelf == true){
            // Each tool hands its followed object to Cursor before being disabled, while water and
            // terrainPack clear it instead. Example: with the shovel selected and the pause menu
            // open, Shovel is disabled and Cursor takes Shovel's target.
            if(gameObject.GetComponent<Cursor>().selectTool == Tools.seeder){
            gameObject.GetComponent<Cursor>().cursorFollowObject = gameObject.GetComponent<HandCursor>().cursorFollowObject;
            gameObject.GetComponent<HandCursor>().enabled = false;
            }

            if(gameObject.GetComponent<Cursor>().selectTool == Tools.water){
            gameObject.GetComponent<Cursor>().cursorFollowObject = null;
            gameObject.GetComponent<wateringDevice>().enabled = false;
            }

            if(gameObject.GetComponent<Cursor>().selectTool == Tools.shovel){
            gameObject.GetComponent<Cursor>().cursorFollowObject = gameObject.GetComponent<Shovel>().cursorFollowObject;
            gameObject.GetComponent<Shovel>().enabled = false;
            }

            if(gameObject.GetComponent<Cursor>().selectTool == Tools.terrainPack){
            gameObject.GetComponent<Cursor>().cursorFollowObject = null;
            gameObject.GetComponent<TerrainPackCursor>().enabled = false;
            }

             if(gameObject.GetComponent<Cursor>().selectTool == Tools.builder){
            gameObject.GetComponent<Cursor>().cursorFollowObject = gameObject.GetComponent<BuildingCursor>().cursorFollowObject;
            gameObject.GetComponent<BuildingCursor>().enabled = false;
             }

             if(gameObject.GetComponent<Cursor>().selectTool == Tools.seller){
            gameObject.GetComponent<Cursor>().cursorFollowObject = gameObject.GetComponent<SellCursor>().cursorFollowObject;
            gameObject.GetComponent<SellCursor>().enabled = false;
             }
            
             // Evaluated every frame, so the freeze lifts as soon as all panels are hidden; the
             // disabled tool components are not re-enabled here.
             gameObject.GetComponent<Cursor>().cursorFrozen = true;
        }else{
           gameObject.GetComponent<Cursor>().cursorFrozen = false;
        }
        
    }
}

/*
 * The central tool switch for the cursor object. Start caches the sibling tool components. Each
 * Update enables the selected tool's script and objects and disables and resets all the others.
 * For hand, builder, seller, water and shovel, an ExecutedOnes flag makes ScriptRestarted run once
 * on the first frame the tool is selected. Leaving the tool clears the flag, so the next selection
 * restarts it. B returns to the hand tool, and the trigger callbacks record the collider the
 * cursor is touching in detectedObject.
 */
using UnityEngine;

public class Cursor : MonoBehaviour
{

    /// <summary>
    /// Other scripts read this field; changing it from outside takes effect on the next Update.
    /// </summary>
    public Tools selectTool;
    private Vector3 CursorSize;
    private BoxCollider boxColliderSize;

    public float standartCursorSize = 1f;
    public float standartCursorColliderSize = 0.25f;

    public float standartCursorSizeBuildingCursor = 2f;

    public TerrainScript groundColor;
    public ObjectScript objectPreferences;
    public SeedScript seedPrefences;

    public HandCursor handCursorScript;
    public wateringDevice wateringDeviceScript;
    public Shovel shovelScript;
    public TerrainPackCursor terrainPackScript;
    public BuildingCursor buildingCursorScript;
    public SellCursor sellCursorScript;

    public GameObject watheringCanObject;
    public GameObject shovelObject;
    public GameObject terrainPackObject;
    public GameObject toolLeftFX;
    public GameObject builderMenuUI;
    public GameObject sellerMenuUI;

    /// <summary>
    /// One-shot flags: each is true once ScriptRestarted has run for the current selection and is
    /// reset to false whenever that tool is not selected.
    /// </summary>
    public bool handCursorScriptExecutedOnes;
    public bool shovelScriptExecutedOnes;
    public bool sellCursorScriptExecutedOnes;
    public bool wateringDeviceScriptExecutedOnes;
    public bool buildCursorScriptExecutedOnes;

    /// <summary>
    /// Set on trigger enter and stay, and nulled on exit even if another collider still overlaps,
    /// until the next stay call refills it.
    /// </summary>
    public GameObject detectedObject;
    public bool cursorFrozen;
    private Vector3 CursorPosition;

    public GameObject cursorFollowObject;

    // Start is called before the first frame update
    void Start()
    {
        handCursorScript = this.gameObject.GetComponent<HandCursor>();
        wateringDeviceScript = this.gameObject.GetComponent<wateringDevice>();
        shovelScript = this.gameObject.GetComponent<Shovel>();
        terrainPackScript = this.gameObject.GetComponent<TerrainPackCursor>();
        buildingCursorScript = this.gameObject.GetComponent<BuildingCursor>();
        sellCursorScript = this.gameObject.GetComponent<SellCursor>();
        // Keeps the current Y scale and sets only X and Z to standartCursorSize.
        CursorSize = transform.localScale;
        boxColliderSize = this.gameObject.GetComponent<BoxCollider>();
        CursorSize.x = standartCursorSize;
        CursorSize.z = standartCursorSize;
        transform.localScale = CursorSize;
        // Needs an object tagged Ground carrying a TerrainScript; if none is found,
        // FindGameObjectWithTag returns null and this line throws.
        groundColor = GameObject.FindGameObjectWithTag("Ground").GetComponent<TerrainScript>();


    }

    void Update()
    {
        // While frozen on a follow object outside builder mode, copies that object's X and Z into
        // CursorPosition and keeps the cursor's own Y.
        if (cursorFrozen == true && cursorFollowObject != null && buildingCursorScript.isActiveAndEnabled == false)
        {
            CursorPosition = this.transform.position;
            CursorPosition.x = cursorFollowObject.transform.position.x;
            CursorPosition.z = cursorFollowObject.transform.position.z;
        }

        // Logs every frame: a message when joystick button 3 is pressed, the Vertical axis
        // otherwise.
        if (Input.GetKeyDown("joystick button 3"))
        {
            Debug.Log("AKeyPressed");
        }
        else
        {
            Debug.Log("Controller:" + Input.GetAxis("Vertical"));
        }

        if (selectTool == Tools.hand)
        {
            handCursorScript.enabled = true;
            if (handCursorScriptExecutedOnes == false)
            {
                handCursorScript.ScriptRestarted();
                handCursorScriptExecutedOnes = true;
            }

        }
        else
        {
            // Leaving the hand tool clears its selections, sets animalCursor1 true and the other
            // animal flags false, and drops any held or followed object.
            handCursorScript.selectedGameObject1 = null;
            handCursorScript.selectedGameObject2 = null;
            handCursorScript.selectedGameObjectPosition2 = null;

            handCursorScript.animalCursor = false;
            handCursorScript.animalCursor1 = true;
            handCursorScript.animalCursor2 = false;
            handCursorScript.animalCursorActive = false;
            handCursorScript.objectTaken = false;
            handCursorScript.cursorFollowObject = null;

            handCursorScript.enabled = false;
            handCursorScriptExecutedOnes = false;
        }
        if (selectTool == Tools.builder)
        {
            buildingCursorScript.enabled = true;
            if (buildCursorScriptExecutedOnes == false)
            {
                buildingCursorScript.ScriptRestarted();
                buildCursorScriptExecutedOnes = true;
            }

            // The builder menu is shown only while the builder is not in buy mode.
            if (buildingCursorScript.buyMode == false)
            {
                builderMenuUI.SetActive(true);
            }
            else
            {
                builderMenuUI.SetActive(false);
            }
        }
        else
        {
            buildingCursorScript.objectTaken = false;
            buildingCursorScript.cursorFollowObject = null;

            buildingCursorScript.enabled = false;
            builderMenuUI.SetActive(false);
            // The detected prefab name, price and sellable flag are reset so a later selection
            // does not see stale values.
            buildingCursorScript.detectedRootPrefabName = "";
            buildingCursorScript.detectedRootPrefabPrice = 0;
            buildingCursorScript.detectedRootPrefabNotSellable = false;
            buildCursorScriptExecutedOnes = false;
        }


        if (selectTool == Tools.seller)
        {
            // Unlike the other tools, ScriptRestarted runs here before the script is enabled.
            if (sellCursorScriptExecutedOnes == false)
            {
                sellCursorScript.ScriptRestarted();
                sellCursorScriptExecutedOnes = true;
            }
            sellCursorScript.enabled = true;
            sellerMenuUI.SetActive(true);
        }
        else
        {
            sellCursorScript.cursorFollowObject = null;

            sellCursorScript.enabled = false;
            // unselectEverything is called on every frame the seller is not selected, not only
            // when leaving it.
            sellCursorScript.unselectEverything();
            sellerMenuUI.SetActive(false);
            sellCursorScriptExecutedOnes = false;
        }

        if (selectTool == Tools.water)
        {
            wateringDeviceScript.enabled = true;
            watheringCanObject.SetActive(true);
            if (wateringDeviceScriptExecutedOnes == false)
            {
                wateringDeviceScript.ScriptRestarted();
                wateringDeviceScriptExecutedOnes = true;
            }
        }
        else
        {
            wateringDeviceScript.enabled = false;
            // The collider returns to the standard footprint whenever watering is off, e.g. the
            // default 0.25 gives 0.25 x 1 x 0.25.
            boxColliderSize.size = new Vector3(standartCursorColliderSize, 1f, standartCursorColliderSize);
            watheringCanObject.SetActive(false);
            wateringDeviceScriptExecutedOnes = false;
        }

        if (selectTool == Tools.shovel)
        {
            shovelScript.enabled = true;
            shovelObject.SetActive(true);
            if (shovelScriptExecutedOnes == false)
            {
                shovelScript.ScriptRestarted();
                shovelScriptExecutedOnes = true;
            }
        }
        else
        {
            shovelScript.enabled = false;
            shovelObject.SetActive(false);
            shovelScript.cursorFollowObject = null;
            shovelScript.detectedObject = null;
            shovelScriptExecutedOnes = false;
            // liveBar must be assigned, since this line runs every frame another tool is selected.
            shovelScript.liveBar.enabled = false;
        }

        // The terrain pack has no restart flag; it is only enabled and shown.
        if (selectTool == Tools.terrainPack)
        {
            terrainPackScript.enabled = true;
            terrainPackObject.SetActive(true);
        }
        else
        {
            terrainPackScript.enabled = false;
            terrainPackObject.SetActive(false);
        }

        // B returns to the hand tool only from another tool, while the pie menu may open and no
        // root UI is open; GetButtonDown makes the effect play once per press.
        if (Input.GetButtonDown("BButton") && selectTool != Tools.hand && this.gameObject.GetComponent<OpenPreferenceUICursor>().ableToOpenPiMenu == true && this.gameObject.GetComponent<OpenPreferenceUICursor>().aRootUIOpen == false)
        {
            selectTool = Tools.hand;
            toolLeftFX.GetComponent<ParticleSystem>().Play();
        }

        // While the shop or journal is open, hand selections and animal flags are cleared every
        // frame, whatever the tool; unlike the reset above, objectTaken and cursorFollowObject are
        // left as they are.
        if (this.gameObject.GetComponent<OpenPreferenceUICursor>().shopUI.activeSelf == true || this.gameObject.GetComponent<OpenPreferenceUICursor>().jornalUI.activeSelf == true)
        {
            handCursorScript.selectedGameObject1 = null;
            handCursorScript.selectedGameObject2 = null;
            handCursorScript.selectedGameObjectPosition2 = null;

            handCursorScript.animalCursor = false;
            handCursorScript.animalCursor1 = true;
            handCursorScript.animalCursor2 = false;
            handCursorScript.animalCursorActive = false;
        }

    }

    /// <summary>
    /// Keeps only the latest collider; with several overlaps, whichever callback runs last wins.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        detectedObject = other.gameObject;
    }

    void OnTriggerStay(Collider other)
    {
        detectedObject = other.gameObject;
    }

    void OnTriggerExit(Collider other)
    {
        detectedObject = null;
    }

}

/*
 * Each frame, this works out the short action label shown beside each controller button and writes
 * the labels into the Text children of buttonExplainerUI. Update first reads
 * OpenPreferenceUICursor on the cursor object to decide whether tool help applies at all. The
 * Cursor component's selectTool then picks which tool script (HandCursor, Shovel, BuildingCursor
 * or SellCursor) supplies the details. The labels live in public fields that persist between
 * frames, so a label changes only where a branch assigns it. The final block pushes whatever the
 * fields hold to the UI.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonExplainer : MonoBehaviour
{
    /// <summary>
    /// These defaults match the labels restored in Update whenever the pie menu may open.
    /// </summary>
    public string xButton = "tools";
    public string aButton;
    public string selectButton = "specials";
    public string bButton;
    public string yButton;
    /// <summary>
    /// This is never assigned in this class, so whatever the Inspector holds is written to the
    /// StartButton label every frame.
    /// </summary>
    public string startButton;
    /// <summary>
    /// The object carrying OpenPreferenceUICursor, Cursor and the per-tool cursor scripts; each
    /// component a taken branch reads must be on it.
    /// </summary>
    public GameObject cursor;
    public GameObject preferenceMenuUI;
    public GameObject jornalUI;
    public GameObject shopUI;
    public GameObject buttonExplainerUI;
    public bool controllerOn;


    // Start is called before the first frame update
    void Start()
    {


    }

    // Update is called once per frame
    void Update()
    {
        // && binds tighter than ||, so this means: no root UI is open, or a root UI is open while
        // the hand or builder cursor is in buy mode. When aRootUIOpen is false, short-circuiting
        // skips the buyMode reads.
        if (cursor.GetComponent<OpenPreferenceUICursor>().aRootUIOpen == false || cursor.GetComponent<OpenPreferenceUICursor>().aRootUIOpen == true && (cursor.GetComponent<HandCursor>().buyMode == true || cursor.GetComponent<BuildingCursor>().buyMode == true))
        {
            {
                buttonExplainerUI.SetActive(true);
                //xButton
                if (cursor.GetComponent<OpenPreferenceUICursor>().ableToOpenPiMenu == true)
                {
                    // X and Select get their labels only while the pie menu may open; otherwise
                    // both are blanked.
                    xButton = "tools";
                    selectButton = "specials";
                }
                else
                {
                    xButton = "";
                    selectButton = "";
                }
                //aButton
                if (cursor.GetComponent<Cursor>().selectTool == Tools.hand)
                {
                    // The hovered object is checked first, then the held object. Either one tagged
                    // Item, Object or Seed offers take/place, and this wins over every later A
                    // case.
                    if (cursor.GetComponent<HandCursor>().cursorFollowObject != null && (cursor.GetComponent<HandCursor>().cursorFollowObject.tag == "Item" || cursor.GetComponent<HandCursor>().cursorFollowObject.tag == "Object" || cursor.GetComponent<HandCursor>().cursorFollowObject.tag == "Seed") || (cursor.GetComponent<HandCursor>().takenObject != null && (cursor.GetComponent<HandCursor>().takenObject.tag == "Item" || cursor.GetComponent<HandCursor>().takenObject.tag == "Object" || cursor.GetComponent<HandCursor>().takenObject.tag == "Seed")))
                    {
                        aButton = "take/place";
                    }
                    else if (cursor.GetComponent<HandCursor>().cursorFollowObject != null && cursor.GetComponent<HandCursor>().cursorFollowObject.tag == "Animal" && cursor.GetComponent<HandCursor>().cursorFollowObject.GetComponent<AnimalScript>().enabled == true || cursor.GetComponent<HandCursor>().animalCursorActive == true)
                    {
                        // The grouping makes animalCursorActive enough on its own, even with
                        // nothing under the cursor. An Animal tag alone is not enough; its
                        // AnimalScript must also be enabled.
                        aButton = "lead";
                    }
                    else if (cursor.GetComponent<HandCursor>().cursorFollowObject != null && cursor.GetComponent<HandCursor>().cursorFollowObject.tag == "SpecialOperationElement")
                    {
                        aButton = "open/close";
                    }
                    else if (cursor.GetComponent<HandCursor>().cursorFollowObject != null && cursor.GetComponent<HandCursor>().cursorFollowObject.tag == "Character")
                    {
                        aButton = "speak";
                    }
                    else
                    {
                        aButton = "";
                    }
                    //bButton
                    if (cursor.GetComponent<HandCursor>().cursorFollowObject != null && cursor.GetComponent<HandCursor>().cursorFollowObject.tag == "Seed" && cursor.GetComponent<HandCursor>().objectTaken == true || (cursor.GetComponent<HandCursor>().takenObject != null && cursor.GetComponent<HandCursor>().takenObject.tag == "Seed" && cursor.GetComponent<HandCursor>().objectTaken == true))
                    {
                        // Plant needs objectTaken to be true plus a Seed as the hovered or held
                        // object. While the animal cursor is active, B shows back instead.
                        bButton = "plant";
                    }
                    else if (cursor.GetComponent<HandCursor>().animalCursorActive == true)
                    {
                        bButton = "back";
                    }
                    else
                    {
                        bButton = "";
                    }
                    //yButton
                    if (cursor.GetComponent<HandCursor>().cursorFollowObject != null && (cursor.GetComponent<HandCursor>().cursorFollowObject.tag == "Flower" || cursor.GetComponent<HandCursor>().cursorFollowObject.tag == "Plant" || cursor.GetComponent<HandCursor>().cursorFollowObject.tag == "Tree" || cursor.GetComponent<HandCursor>().cursorFollowObject.tag == "Animal"))
                    {
                        // Info is offered for a hovered Flower, Plant, Tree or Animal, whatever A
                        // shows.
                        yButton = "info";
                    }
                    else
                    {
                        yButton = "";
                    }
                    //xButton 2nd
                    if (cursor.GetComponent<HandCursor>().buyMode == true)
                    {
                        // This runs after the pie-menu block, so buy mode replaces tools with
                        // cancel; moved above that block, it would be overwritten.
                        xButton = "cancel";
                    }
                }
                // The tool checks are separate ifs, but selectTool holds one value, so at most one
                // of them assigns labels per frame.
                if (cursor.GetComponent<Cursor>().selectTool == Tools.shovel)
                {
                    if (cursor.GetComponent<Shovel>().cursorFollowObject != null)
                    {
                        // Hit shows only when the shovel has a target, while B always offers exit.
                        aButton = "hit";
                    }
                    else
                    {
                        aButton = "";
                    }
                    bButton = "exit";
                    yButton = "";
                }
                if (cursor.GetComponent<Cursor>().selectTool == Tools.terrainPack)
                {
                    // Fixed labels; no terrain pack state is consulted.
                    aButton = "seed";
                    bButton = "exit";
                    yButton = "swap";
                }

                if (cursor.GetComponent<Cursor>().selectTool == Tools.water)
                {
                    aButton = "water";
                    bButton = "exit";
                    yButton = "";
                }


                if (cursor.GetComponent<Cursor>().selectTool == Tools.builder)
                {
                    // take/place shows when either the hovered or the held object is tagged
                    // Building.
                    if (cursor.GetComponent<BuildingCursor>().cursorFollowObject != null && cursor.GetComponent<BuildingCursor>().cursorFollowObject.tag == "Building" || (cursor.GetComponent<BuildingCursor>().takenObject != null && cursor.GetComponent<BuildingCursor>().takenObject.tag == "Building"))
                    {
                        aButton = "take/place";
                    }
                    else
                    {
                        aButton = "";
                    }
                    // Sell needs a hovered Building that is carried and not flagged
                    // takenRootPrefabNotSellable. The same case with the flag set blanks B, and
                    // any other state offers exit.
                    if (cursor.GetComponent<BuildingCursor>().cursorFollowObject != null && cursor.GetComponent<BuildingCursor>().cursorFollowObject.tag == "Building" && cursor.GetComponent<BuildingCursor>().objectTaken == true && cursor.GetComponent<BuildingCursor>().takenRootPrefabNotSellable == false)
                    {
                        bButton = "sell";
                    }
                    else if (cursor.GetComponent<BuildingCursor>().cursorFollowObject != null && cursor.GetComponent<BuildingCursor>().cursorFollowObject.tag == "Building" && cursor.GetComponent<BuildingCursor>().objectTaken == true && cursor.GetComponent<BuildingCursor>().takenRootPrefabNotSellable == true)
                    {
                        bButton = "";
                    }
                    else
                    {
                        bButton = "exit";
                    }
                    if (cursor.GetComponent<BuildingCursor>().cursorFollowObject != null && cursor.GetComponent<BuildingCursor>().cursorFollowObject.tag == "Building" && cursor.GetComponent<BuildingCursor>().objectTaken == true || (cursor.GetComponent<BuildingCursor>().takenObject != null && cursor.GetComponent<BuildingCursor>().takenObject.tag == "Building" && cursor.GetComponent<BuildingCursor>().objectTaken == true))
                    {
                        // Rotate shows only while a Building is carried, whether it is found
                        // through the hovered or the held reference.
                        yButton = "rotate";
                    }
                    else
                    {
                        yButton = "";
                    }
                    //xButton 2nd
                    if (cursor.GetComponent<BuildingCursor>().buyMode == true)
                    {
                        // Same override as for the hand tool: buy mode turns X into cancel.
                        xButton = "cancel";
                    }
                }

                if (cursor.GetComponent<Cursor>().selectTool == Tools.seller)
                {
                    if (cursor.GetComponent<SellCursor>().cursorFollowObject != null)
                    {
                        aButton = "add/remove";
                    }
                    else
                    {
                        aButton = "";
                    }
                    bButton = "exit";
                    // Y offers sell once at least one object is queued, e.g. a Count of 1 shows it
                    // and 0 blanks it.
                    if (cursor.GetComponent<SellCursor>().objectsToSell.Count != 0)
                    {
                        yButton = "sell";
                    }
                    else
                    {
                        yButton = "";
                    }
                }
            }

        }
        else
        {
            // Outside tool help, the panel is hidden only for the shop or journal; otherwise it
            // keeps its current active state.
            if (shopUI.activeSelf == true || jornalUI.activeSelf == true)
            {
                buttonExplainerUI.SetActive(false);
            }
            // A, B and Y are cleared, but X and Select keep last frame's text unless one of the
            // three menus is open.
            aButton = "";
            bButton = "";
            yButton = "";
            if (preferenceMenuUI.activeSelf == true || shopUI.activeSelf == true || jornalUI.activeSelf == true)
            {
                bButton = "exit";
                xButton = "";
                selectButton = "";
            }
        }
        // Writes all four main labels to the console every frame.
        Debug.Log("aButton:" + aButton + "; bButton:" + bButton + "; xButton:" + xButton + "; yButton:" + yButton);
        // Transform.Find returns null when no direct child has that name, so each of these six
        // children must exist with a Text component or the frame throws.
        buttonExplainerUI.transform.Find("AButton").GetComponent<Text>().text = aButton;
        buttonExplainerUI.transform.Find("BButton").GetComponent<Text>().text = bButton;
        buttonExplainerUI.transform.Find("XButton").GetComponent<Text>().text = xButton;
        buttonExplainerUI.transform.Find("YButton").GetComponent<Text>().text = yButton;
        buttonExplainerUI.transform.Find("SelectButton").GetComponent<Text>().text = selectButton;
        buttonExplainerUI.transform.Find("StartButton").GetComponent<Text>().text = startButton;
    }
}

/*
 * Drives a building cursor that hovers over, picks up, rotates, places, sells and cancels bought
 * objects in the scene. Trigger callbacks detect buildings under the cursor, make the cursor
 * follow and match the size of one once movement input has been idle for half a second, and pick
 * it up on a short A-button pulse; Update then handles placing, rotating, selling and cancelling
 * through button input. A carried object is parented to the cursor, its colliders and navigation
 * obstacles are switched off, and its rootPrefabProperties values move into fields here until it
 * is put down. A child named checkIfPlaceableCollider is sized to the carried object's footprint
 * to detect overlaps, and checkAble2Ground samples the terrain under that footprint before
 * placement. The shop enters through placeInBuyMode and is called back when a bought object is
 * placed or cancelled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.AI;

public class BuildingCursor : MonoBehaviour
{
    /// <summary>
    /// Cursor component on the same object; only its size setting and its detectedObject are read
    /// here.
    /// </summary>
    private Cursor CursorScript;
    /// <summary>
    /// Default x/z scale the cursor returns to whenever it is not following or sized to a building.
    /// </summary>
    private float standartCursorSize;
    /// <summary>
    /// Working scale vector; its y component keeps the value captured in Start because only x and z
    /// are ever overwritten.
    /// </summary>
    private Vector3 CursorSize;
    /// <summary>
    /// Terrain queried with world x/z coordinates, returning a terrain type string that
    /// checkAble2Ground compares with "dryGround", "ground", "grass" and "water".
    /// </summary>
    private TerrainScript groundColor;
    /// <summary>
    /// Working position vector; x and z are taken from the followed object while y comes from the
    /// cursor's own position of the previous frame.
    /// </summary>
    private Vector3 CursorPosition;


    /// <summary>
    /// True while an object is parented to the cursor and being carried.
    /// </summary>
    public bool objectTaken = false;
    /// <summary>
    /// Cleared when the placement collider touches anything other than Ground and set again when
    /// such a contact ends; Update refuses to place while it is false.
    /// </summary>
    private bool allowedToPlace = true;
    /// <summary>
    /// Result of the last terrain check, kept as a field because checkAble2Ground writes it inside
    /// its loop and reads it afterwards.
    /// </summary>
    private bool allowedToGround = false;
    /// <summary>
    /// World y height a carried building is lifted to while it hangs from the cursor.
    /// </summary>
    public float takeHeight = 1f;

    /// <summary>
    /// Building currently overlapped while nothing is carried; littleDelayBeforeFollowObject
    /// compares against it to see whether the cursor is still on the same building.
    /// </summary>
    public GameObject collideObject = null;
    /// <summary>
    /// Last collider touched, reset to the cursor itself when nothing is under it.
    /// </summary>
    public GameObject detectedObject = null;
    /// <summary>
    /// Object being carried; after a put-down, sale or cancel it is set to the cursor's own
    /// GameObject, which the B and X branches use to mean nothing is carried.
    /// </summary>
    public GameObject takenObject = null;
    /// <summary>
    /// Copies of the carried object's rootPrefabProperties, held here because that component is
    /// removed from the object while it is carried and added back on placement.
    /// </summary>
    public string takenRootPrefabName;
    public int takenRootPrefabPrice;
    public bool takenRootPrefabNotSellable;
    /// <summary>
    /// Name, price and sellable flag of the building under the cursor, shown in builderMenuUI; an
    /// empty name means nothing is detected.
    /// </summary>
    public string detectedRootPrefabName;
    public int detectedRootPrefabPrice;
    public bool detectedRootPrefabNotSellable;
    /// <summary>
    /// Building the cursor snaps to and resizes around while not carrying; null means the cursor
    /// moves freely at standard size.
    /// </summary>
    public GameObject cursorFollowObject = null;
    /// <summary>
    /// Timer for leaving a followed building: set when movement input starts, and once 0.5 s pass
    /// with input still held the follow is released. A value of 0 means the timer is not running.
    /// </summary>
    private float startTime = 0;
    private bool alreadyPressed = false;
    /// <summary>
    /// Timer for starting to follow: set when input stops while over a building, and after 0.5 s of
    /// no input the building becomes cursorFollowObject. A value of 0 means not running.
    /// </summary>
    private float followAgainStartTime = 0;
    private bool alreadyExecute = false;


    public GameObject builderMenuUI;
    public GameObject poofFX;


    /// <summary>
    /// True while placing an object handed over by the shop; selling with B is blocked and X
    /// cancels the purchase instead.
    /// </summary>
    public bool buyMode = false;
    public ShopScript shop;


    /// <summary>
    /// Two-phase flags flipped by toggleBetweenTakeAndPlace so the A press that picks an object up
    /// cannot also put it down.
    /// </summary>
    public bool objectReadyToPlace = false;
    public bool objectReadyToTake = true;
    /// <summary>
    /// Short pulse, true for about 0.05 s after an A press, read by OnTriggerStay to start a
    /// pickup.
    /// </summary>
    public bool aButtonPressedDown = false;


    void Start()
    {
        // Captures the initial scale so the cursor's y scale is preserved when x and z are changed
        // later.
        CursorSize = gameObject.transform.localScale;
        CursorScript = gameObject.GetComponent<Cursor>();
        standartCursorSize = CursorScript.standartCursorSizeBuildingCursor;
        // Requires exactly one object tagged "Ground" carrying a TerrainScript; otherwise this
        // line throws and the terrain checks cannot run.
        groundColor = GameObject.FindGameObjectWithTag("Ground").GetComponent<TerrainScript>();
    }

   
    void Update()
    {
        // Following mode: keep the cursor centred on the followed building and sized to it, and
        // let sustained movement input or Q release it.
        if(cursorFollowObject != null && !objectTaken)
        {
            float CursorXZSize;

            // The cursor is square, so it takes the larger of the building's x and z scale; for a
            // building scaled 3 by 5 the cursor becomes 5 by 5.
            if(cursorFollowObject.transform.localScale.x > cursorFollowObject.transform.localScale.z)
            {
                CursorXZSize = cursorFollowObject.transform.localScale.x;
            } else
            {
                CursorXZSize = cursorFollowObject.transform.localScale.z;
            }

            CursorSize.x = CursorXZSize;
            CursorSize.z = CursorXZSize;
            gameObject.transform.localScale = CursorSize;
            CursorPosition.x = cursorFollowObject.transform.position.x;
            CursorPosition.z = cursorFollowObject.transform.position.z;
            gameObject.transform.position = CursorPosition;

            float timeLimit = 0.5f;
            // The release timer starts on the first frame with movement input and is not restarted
            // while the input stays held.
            if (Input.GetAxisRaw("Horizontal") != 0 || Input.GetAxisRaw("Vertical") != 0)
            {
                if (!alreadyPressed)
                {
                    alreadyPressed = true;
                    startTime = Time.time;
                }

            }
            // With input held from t = 2.0, the follow is dropped on the first frame at or after t
            // = 2.5; a shorter tap is cancelled by the reset below when the input returns to zero.
            if ((Time.time - startTime) >= timeLimit && startTime != 0)
            {
                alreadyPressed = false;
                startTime = 0;
                cursorFollowObject = null;
            }

            if (Input.GetAxisRaw("Horizontal") == 0 && Input.GetAxisRaw("Vertical") == 0)
            {
                startTime = 0;
                alreadyPressed= false;

            }

            if(Input.GetKeyDown(KeyCode.Q))
            {
                cursorFollowObject = null;
            }

        } 

        // Refreshes the working position from the transform so the next frame's snapping keeps the
        // cursor's current height.
        CursorPosition = gameObject.transform.position;


        // Carry mode; the two Debug.Log calls run every frame, including a terrain lookup under
        // the cursor.
        if (objectTaken)
        {
            Debug.Log("detect: " + groundColor.checkTerrain(gameObject.transform.position.x, gameObject.transform.position.z));
            Debug.Log("place conditions: " + (allowedToPlace).ToString());
            // Placement needs a fresh A press, no overlap reported by the placement collider, and
            // the take/place toggle to have switched to placing.
            if (Input.GetButtonDown("AButton") && allowedToPlace && objectTaken && objectReadyToPlace)
            {
                // Terrain check over the footprint; if any sampled point is a terrain type the
                // object may not stand on, the halo blinks instead and the object stays carried.
                if(checkAble2Ground("allowedToGround"))
                {
                    Debug.Log("set object down");
                    // Restores the sale data removed at pickup, so the placed object can be
                    // detected, priced and picked up again.
                    rootPrefabProperties newRootPrefabProperties = takenObject.AddComponent<rootPrefabProperties>();
                    newRootPrefabProperties.prefabName = takenRootPrefabName;
                    newRootPrefabProperties.price = takenRootPrefabPrice;
                    newRootPrefabProperties.notSellable = takenRootPrefabNotSellable;
                    takenObject.transform.parent = null; // removing parent
                    // Gravity was turned off at pickup to hold the object at takeHeight; turning
                    // it back on lets it drop onto the terrain.
                    takenObject.GetComponent<Rigidbody>().useGravity = true;
                    // Returns the placement collider to an inactive unit box so it reports no
                    // overlaps while nothing is carried.
                    transform.Find("checkIfPlaceableCollider").GetComponent<BoxCollider>().enabled = false;
                    transform.Find("checkIfPlaceableCollider").transform.localScale = new Vector3(1, 1, 1);
                    transform.Find("checkIfPlaceableCollider").GetComponent<BoxCollider>().size = new Vector3(1, 1, 1);
                    transform.Find("checkIfPlaceableCollider").GetComponent<BoxCollider>().center = new Vector3(0, 0, 0);

                    // Re-enables every collider of the object, including those on children, which
                    // were all switched off at pickup.
                    Collider[] childrenColliders = takenObject.GetComponentsInChildren<Collider>();
                    foreach (Collider col in childrenColliders)
                    {
                        col.enabled = true;
                    }


                    // Objects either have a NavMeshObstacle on the root or a child named
                    // "Obstacles" holding their obstacles; an object with neither makes Find
                    // return null and this line throws.
                    if (takenObject.GetComponent<NavMeshObstacle>() != null)
                    {
                        takenObject.GetComponent<NavMeshObstacle>().enabled = true;
                    } else
                    {
                        takenObject.transform.Find("Obstacles").gameObject.SetActive(true);
                    }

                    takenObject = gameObject;
                    objectTaken = false;
                    transform.Find("checkIfPlaceableCollider").transform.rotation = Quaternion.identity; // reset rotation

                    // The toggle back to taking is skipped only when a bought object allows
                    // repeated placement and the money covers twice its price. With money 100 and
                    // price 40, 100 - 80 = 20 ≥ 0, so the flags stay in the placing state; with
                    // price 60 the result is -20 and the toggle runs once A is released.
                    if (!(buyMode && shop.GetComponent<ShopScript>().selectedObject.repeatedPlacement && (shop.GetComponent<ShopScript>().levelManager.GetComponent<TimeScript>().money
                           - 2 * shop.GetComponent<ShopScript>().selectedObject.price >= 0)))
                    {
                        StartCoroutine(toggleBetweenTakeAndPlace());
                    }



                    gameObject.GetComponent<OpenPreferenceUICursor>().ableToOpenPiMenu = true;

                    // buyMode is cleared before the shop is told the purchase completed.
                    if(buyMode == true)
                    {
                        buyMode = false;
                        shop.handleBuyProcess();
                    }
                    
                }else
                {
                    StartCoroutine(notAllowedToGroundEffect());
                }
                

            }

            // Puts the carried object down without the terrain or overlap checks when this
            // component is found disabled, and returns the flags to the taking state directly.
            if (!GetComponent<BuildingCursor>().enabled)
            {
                Debug.Log("set object down");
                Debug.Log("Now");
                takenObject.transform.parent = null; // removing parent
                takenObject.GetComponent<Rigidbody>().useGravity = true;
                transform.Find("checkIfPlaceableCollider").GetComponent<BoxCollider>().enabled = false;
                transform.Find("checkIfPlaceableCollider").transform.localScale = new Vector3(1, 1, 1);
                transform.Find("checkIfPlaceableCollider").GetComponent<BoxCollider>().size = new Vector3(1, 1, 1);
                transform.Find("checkIfPlaceableCollider").GetComponent<BoxCollider>().center = new Vector3(0, 0, 0);

                Collider[] childrenColliders = takenObject.GetComponentsInChildren<Collider>();
                foreach (Collider col in childrenColliders)
                {
                    col.enabled = true;
                }

                if (takenObject.GetComponent<NavMeshObstacle>() != null)
                {
                    takenObject.GetComponent<NavMeshObstacle>().enabled = true;
                }
                else
                {
                    takenObject.transform.Find("Obstacles").gameObject.SetActive(true);
                }

                objectTaken = false;
                transform.Find("checkIfPlaceableCollider").transform.rotation = Quaternion.identity; // reset rotation
                objectReadyToTake = true;
                objectReadyToPlace = false;
                gameObject.GetComponent<OpenPreferenceUICursor>().ableToOpenPiMenu = true;
            }



        }

        // Y rotates the carried object and the placement collider together by 90 degrees so the
        // overlap footprint matches the new orientation.
        if (Input.GetButtonDown("YButton") && objectTaken)
        {
            takenObject.transform.Rotate(0f, 90f, 0f); // rotates the object
            transform.Find("checkIfPlaceableCollider").Rotate(0f, 90f, 0f);
        }

        // Selling refunds the stored price and needs a carried object that is not flagged
        // unsellable and did not come from the shop in this placement.
        if (Input.GetButtonDown("BButton") && objectTaken && takenObject != gameObject 
            && !takenRootPrefabNotSellable && !buyMode)
        {

            // Money is credited on the TimeScript attached to the object tagged MainCamera.
            GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().money += takenRootPrefabPrice;

            allowedToPlace = true;
            Destroy(takenObject);
            // The effect is spawned as a child of the cursor, so it moves with the cursor
            // afterwards.
            Instantiate(poofFX, gameObject.transform);
            detectedRootPrefabName = "";
            detectedRootPrefabPrice = 0;
            detectedRootPrefabNotSellable = false;
            takenObject = gameObject;
            objectTaken = false;
            transform.Find("checkIfPlaceableCollider").transform.rotation = Quaternion.identity; // reset rotation
            objectReadyToTake = true;
            objectReadyToPlace = false;
            transform.Find("checkIfPlaceableCollider").GetComponent<BoxCollider>().enabled = false;
            transform.Find("checkIfPlaceableCollider").transform.localScale = new Vector3(1, 1, 1);
            transform.Find("checkIfPlaceableCollider").GetComponent<BoxCollider>().size = new Vector3(1, 1, 1);
            transform.Find("checkIfPlaceableCollider").GetComponent<BoxCollider>().center = new Vector3(0, 0, 0);
            // Unity's Halo component has no public scripting type, so its enabled property is set
            // through reflection; this clears any overlap highlight left from carrying.
            GetComponent("Halo").GetType().GetProperty("enabled").SetValue(GetComponent("Halo"), false, null);
            CursorSize.x = standartCursorSize;
            CursorSize.z = standartCursorSize;
            gameObject.transform.localScale = CursorSize;
            detectedObject = this.gameObject;
            gameObject.GetComponent<OpenPreferenceUICursor>().ableToOpenPiMenu = true;

        }

        // Shows the detected object's name and price in the builder menu, with "-" as the price
        // for unsellable objects and for both fields when nothing is detected.
        if(detectedRootPrefabName != "")
        {
            string objectText = "object: " + detectedRootPrefabName;

            string objectCostText;
            if(!detectedRootPrefabNotSellable)
            {
                objectCostText = "obj cost: " + detectedRootPrefabPrice.ToString();
            } else
            {
                objectCostText = "obj cost: -";
            }

            builderMenuUI.transform.Find("object").GetComponent<Text>().text = objectText;
            builderMenuUI.transform.Find("objectCost").GetComponent<Text>().text = objectCostText;
        } else
        {
            string objectText = "object: " + "-";
            string objectCostText = "object cost: " + "-";

            builderMenuUI.transform.Find("object").GetComponent<Text>().text = objectText;
            builderMenuUI.transform.Find("objectCost").GetComponent<Text>().text = objectCostText;
        }

        // X cancels a shop purchase: the carried object is destroyed without a refund here, state
        // is reset as after a sale, and the shop is told through handlecancelBoughtProcess.
        if(Input.GetButtonDown("XButton")  && buyMode && takenObject != gameObject)
        {
            allowedToPlace = true;
            Destroy(takenObject);
            detectedRootPrefabName = "";
            detectedRootPrefabPrice = 0;
            detectedRootPrefabNotSellable = false;
            takenObject = gameObject;
            objectTaken = false;
            transform.Find("checkIfPlaceableCollider").transform.rotation = Quaternion.identity; // reset rotation
            objectReadyToTake = true;
            objectReadyToPlace = false;
            transform.Find("checkIfPlaceableCollider").GetComponent<BoxCollider>().enabled = false;
            transform.Find("checkIfPlaceableCollider").transform.localScale = new Vector3(1, 1, 1);
            transform.Find("checkIfPlaceableCollider").GetComponent<BoxCollider>().size = new Vector3(1, 1, 1);
            transform.Find("checkIfPlaceableCollider").GetComponent<BoxCollider>().center = new Vector3(0, 0, 0);
            GetComponent("Halo").GetType().GetProperty("enabled").SetValue(GetComponent("Halo"), false, null);
            CursorSize.x = standartCursorSize;
            CursorSize.z = standartCursorSize;
            gameObject.transform.localScale = CursorSize;
            detectedObject = this.gameObject;
            gameObject.GetComponent<OpenPreferenceUICursor>().ableToOpenPiMenu = true;
            buyMode = false;
            shop.handlecancelBoughtProcess();
        }

        // Trigger callbacks run before Update in a Unity frame, so while nothing is followed this
        // resets the cursor to standard size after any resize made in OnTriggerStay.
        if (cursorFollowObject == null)
        {
            CursorSize.x = standartCursorSize;
            CursorSize.z = standartCursorSize;
            gameObject.transform.localScale = CursorSize;
            detectedObject = this.gameObject;
        }

        // A press becomes a 0.05 s pulse, long enough to be seen by OnTriggerStay in a physics
        // step while a held button does not keep triggering pickups; a release ends it early.
        if(Input.GetButtonDown("AButton"))
        {
            aButtonPressedDown = true;
            StartCoroutine(setAButtonPressedDownToFalse());
        }

        if(Input.GetButtonUp("AButton"))
        {
            aButtonPressedDown = false;
        }
    }

    /// <summary>
    /// Lets outside code make the cursor follow whatever building the Cursor component already
    /// detects, without waiting for a new trigger entry; the building must carry
    /// rootPrefabProperties or the reads throw.
    /// </summary>
    public void ScriptRestarted()
    {
        GameObject colliderOtherCursorScriptGameObject = this.gameObject.GetComponent<Cursor>().detectedObject;
        CursorPosition = gameObject.transform.position;
        if (GetComponent<BuildingCursor>().enabled && colliderOtherCursorScriptGameObject != null && colliderOtherCursorScriptGameObject.tag == "Building" && !objectTaken)
        {
            cursorFollowObject = colliderOtherCursorScriptGameObject.gameObject;
            detectedRootPrefabName = colliderOtherCursorScriptGameObject.GetComponent<rootPrefabProperties>().prefabName;
            detectedRootPrefabPrice = colliderOtherCursorScriptGameObject.GetComponent<rootPrefabProperties>().price;
            detectedRootPrefabNotSellable = colliderOtherCursorScriptGameObject.GetComponent<rootPrefabProperties>().notSellable;
        }
    }


    /// <summary>
    /// On entering a building the detected info is shown at once, while following starts only after
    /// movement input stops and the cursor is still on that building.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (GetComponent<BuildingCursor>().enabled && other.tag == "Building" && !objectTaken)
        {
            StartCoroutine(littleDelayBeforeFollowObject(other.gameObject));
            detectedRootPrefabName = other.GetComponent<rootPrefabProperties>().prefabName;
            detectedRootPrefabPrice = other.GetComponent<rootPrefabProperties>().price;
            detectedRootPrefabNotSellable = other.GetComponent<rootPrefabProperties>().notSellable;
        }  
    }

    /// <summary>
    /// Runs for every collider the cursor overlaps on each physics step, handling the follow timer
    /// and pickup while over a building and the overlap check while carrying.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (GetComponent<BuildingCursor>().enabled)
        {
            if(other.tag == "Building" && !objectTaken)
            {
                collideObject = other.gameObject;
            }

            detectedObject = other.gameObject;
            if (other.tag == "Building" && !objectTaken)
            {

                // Same square sizing as in Update: the larger of the building's x and z scale is
                // used for both cursor axes.
                if(other.transform.localScale.x >= other.transform.localScale.z)
                {
                    CursorSize.x = other.transform.localScale.x;
                    CursorSize.z = other.transform.localScale.x;
                } else
                {
                    CursorSize.x = other.transform.localScale.z;
                    CursorSize.z = other.transform.localScale.z;
                }
                gameObject.transform.localScale = CursorSize;

                float timeLimit = 0.5f;
                // The follow timer starts once when input stops and is cleared whenever input
                // resumes, so following needs 0.5 s of continuous stillness over the building.
                if (Input.GetAxisRaw("Horizontal") == 0 && Input.GetAxisRaw("Vertical") == 0 && !alreadyExecute) // Every time the player doesn't move
                {
                    followAgainStartTime = Time.time;
                    alreadyExecute = true;
                }

                if ((Time.time - followAgainStartTime) >= timeLimit && followAgainStartTime != 0)
                {
                    alreadyExecute = false;
                    followAgainStartTime = 0;

                    if (cursorFollowObject == null)
                    {
                        cursorFollowObject = other.gameObject;
                    }
                }

                if (Input.GetAxisRaw("Horizontal") != 0 || Input.GetAxisRaw("Vertical") != 0)
                {
                    followAgainStartTime = 0;
                    alreadyExecute = false;

                }

                // Pickup needs the A pulse, nothing carried, the flags in the taking state and the
                // cursor already following a building.
                if (other.tag == "Building" && aButtonPressedDown && !objectTaken && objectReadyToTake && cursorFollowObject != null)
                {
                    bool isMoveable = false;

                    // A house can only be moved while both of its animal lists are empty; other
                    // buildings are always moveable.
                    if(other.GetComponent<HouseScript>() != null)
                    {
                        if(other.GetComponent<HouseScript>().loveAnimalsInTheHouse.Count <= 0 && other.GetComponent<HouseScript>().sleepAnimalsInTheHouse.Count <= 0)
                        {
                            isMoveable = true;
                        }
                    } else
                    {
                        isMoveable = true;
                    }

                    if(isMoveable)
                    {
                        takenObject = other.gameObject;
                        objectTaken = true;
                        // The flags flip to placing only after A is released, so this same press
                        // cannot place the object again.
                        StartCoroutine(toggleBetweenTakeAndPlace());
                        transform.Find("checkIfPlaceableCollider").GetComponent<BoxCollider>().enabled = true; // taken object, before "takenObject.transform.parent = gameObject.transform;"
                        // The placement collider is a child of the cursor, so its local scale is
                        // divided by the cursor's scale and multiplied by the object's. With
                        // cursor x scale 4 and object x scale 2, local x is 0.25 × 2 = 0.5, giving
                        // a world x scale of 2, the object's own.
                        transform.Find("checkIfPlaceableCollider").transform.localScale = new Vector3(1 / gameObject.transform.localScale.x,
                            1, 1 / gameObject.transform.localScale.z);
                        transform.Find("checkIfPlaceableCollider").transform.localScale = new Vector3(
                                                        transform.Find("checkIfPlaceableCollider").transform.localScale.x * takenObject.transform.localScale.x,
                                                        1, transform.Find("checkIfPlaceableCollider").transform.localScale.z * takenObject.transform.localScale.z);

                        // Grid-placed objects get a footprint shrunk to 80 %, so a 5-unit box
                        // checks only 4 units and neighbours on adjacent grid cells do not count
                        // as overlaps.
                        if(!takenObject.GetComponent<ObjectScript>().gridPlacement)
                        {
                            transform.Find("checkIfPlaceableCollider").GetComponent<BoxCollider>().size = new Vector3(
                          takenObject.GetComponent<BoxCollider>().size.x, 1, takenObject.GetComponent<BoxCollider>().size.z);
                        } else if (takenObject.GetComponent<ObjectScript>().gridPlacement)
                        {
                            transform.Find("checkIfPlaceableCollider").GetComponent<BoxCollider>().size = new Vector3(
                          takenObject.GetComponent<BoxCollider>().size.x *0.8f, 1, takenObject.GetComponent<BoxCollider>().size.z *0.8f);
                        }

                        transform.Find("checkIfPlaceableCollider").GetComponent<BoxCollider>().center = new Vector3(
                            takenObject.GetComponent<BoxCollider>().center.x, 0, takenObject.GetComponent<BoxCollider>().center.z);

                        transform.Find("checkIfPlaceableCollider").localRotation = takenObject.transform.localRotation;
                        // Disables the object's own colliders so they neither block the cursor's
                        // trigger checks nor count as overlaps while it is carried.
                        Collider[] childrenColliders = takenObject.GetComponentsInChildren<Collider>();
                        foreach (Collider col in childrenColliders)
                        {
                            col.enabled = false;
                        }

                        if (takenObject.GetComponent<NavMeshObstacle>() != null)
                        {
                            takenObject.GetComponent<NavMeshObstacle>().enabled = false;
                        }
                        else
                        {
                            takenObject.transform.Find("Obstacles").gameObject.SetActive(false);
                        }

                        // Centres the cursor on the object, then the object on the cursor, so
                        // parenting leaves no x/z offset between them.
                        gameObject.transform.position = new Vector3(takenObject.transform.position.x, gameObject.transform.position.y, // refresh Position of Cursor
                takenObject.transform.position.z);
                        takenObject.transform.position = gameObject.transform.position;
                        takenObject.transform.parent = gameObject.transform; // parenting selected object
                        if (takenObject.tag == "Building")
                        {
                            takenObject.transform.position = new Vector3(takenObject.transform.position.x, takeHeight, takenObject.transform.position.z);
                            takenObject.GetComponent<Rigidbody>().useGravity = false;
                        }
                        takenRootPrefabName = takenObject.GetComponent<rootPrefabProperties>().prefabName;
                        takenRootPrefabPrice = takenObject.GetComponent<rootPrefabProperties>().price;
                        takenRootPrefabNotSellable = takenObject.GetComponent<rootPrefabProperties>().notSellable;

                        // The sale data lives in the fields above while carried and is added back
                        // as a new component on placement.
                        Destroy(takenObject.GetComponent<rootPrefabProperties>());

                        gameObject.GetComponent<OpenPreferenceUICursor>().ableToOpenPiMenu = false;
                    }else
                    {
                        Debug.Log("Building not moveable");
                    }

                }


            }



            // Overlap check for the carried footprint: any contact other than Ground or the
            // carried object marks the spot blocked and lights the halo. Because the check only
            // runs while allowedToPlace is true, a later Ground contact cannot clear a block; only
            // OnTriggerExit does.
            if (transform.Find("checkIfPlaceableCollider").GetComponent<BoxCollider>().enabled && allowedToPlace && other.gameObject != takenObject) 
            {
                if (other.tag != "Ground")
                {
                    
                        allowedToPlace = false;

                    Debug.Log("collid");
                    GetComponent("Halo").GetType().GetProperty("enabled").SetValue(GetComponent("Halo"), true, null);
                }
                else
                {
                    allowedToPlace = true;
                }
            }  
        }
    }

    void OnTriggerExit(Collider other)
    {

        // Clearing collideObject here stops a pending littleDelayBeforeFollowObject from attaching
        // to the building just left.
        if (other.tag == "Building" && !objectTaken)
        {
            collideObject = null;
        }

        detectedObject = this.gameObject;
        if (!GetComponent<BuildingCursor>().enabled)
        {
            return;
        }
        if (other.tag == "Building"  && !objectTaken)
        {
            CursorSize.x = standartCursorSize;
            CursorSize.z = standartCursorSize;
            gameObject.transform.localScale = CursorSize;
            detectedObject = this.gameObject;
            detectedRootPrefabName = "";
            detectedRootPrefabPrice = 0;
            detectedRootPrefabNotSellable = false;
        }


        // While carrying, the end of a non-Ground contact reopens placement and switches the halo
        // off; leaving Ground blocks placement.
        if (transform.Find("checkIfPlaceableCollider").GetComponent<BoxCollider>().enabled)
        {
            if (other.tag != "Ground" )
            {
                allowedToPlace = true;

                Debug.Log("collid");
                GetComponent("Halo").GetType().GetProperty("enabled").SetValue(GetComponent("Halo"), false, null);
            } else
            {
                allowedToPlace = false;
            }

        }


    }

    /// <summary>
    /// Samples the terrain at the cursor centre and at the four corners of the placement collider's
    /// world bounds and checks each against the carried object's ObjectScript terrain flags. For
    /// bounds 4 by 2 with the cursor at (10, 5), the corners are (8, 4), (12, 4), (8, 6) and (12,
    /// 6).
    /// </summary>
    private bool checkAble2Ground(string request)
    {
        float lenghtColliderBox = transform.Find("checkIfPlaceableCollider").GetComponent<Collider>().bounds.size.x;
        float widthColliderBox = transform.Find("checkIfPlaceableCollider").GetComponent<Collider>().bounds.size.z;

        string groundMiddle = groundColor.checkTerrain(gameObject.transform.position.x, gameObject.transform.position.z);
        string groundLeftNear = groundColor.checkTerrain(gameObject.transform.position.x - lenghtColliderBox / 2, gameObject.transform.position.z - widthColliderBox / 2);
        string groundRightNear = groundColor.checkTerrain(gameObject.transform.position.x + lenghtColliderBox / 2, gameObject.transform.position.z - widthColliderBox / 2);
        string groundLeftFar = groundColor.checkTerrain(gameObject.transform.position.x - lenghtColliderBox / 2, gameObject.transform.position.z + widthColliderBox / 2);
        string groundRightFar = groundColor.checkTerrain(gameObject.transform.position.x + lenghtColliderBox / 2, gameObject.transform.position.z + widthColliderBox / 2);
        string[] groundTypes = new string[] { groundMiddle, groundLeftNear, groundRightNear, groundLeftFar, groundRightFar };
        bool ableToDryGround = takenObject.gameObject.GetComponent<ObjectScript>().ableToDryground;
        bool ableToGround = takenObject.gameObject.GetComponent<ObjectScript>().ableToGround;
        bool ableToGrass = takenObject.gameObject.GetComponent<ObjectScript>().ableToGrass;
        bool ableToWater = takenObject.gameObject.GetComponent<ObjectScript>().ableToWater;
        Debug.Log((ableToDryGround.ToString()) + (ableToGround.ToString()) + (ableToGrass.ToString()) + (ableToWater.ToString()));
        // The first forbidden terrain type stops the loop with false; if none is found the last
        // sample leaves true. Terrain strings outside the four names are treated as allowed.
        foreach (string  groundType in groundTypes)
        {
            if (!ableToDryGround && groundType == "dryGround" || !ableToGround && groundType == "ground" || !ableToGrass && groundType == "grass" || !ableToWater && groundType == "water")
            {
                Debug.Log("not allowed");
                allowedToGround = false;
                break;
            } else
            {
                Debug.Log("allowed!");
                allowedToGround = true;
                continue;
            }
            

        }

        // Only the request "allowedToGround" returns the result; any other string returns false.
        if(request == "allowedToGround")
        {
            if (allowedToGround)
            {
                return true;
            }
            else
            {
                return false;
            }
        } else
        {
            return false;
        }
    }


    /// <summary>
    /// Entry point for the shop: takes a freshly bought object straight into carry mode already in
    /// the placing state, so the next A press can place it.
    /// </summary>
    public void placeInBuyMode(GameObject objectToSell)
    {
        buyMode = true;

        takenObject = objectToSell.gameObject;
        objectTaken = true;
        objectReadyToTake = false;
        objectReadyToPlace = true;
        // The object is also set as followed; Update's following block needs nothing carried, so
        // it does not move the cursor during carrying.
        cursorFollowObject = objectToSell;

        float CursorXZSize;

        if (cursorFollowObject.transform.localScale.x > cursorFollowObject.transform.localScale.z)
        {
            CursorXZSize = cursorFollowObject.transform.localScale.x;
        } else
        {
            CursorXZSize = cursorFollowObject.transform.localScale.z;
        }

        CursorSize.x = CursorXZSize;
        CursorSize.z = CursorXZSize;
        gameObject.transform.localScale = CursorSize;

        transform.Find("checkIfPlaceableCollider").GetComponent<BoxCollider>().enabled = true; // taken object, before "takenObject.transform.parent = gameObject.transform;"
            Debug.Log("localScale" + gameObject.transform.localScale);
            // Same footprint sizing as a normal pickup: cursor scale divided out, object scale
            // multiplied in, and 80 % size for grid placement.
            transform.Find("checkIfPlaceableCollider").transform.localScale = new Vector3(1 / gameObject.transform.localScale.x,
                1, 1 / gameObject.transform.localScale.z);
            transform.Find("checkIfPlaceableCollider").transform.localScale = new Vector3(
                                            transform.Find("checkIfPlaceableCollider").transform.localScale.x * takenObject.transform.localScale.x,
                                            1, transform.Find("checkIfPlaceableCollider").transform.localScale.z * takenObject.transform.localScale.z);



            if (!takenObject.GetComponent<ObjectScript>().gridPlacement)
            {
                transform.Find("checkIfPlaceableCollider").GetComponent<BoxCollider>().size = new Vector3(
              takenObject.GetComponent<BoxCollider>().size.x, 1, takenObject.GetComponent<BoxCollider>().size.z);
            }
            else if (takenObject.GetComponent<ObjectScript>().gridPlacement)
            {
                transform.Find("checkIfPlaceableCollider").GetComponent<BoxCollider>().size = new Vector3(
              takenObject.GetComponent<BoxCollider>().size.x * 0.8f, 1, takenObject.GetComponent<BoxCollider>().size.z * 0.8f);
            }

            transform.Find("checkIfPlaceableCollider").GetComponent<BoxCollider>().center = new Vector3(
                takenObject.GetComponent<BoxCollider>().center.x, 0, takenObject.GetComponent<BoxCollider>().center.z);
            if(objectToSell.GetComponent<ObjectScript>().gridPlacement)
        {
            // Snaps the cursor by subtracting the remainder of each coordinate; with x = 7.3 and
            // grid size 2 the remainder is 1.3 and x becomes 6. C# % keeps the sign of the
            // dividend, so negative coordinates snap toward zero.
            transform.position = new Vector3(transform.position.x - transform.position.x % objectToSell.GetComponent<ObjectScript>().xGridSize, transform.position.y,
                transform.position.z - transform.position.z % objectToSell.GetComponent<ObjectScript>().zGridSize); // soll immer auf das Raster zeigen
            Debug.Log("PositionBuildingCursor: " + transform.position);
        }

        Collider[] childrenColliders = takenObject.GetComponentsInChildren<Collider>();
        foreach (Collider col in childrenColliders)
        {
            col.enabled = false;
        }

        if (takenObject.GetComponent<NavMeshObstacle>() != null)
        {
            takenObject.GetComponent<NavMeshObstacle>().enabled = false;
        }
        else
        {
            takenObject.transform.Find("Obstacles").gameObject.SetActive(false);
        }


        // The cursor is not first moved onto the object here; the object is moved to the cursor's
        // possibly snapped position before being parented.
        takenObject.transform.position = gameObject.transform.position;
        takenObject.transform.parent = gameObject.transform; // parenting selected object


        if (takenObject.tag == "Building")
        {
            takenObject.transform.position = new Vector3(takenObject.transform.position.x, takeHeight, takenObject.transform.position.z);
            takenObject.GetComponent<Rigidbody>().useGravity = false;
        }

        takenRootPrefabName = takenObject.GetComponent<rootPrefabProperties>().prefabName;
            takenRootPrefabPrice = takenObject.GetComponent<rootPrefabProperties>().price;
            takenRootPrefabNotSellable = takenObject.GetComponent<rootPrefabProperties>().notSellable;

            Destroy(takenObject.GetComponent<rootPrefabProperties>());

            gameObject.GetComponent<OpenPreferenceUICursor>().ableToOpenPiMenu = false;
    }


    /// <summary>
    /// Waits until A is released, then swaps the take and place flags; if neither flag is set,
    /// nothing changes.
    /// </summary>
    private IEnumerator toggleBetweenTakeAndPlace()
    {
        while (Input.GetButton("AButton"))
        {
            yield return null;
        }

        if (objectReadyToPlace)
        {
            objectReadyToPlace = false;
            objectReadyToTake = true;
        }
        else if (objectReadyToTake)
        {
            objectReadyToPlace = true;
            objectReadyToTake = false;
        }
    }

    /// <summary>
    /// Ends the pulse started in Update even while A is still held.
    /// </summary>
    private IEnumerator setAButtonPressedDownToFalse()
    {
        yield return new WaitForSeconds(0.05f);
        aButtonPressedDown = false;
    }

    /// <summary>
    /// Waits until movement input stops, then follows the building only if the cursor is still on
    /// the same one and not already following something.
    /// </summary>
    private IEnumerator littleDelayBeforeFollowObject(GameObject preDetectedObject)
    {
        while(Input.GetAxisRaw("Horizontal") != 0 || Input.GetAxisRaw("Vertical") != 0)
        {
            yield return null;
        }

        if (preDetectedObject == collideObject && cursorFollowObject == null)
        {
            cursorFollowObject = collideObject;
        }


    }

    /// <summary>
    /// Blinks the halo twice over 0.5 s, in steps of 0.125 s, to signal that the terrain does not
    /// allow the object there.
    /// </summary>
    private IEnumerator notAllowedToGroundEffect()
    {
        var halo = gameObject.GetComponent("Halo");
        halo.GetType().GetProperty("enabled").SetValue(GetComponent("Halo"), true, null);
        yield return new WaitForSeconds(0.125f);
        halo.GetType().GetProperty("enabled").SetValue(GetComponent("Halo"), false, null);
        yield return new WaitForSeconds(0.125f);
        halo.GetType().GetProperty("enabled").SetValue(GetComponent("Halo"), true, null);
        yield return new WaitForSeconds(0.125f);
        halo.GetType().GetProperty("enabled").SetValue(GetComponent("Halo"), false, null);
        yield return new WaitForSeconds(0.125f);

    }
}

/*
 * Drives a hand cursor that snaps to nearby interactive objects. The player can pick them up,
 * carry them, set them down or plant them where the terrain allows, feed them into product
 * entries, and give animals commands. The trigger callbacks decide what the cursor is over and
 * perform pickups. Update reacts to button presses for snapping, placement, planting, animal
 * commands and cancels. The fields objectTaken, takenObject, cursorFollowObject and the two
 * readiness flags are shared between these paths, and coroutines flip readiness only after A is
 * released so one press cannot both take and place. The child "checkIfPlaceableCollider" is
 * resized to the held object's footprint on pickup and reset to a disabled unit box after every
 * drop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Expects the components Cursor, OpenPreferenceUICursor and a Halo on the same object, plus a
/// child named checkIfPlaceableCollider with a BoxCollider. Each is fetched without a null check,
/// so a missing one throws where it is first used.
/// </summary>
public class HandCursor : MonoBehaviour
{
    /// <summary>
    /// Read in Start for the default size and in ScriptRestarted for what that component detected.
    /// </summary>
    Cursor CursorScript;
    /// <summary>
    /// Default x and z width, used whenever nothing is followed or held.
    /// </summary>
    float standartCursorSize;

    /// <summary>
    /// Working copy of the cursor's local scale; only x and z are changed, so y keeps the value
    /// captured in Start.
    /// </summary>
    Vector3 CursorSize;
    /// <summary>
    /// TerrainScript of the object tagged Ground; the string that its checkTerrain(x, z) returns
    /// drives every placement check.
    /// </summary>
    TerrainScript groundColor;

    /// <summary>
    /// World height that held Items and Seeds are lifted to; plain Objects keep the cursor's own
    /// height.
    /// </summary>
    public float takeHeight = 1f;
    /// <summary>
    /// Cleared while the placement probe overlaps anything other than Ground or the held object;
    /// set-down and planting both need it true.
    /// </summary>
    bool allowedToPlace = true;
    /// <summary>
    /// animalCursor1 and animalCursor2 mark the two steps of an animal command: true/false waits
    /// for an animal to be chosen, false/true waits for its target.
    /// </summary>
    public bool animalCursor1 = true;
    /// <summary>
    /// True from pickup until the object is set down, pressed, planted or cancelled.
    /// </summary>
    public bool objectTaken = false;
    /// <summary>
    /// Last results of checkAble2Ground; these values persist between calls.
    /// </summary>
    bool allowedToGround = false;
    /// <summary>
    /// objectReadyToTake and objectReadyToPlace alternate. toggleBetweenTakeAndPlace swaps them
    /// once A is released, so pickup needs the first and set-down needs the second.
    /// </summary>
    public bool objectReadyToTake = true;
    /// <summary>
    /// Last interactive object seen in OnTriggerStay while empty-handed;
    /// littleDelayBeforeFollowObject compares against it before snapping.
    /// </summary>
    public GameObject collideObject = null;
    /// <summary>
    /// What the cursor currently touches, or this cursor itself when nothing is; the animal command
    /// reads it as the target.
    /// </summary>
    public GameObject detectedObject = null;

    /// <summary>
    /// x and z are copied from snap targets, and y is refreshed from the transform in every Update.
    /// </summary>
    Vector3 CursorPosition;
    /// <summary>
    /// Held object. After most drops it is set to this cursor rather than null, and the X cancel
    /// check tests for exactly that.
    /// </summary>
    public GameObject takenObject = null;
    /// <summary>
    /// Copy of the held object's rootPrefabProperties, which is removed on pickup and re-added from
    /// these values on set-down. The name is also passed to FruitPressScript.Operate.
    /// </summary>
    public string takenRootPrefabName = null;
    public int takenRootPrefabPrice = 0;
    public bool takenRootPrefabNotSellable = false;

    /// <summary>
    /// Object the cursor is snapped to. It is set after a short still period and released after 0.2
    /// s of held movement input.
    /// </summary>
    public GameObject cursorFollowObject = null;
    /// <summary>
    /// Product entry trigger touched while holding; the cursor stays on it until moved away or the
    /// press succeeds.
    /// </summary>
    public GameObject cursorFollowProductEntery = null;
    /// <summary>
    /// startTime 0 means no movement timer is running; alreadyPressed stops the timer from being
    /// restarted every frame.
    /// </summary>
    float startTime = 0;
    bool alreadyPressed = false;

    /// <summary>
    /// Timer and guard for the 0.5 s stillness wait in OnTriggerStay, where 0 again means not
    /// running.
    /// </summary>
    float followAgainStartTime = 0;
    bool alreadyExecute = false;

    bool plantAllowedToGround = false;

    /// <summary>
    /// Set while snapped to an enabled animal with empty hands, and cleared when the cursor leaves
    /// it.
    /// </summary>
    public bool animalCursor = false;
    public bool animalCursor2 = false;
    /// <summary>
    /// Blocks pickups while an animal target is being chosen and for one second after the command.
    /// </summary>
    public bool animalCursorActive = false;
    /// <summary>
    /// selectedGameObject1 is the commanded animal. Once a target is chosen, exactly one of
    /// selectedGameObject2 and selectedGameObjectPosition2 is non-null.
    /// </summary>
    public GameObject selectedGameObject1;
    public GameObject selectedGameObject2;
    public Transform selectedGameObjectPosition2;

    /// <summary>
    /// Instantiated when an animal is selected and told to follow it.
    /// </summary>
    public GameObject animalCursorPrefab;

    /// <summary>
    /// Effect spawned at the cursor after planting, rotated -90 degrees about x.
    /// </summary>
    public GameObject groundFX;

    /// <summary>
    /// Set by placeInBuyMode. A successful set-down, plant or product press then calls
    /// shop.handleBuyProcess, while X calls shop.handlecancelBoughtProcess instead.
    /// </summary>
    public bool buyMode = false;

    public ShopScript shop;

    public bool objectReadyToPlace = false;

    /// <summary>
    /// True for 0.05 s after each A press. GetButtonDown is visible for one frame only, so this
    /// window lets OnTriggerStay, which runs on the physics step, still see the press.
    /// </summary>
    public bool aButtonPressedDown = false;
    // Use this for initialization
    void Start()
    {
        // Captured first so y stays as authored when x and z are rewritten later.
        CursorSize = transform.localScale;
        CursorScript = gameObject.GetComponent<Cursor>();
        standartCursorSize = CursorScript.standartCursorSize;
        groundColor = GameObject.FindGameObjectWithTag("Ground").GetComponent<TerrainScript>();

    }

    // Update is called once per frame
    void Update()
    {
        #region cursorFollowObjectMovaing

        // Snapping: while following an object with empty hands, the cursor matches its x/z
        // position and takes its larger horizontal scale on both axes. For example, a scale of (2,
        // 1, 3) gives a cursor 3 wide on x and on z.
        if (cursorFollowObject != null && !objectTaken)
        {
            float largerScale;

            if (cursorFollowObject.transform.localScale.x > cursorFollowObject.transform.localScale.z)
            {
                largerScale = cursorFollowObject.transform.localScale.x;
            }
            else
            {
                largerScale = cursorFollowObject.transform.localScale.z;
            }
            CursorSize.x = largerScale;
            CursorSize.z = largerScale;
            transform.localScale = CursorSize;

            CursorPosition.x = cursorFollowObject.transform.position.x;
            CursorPosition.z = cursorFollowObject.transform.position.z;
            transform.position = CursorPosition;

            // Movement held for 0.2 s releases the snap. A shorter tap is forgotten when both axes
            // return to zero, so the cursor stays on the object.
            float repeatDelay = 0.2f;

            if (Input.GetAxisRaw("Horizontal") != 0 || Input.GetAxisRaw("Vertical") != 0)
            {
                if (!alreadyPressed)
                {
                    alreadyPressed = true;
                    startTime = Time.time;
                }
            }

            // The startTime != 0 test stops an idle timer from firing, since Time.time - 0 would
            // always exceed the delay.
            if (Time.time - startTime >= repeatDelay && startTime != 0)
            {
                alreadyPressed = false;
                startTime = 0;
                cursorFollowObject = null;
            }

            if (Input.GetAxisRaw("Horizontal") == 0 && Input.GetAxisRaw("Vertical") == 0)
            {
                startTime = 0;
                alreadyPressed = false;
            }
        }

        #endregion

        #region cursorFollowProductEntery

        // While holding an Item over a product entry, the halo is hidden and the cursor is pinned
        // to the entry. The same 0.2 s movement rule releases it and turns the halo back on.
        if (cursorFollowProductEntery != null && objectTaken && takenObject != null && takenObject.tag == "Item")
        {
            // Halo has no public script type, so it is fetched by name and toggled through
            // Behaviour.enabled.
            var h = (Behaviour)GetComponent("Halo");

            h.enabled = false;

            CursorPosition.x = cursorFollowProductEntery.transform.position.x;
            CursorPosition.z = cursorFollowProductEntery.transform.position.z;
            transform.position = CursorPosition;

            float repeatDelay = 0.2f;

            if (Input.GetAxisRaw("Horizontal") != 0 || Input.GetAxisRaw("Vertical") != 0)
            {
                if (!alreadyPressed)
                {
                    alreadyPressed = true;
                    startTime = Time.time;
                }
            }

            if (Time.time - startTime >= repeatDelay && startTime != 0)
            {
                alreadyPressed = false;
                startTime = 0;
                h.enabled = true;
                cursorFollowProductEntery = null;
            }

            if (Input.GetAxisRaw("Horizontal") == 0 && Input.GetAxisRaw("Vertical") == 0)
            {
                startTime = 0;
                alreadyPressed = false;
            }

            // Operate receives the held item's prefab name. Only when it returns true is the item
            // consumed and the cursor reset to empty hands, using the same reset that follows a
            // set-down.
            if (Input.GetButtonDown("AButton") && cursorFollowProductEntery.GetComponent<FruitPressScript>().Operate(takenRootPrefabName))
            {
                Destroy(takenObject);

                transform.Find("checkIfPlaceableCollider").GetComponent<BoxCollider>().enabled = false;
                transform.Find("checkIfPlaceableCollider").transform.localScale = new Vector3(1, 1, 1);
                transform.Find("checkIfPlaceableCollider").GetComponent<BoxCollider>().size = new Vector3(1, 1, 1);
                transform.Find("checkIfPlaceableCollider").GetComponent<BoxCollider>().center = new Vector3(0, 0, 0);

                // Empty hands are represented by the cursor itself rather than null.
                takenObject = gameObject;
                objectTaken = false;

                // Once A is released, swaps the readiness flags so the next press takes instead of
                // places.
                StartCoroutine(toggleBetweenTakeAndPlace());

                cursorFollowProductEntery = null;

                gameObject.GetComponent<OpenPreferenceUICursor>().ableToOpenPiMenu = true;

                if (buyMode == true)
                {
                    shop.handleBuyProcess();
                    buyMode = false;
                }
            }

        }

        #endregion

        Debug.Log("Hand");
        // Saved here so planting can move the cursor back after temporarily lowering it to y = 0.
        CursorPosition = transform.position;


        // With empty hands, A on a SpecialOperationElement calls its Operate method through
        // SendMessage.
        if (cursorFollowObject != null && objectTaken == false && cursorFollowObject.tag == "SpecialOperationElement" &&
            Input.GetButtonDown("AButton"))
        {
            cursorFollowObject.SendMessage("Operate");
        }


        // A on a Character starts its speech only while its speak bubble is hidden, so repeated
        // presses do not restart it.
        if (cursorFollowObject != null && objectTaken == false && cursorFollowObject.tag == "Character" &&
            Input.GetButtonDown("AButton") && !cursorFollowObject.GetComponent<CharacterScript>().speakBubble.activeSelf)
        {
            cursorFollowObject.GetComponent<CharacterScript>().Speak();
        }


        // takenObject must be a real object here, since its transform is read at once.
        if (objectTaken == true)
        {
            Vector3 takePosition = takenObject.transform.position;



            Debug.Log("detect: " + groundColor.checkTerrain(transform.position.x, transform.position.z));
            //set down
            if (Input.GetButtonDown("AButton") && allowedToPlace == true && objectTaken == true && objectReadyToPlace == true)
            {
                // Set-down needs A, a free footprint, objectReadyToPlace and accepted terrain at
                // all five sample points. objectReadyToPlace is what stops the press that took the
                // object from placing it in the same frame.
                if (checkAble2Ground("allowedToGround") == true)
                {

                    Debug.Log("set object down");

                    takePosition.y = 0;

                    // Restores the rootPrefabProperties that pickup removed, using the stashed
                    // values.
                    var newRootPrefabProperties = takenObject.AddComponent<rootPrefabProperties>();
                    newRootPrefabProperties.prefabName = takenRootPrefabName;
                    newRootPrefabProperties.price = takenRootPrefabPrice;
                    newRootPrefabProperties.notSellable = takenRootPrefabNotSellable;

                    // Unparented with gravity on, but with x/z position and all rotation frozen,
                    // so it can only fall straight down.
                    takenObject.transform.parent = null;
                    takenObject.GetComponent<Rigidbody>().useGravity = true;
                    takenObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;

                    // Returns the placement probe to a disabled unit box so it stops flagging
                    // overlaps.
                    transform.Find("checkIfPlaceableCollider").GetComponent<BoxCollider>().enabled = false;
                    transform.Find("checkIfPlaceableCollider").transform.localScale = new Vector3(1, 1, 1);
                    transform.Find("checkIfPlaceableCollider").GetComponent<BoxCollider>().size = new Vector3(1, 1, 1);
                    transform.Find("checkIfPlaceableCollider").GetComponent<BoxCollider>().center = new Vector3(0, 0, 0);

                    // Colliders and the NavMeshObstacle were disabled on pickup. Re-enabling them
                    // lets the cursor detect the object again and makes navigation agents treat it
                    // as an obstacle.
                    foreach (Collider c in takenObject.GetComponents<Collider>())
                    {
                        c.enabled = true;
                    }

                    takenObject.GetComponent<NavMeshObstacle>().enabled = true;


                    takenObject = this.gameObject;
                    objectTaken = false;

                    StartCoroutine(toggleBetweenTakeAndPlace());

                    this.gameObject.GetComponent<OpenPreferenceUICursor>().ableToOpenPiMenu = true;

                    //buyMode
                    if (buyMode == true)
                    {
                        shop.handleBuyProcess();
                        buyMode = false;
                    }

                }
                else
                {
                    // Rejected terrain only blinks the halo; nothing else changes, so the object
                    // stays held.
                    StartCoroutine(notAllowedToGroundEffect());
                }

            }

            // Forced drop while this component is disabled: the same physics and probe reset as a
            // set-down, but it skips the terrain check and sets the readiness flags directly
            // instead of waiting for A to be released.
            if (this.gameObject.GetComponent<HandCursor>().enabled == false)
            {

                Debug.Log("set object down");

                takePosition.y = 0;

                Debug.Log("Now");

                takenObject.transform.parent = null;
                takenObject.GetComponent<Rigidbody>().useGravity = true;
                takenObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;

                transform.Find("checkIfPlaceableCollider").GetComponent<BoxCollider>().enabled = false;
                transform.Find("checkIfPlaceableCollider").transform.localScale = new Vector3(1, 1, 1);
                transform.Find("checkIfPlaceableCollider").GetComponent<BoxCollider>().size = new Vector3(1, 1, 1);
                transform.Find("checkIfPlaceableCollider").GetComponent<BoxCollider>().center = new Vector3(0, 0, 0);

                foreach (Collider c in takenObject.GetComponents<Collider>())
                {
                    c.enabled = true;
                }

                takenObject.GetComponent<NavMeshObstacle>().enabled = true;

                objectTaken = false;
                objectReadyToTake = true;
                objectReadyToPlace = false;

                this.gameObject.GetComponent<OpenPreferenceUICursor>().ableToOpenPiMenu = true;
            }


            //seed set down 
            if (Input.GetButton("BButton") && takenObject.tag == "Seed" && allowedToPlace == true)
            {
                // Planting uses GetButton, so holding B retries every frame. Besides a free
                // footprint, only the SeedScript terrain flags decide the result.
                if (checkAble2Ground("plantAllowedToGround") == true)
                {
                    Debug.Log("Pflanze wird eingepflanzt");


                    GameObject plant = takenObject.gameObject.GetComponent<SeedScript>().plant;
                    // plantPosition is the cursor's own transform, so this lowers the cursor
                    // itself to y = 0 for the spawn; it is moved back to the saved CursorPosition
                    // after the effect is spawned.
                    Transform plantPosition = this.gameObject.transform;
                    plantPosition.transform.position = new Vector3(this.gameObject.transform.position.x, 0, this.gameObject.transform.position.z);
                    Instantiate(plant, plantPosition.position, plantPosition.rotation);

                    Destroy(takenObject);
                    // Spawned at the lowered cursor position, so the effect sits on the ground.
                    Instantiate(groundFX, this.gameObject.transform.position, Quaternion.Euler(new Vector3(-90, 0, 0)));

                    transform.position = CursorPosition;

                    transform.Find("checkIfPlaceableCollider").GetComponent<BoxCollider>().enabled = false;
                    transform.Find("checkIfPlaceableCollider").transform.localScale = new Vector3(1, 1, 1);
                    transform.Find("checkIfPlaceableCollider").GetComponent<BoxCollider>().size = new Vector3(1, 1, 1);
                    transform.Find("checkIfPlaceableCollider").GetComponent<BoxCollider>().center = new Vector3(0, 0, 0);

                    objectTaken = false;

                    StartCoroutine(toggleBetweenTakeAndPlace());

                    // The seed was destroyed, so the cursor returns to its default width.
                    CursorSize.x = standartCursorSize;
                    CursorSize.z = standartCursorSize;
                    transform.localScale = CursorSize;

                    this.gameObject.GetComponent<OpenPreferenceUICursor>().ableToOpenPiMenu = true;

                    //buyMode
                    if (buyMode == true)
                    {
                        shop.handleBuyProcess();
                        buyMode = false;
                    }


                }
                else
                {
                    StartCoroutine(notAllowedToGroundEffect());
                }
            }
        }

        //animal cursor
        if (cursorFollowObject != null)
        {

            // Snapping onto an animal whose AnimalScript is enabled, with empty hands, arms the
            // animal command and makes that animal the detected object.
            if (cursorFollowObject.tag == "Animal" && cursorFollowObject.GetComponent<AnimalScript>() != null && cursorFollowObject.GetComponent<AnimalScript>().enabled == true && objectTaken == false)
            {
                detectedObject = cursorFollowObject.gameObject;
                animalCursor = true;

            }

        }

        if (animalCursor == true)
        {
            Debug.Log("collides with an animal++");

            // The first A press selects the animal and spawns a marker that follows it. In the
            // same frame the second-step block sees detectedObject equal to the selected animal
            // and skips, so one press cannot also pick the target.
            if (animalCursor1 == true && Input.GetButtonDown("AButton"))
            {
                selectedGameObject1 = detectedObject.gameObject;
                selectedGameObject2 = null;
                selectedGameObjectPosition2 = null;
                animalCursor1 = false;
                animalCursor2 = true;
                animalCursorActive = true;

                GameObject animalCursorObject = Instantiate(animalCursorPrefab);
                animalCursorObject.GetComponent<AnimalCursorPrefab>().cursorFollowObject = selectedGameObject1;
            }
        }

        //fist animal, second thing with animal should do
        if (selectedGameObject1 != null)
        {
            // A second A press on anything other than the selected animal picks the target.
            if (animalCursor2 == true && detectedObject.gameObject != selectedGameObject1 && Input.GetButtonDown("AButton"))
            {
                // A sign is swapped for its linked building only if the animal is
                // readyForProducing and its prefab name equals that building's forAnimal;
                // otherwise the sign itself stays the target.
                if (detectedObject.tag == "SpecialBuildingSign" && selectedGameObject1.GetComponent<AnimalScript>() != null && selectedGameObject1.GetComponent<AnimalScript>().readyForProducing && selectedGameObject1.GetComponent<rootPrefabProperties>().prefabName == detectedObject.GetComponent<SpecialBuildingSignLinker>().buildingToLink.GetComponent<SpecialBuildingScript>().forAnimal)
                {
                    detectedObject = detectedObject.GetComponent<SpecialBuildingSignLinker>().buildingToLink;
                }

                selectedGameObject2 = detectedObject.gameObject;
                selectedGameObjectPosition2 = this.gameObject.transform;

                // An animal chosen as target is stopped and its path cleared.
                if (selectedGameObject2.tag == "Animal" && selectedGameObject2.GetComponent<AnimalScript>() != null && selectedGameObject2.GetComponent<AnimalScript>().enabled == true)
                {
                    selectedGameObject2.GetComponent<NavMeshAgent>().isStopped = true;
                    selectedGameObject2.GetComponent<NavMeshAgent>().ResetPath();
                }

                // With nothing under the cursor, detectedObject is the cursor itself, so the
                // command becomes a move to the cursor's Transform, which is a reference and
                // follows later cursor moves. Otherwise only the object is sent.
                if (selectedGameObject2 == this.gameObject)
                {
                    selectedGameObject2 = null;
                }
                else
                {
                    selectedGameObjectPosition2 = null;
                }

                animalCursor1 = true;
                animalCursor2 = false;

                // Keeps pickups blocked for one more second after the command.
                StartCoroutine(waitForAnimalCursorUnActive());

                // animalGoTo receives [target object, target transform] with one entry null; a
                // missing receiver on the animal is not an error.
                object[] objects = new object[2];
                objects[0] = selectedGameObject2;
                objects[1] = selectedGameObjectPosition2;

                selectedGameObject1.SendMessage("animalGoTo", objects, SendMessageOptions.DontRequireReceiver);

            }
        }
        else
        {
            //reset animalCursor
            if (animalCursor2 == true)
            {
                // If the selected animal is gone during step two, the selection is dropped and the
                // command returns to step one.
                Debug.Log("reseted cursor");
                selectedGameObject1 = null;
                selectedGameObject2 = null;
                selectedGameObjectPosition2 = null;

                animalCursor1 = true;
                animalCursor2 = false;
                animalCursorActive = false;
            }
        }

        // B cancels any animal selection at any time; the same press also plants when a Seed is
        // held.
        if (Input.GetButtonDown("BButton"))
        {
            selectedGameObject1 = null;
            selectedGameObject2 = null;
            selectedGameObjectPosition2 = null;

            animalCursor1 = true;
            animalCursor2 = false;
            animalCursorActive = false;
        }
        //animal cursor end

        //buyMode cancel

        if (Input.GetButtonDown("XButton") && buyMode == true && takenObject != this.gameObject)
        {
            // X while a bought object is held destroys it and reverts the purchase through the
            // shop. takenObject differing from this cursor is the test for something being held.
            allowedToPlace = true;

            Destroy(takenObject);
            takenObject = this.gameObject;
            objectTaken = false;
            objectReadyToTake = true;
            objectReadyToPlace = false;

            transform.Find("checkIfPlaceableCollider").GetComponent<BoxCollider>().enabled = false;
            transform.Find("checkIfPlaceableCollider").transform.localScale = new Vector3(1, 1, 1);
            transform.Find("checkIfPlaceableCollider").GetComponent<BoxCollider>().size = new Vector3(1, 1, 1);
            transform.Find("checkIfPlaceableCollider").GetComponent<BoxCollider>().center = new Vector3(0, 0, 0);

            var h = (Behaviour)GetComponent("Halo");
            h.enabled = false;

            CursorSize.x = standartCursorSize;
            CursorSize.z = standartCursorSize;
            transform.localScale = CursorSize;

            // Detected object reset to the cursor itself, the same empty-hands marker used
            // elsewhere.
            detectedObject = this.gameObject;

            this.gameObject.GetComponent<OpenPreferenceUICursor>().ableToOpenPiMenu = true;

            buyMode = false;

            shop.handlecancelBoughtProcess();
        }



        //reset cursorSize
        if (cursorFollowObject == null)
        {
            // With nothing followed, the cursor returns to its default size and detects itself.
            // Pickups and placeInBuyMode leave cursorFollowObject set, so a held object keeps the
            // cursor at its size.
            CursorSize.x = standartCursorSize;
            CursorSize.z = standartCursorSize;
            transform.localScale = CursorSize;
            detectedObject = this.gameObject;
        }

        if (Input.GetButtonDown("AButton"))
        {
            // Opens the 0.05 s press window, which the coroutine closes even if A is still held.
            aButtonPressedDown = true;

            StartCoroutine(setAButtonPressedDownToFalse());
        }

        if (Input.GetButtonUp("AButton"))
        {
            aButtonPressedDown = false;
        }
    }


    /// <summary>
    /// Resynchronises state when control returns to this component. It adopts the Cursor
    /// component's detected object as the snap target if that object has an interactive tag and
    /// nothing is followed. If the placement probe is active, it also recomputes allowedToPlace and
    /// the halo from that object.
    /// </summary>
    public void ScriptRestarted()
    {
        GameObject preDetectedObject = gameObject.GetComponent<Cursor>().detectedObject;

        if (cursorFollowObject == null && preDetectedObject != null)
        {
            if (preDetectedObject.tag == "Object" || preDetectedObject.tag == "Item" || preDetectedObject.tag == "Seed" || preDetectedObject.tag == "Flower" || preDetectedObject.tag == "Plant" || preDetectedObject.tag == "Tree"
                || preDetectedObject.tag == "Animal" || preDetectedObject.tag == "SpecialBuildingSign" || preDetectedObject.tag == "SpecialOperationElement" || preDetectedObject.tag == "Character")
            {
                cursorFollowObject = preDetectedObject.gameObject;
            }

            if (transform.Find("checkIfPlaceableCollider").GetComponent<BoxCollider>().enabled == true)
            {
                if (preDetectedObject.tag != "Ground")
                {
                    allowedToPlace = false;
                    Debug.Log("collid");
                    var h = (Behaviour)GetComponent("Halo");
                    h.enabled = true;
                }
                else
                {
                    allowedToPlace = true;
                }
            }
        }

    }

    void OnTriggerEnter(Collider other)
    {
        // Trigger callbacks still reach a disabled MonoBehaviour, hence the explicit enabled
        // check.
        if (gameObject.GetComponent<HandCursor>().enabled == true)
        {

            if (other.tag == "Object" || other.tag == "Item" || other.tag == "Seed" || other.tag == "Flower" || other.tag == "Plant" || other.tag == "Tree"
                                || other.tag == "Animal" || other.tag == "SpecialBuildingSign" || other.tag == "SpecialOperationElement" || other.tag == "Character")
            {
                if (objectTaken == false)
                {
                    // Snapping waits until the movement axes return to zero, in the coroutine
                    // below.
                    StartCoroutine(littleDelayBeforeFollowObject(other.gameObject));
                }
            }

            // Touching a product entry while holding hands the cursor over to the product entry
            // block in Update.
            if (objectTaken == true && other.tag == "ProductEntery")
            {
                cursorFollowProductEntery = other.gameObject;
            }
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (gameObject.GetComponent<HandCursor>().enabled == true)
        {
            if (other.tag == "Object" || other.tag == "Item" || other.tag == "Seed" || other.tag == "Flower" || other.tag == "Plant" || other.tag == "Tree"
                || other.tag == "Animal" || other.tag == "SpecialBuildingSign" || other.tag == "SpecialOperationElement" || other.tag == "Character")
            {
                if (objectTaken == false)
                {
                    collideObject = other.gameObject;
                }
            }

            // Any overlapping collider, Ground included, becomes detectedObject.
            detectedObject = other.gameObject;


            if (other.tag == "Object" || other.tag == "Item" || other.tag == "Seed" || other.tag == "Flower" || other.tag == "Plant" || other.tag == "Tree"
                || other.tag == "Animal" || other.tag == "SpecialBuildingSign" || other.tag == "SpecialOperationElement" || other.tag == "Character")
            {
                if (objectTaken == false)
                {
                    // Same larger-of-x-and-z sizing as the Update snap, so the cursor grows to the
                    // object while hovering.
                    if (other.transform.localScale.x >= other.transform.localScale.z)
                    {
                        CursorSize.x = other.transform.localScale.x;
                        CursorSize.z = other.transform.localScale.x;
                    }
                    else
                    {
                        CursorSize.x = other.transform.localScale.z;
                        CursorSize.z = other.transform.localScale.z;
                    }
                    transform.localScale = CursorSize;

                    // Standing still over an object for 0.5 s snaps to it if nothing is followed
                    // yet; any movement restarts the wait.
                    float repeatDelay = 0.5f;



                    if (Input.GetAxisRaw("Horizontal") == 0 && Input.GetAxisRaw("Vertical") == 0 && alreadyExecute == false)
                    {
                        followAgainStartTime = Time.time;
                        alreadyExecute = true;
                    }


                    if (Time.time - followAgainStartTime >= repeatDelay && followAgainStartTime != 0)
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



                }
            }




            // Pickup of Objects and Items needs the short A window, empty hands, take readiness,
            // an active snap and no animal command in progress.
            if (other.tag == "Object" || other.tag == "Item")
            {
                if (aButtonPressedDown == true && objectTaken == false && objectReadyToTake == true && cursorFollowObject != null && animalCursorActive == false)
                {
                    takenObject = other.gameObject;
                    objectTaken = true;

                    StartCoroutine(toggleBetweenTakeAndPlace());

                    // Probe sizing: the first scale cancels the cursor's own x/z scale, the second
                    // applies the object's, and size and center copy its BoxCollider. For example,
                    // cursor scale 3, object scale 3 and box size 2 give a local scale of 1/3 × 3
                    // = 1 and a world width of 3 × 1 × 2 = 6, the object's footprint.
                    transform.Find("checkIfPlaceableCollider").GetComponent<BoxCollider>().enabled = true;
                    transform.Find("checkIfPlaceableCollider").transform.localScale = new Vector3(1 / gameObject.transform.localScale.x, 1, 1 / gameObject.transform.localScale.z);
                    transform.Find("checkIfPlaceableCollider").transform.localScale = new Vector3(transform.Find("checkIfPlaceableCollider").transform.localScale.x * takenObject.transform.localScale.x, 1, transform.Find("checkIfPlaceableCollider").transform.localScale.z * takenObject.transform.localScale.z);
                    transform.Find("checkIfPlaceableCollider").GetComponent<BoxCollider>().size = new Vector3(takenObject.GetComponent<BoxCollider>().size.x, 1, takenObject.GetComponent<BoxCollider>().size.z);
                    transform.Find("checkIfPlaceableCollider").GetComponent<BoxCollider>().center = new Vector3(takenObject.GetComponent<BoxCollider>().center.x, 0, takenObject.GetComponent<BoxCollider>().center.z);

                    // The held object's colliders are disabled so they do not hit the probe or
                    // cursor, and its obstacle is disabled so navigation ignores it while carried.
                    foreach (Collider c in takenObject.GetComponents<Collider>())
                    {
                        c.enabled = false;
                    }

                    takenObject.GetComponent<NavMeshObstacle>().enabled = false;

                    // Parented to the cursor so it moves with it.
                    takenObject.transform.position = this.gameObject.transform.position;
                    takenObject.transform.parent = this.gameObject.transform;

                    // Items and Seeds float at takeHeight with gravity off and every axis frozen;
                    // other Objects sit at the cursor's height with their Rigidbody untouched.
                    if (takenObject.tag == "Item" || takenObject.tag == "Seed")
                    {
                        takenObject.transform.position = new Vector3(takenObject.transform.position.x, takeHeight, takenObject.transform.position.z);
                        takenObject.GetComponent<Rigidbody>().useGravity = false;
                        takenObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
                    }

                    // Properties are stashed before the component is destroyed, and re-added from
                    // the stash on set-down.
                    takenRootPrefabName = takenObject.GetComponent<rootPrefabProperties>().prefabName;
                    takenRootPrefabPrice = takenObject.GetComponent<rootPrefabProperties>().price;
                    takenRootPrefabNotSellable = takenObject.GetComponent<rootPrefabProperties>().notSellable;

                    Destroy(takenObject.GetComponent<rootPrefabProperties>());

                    // The menu stays closed while something is held and is re-enabled by every
                    // drop path.
                    gameObject.GetComponent<OpenPreferenceUICursor>().ableToOpenPiMenu = false;
                }
            }

            //drop at nature

            if (other.tag == "Seed" && aButtonPressedDown == true && objectTaken == false && objectReadyToTake == true && cursorFollowObject != null
                                    && animalCursor2 == false && animalCursorActive == false)
            {

                // Seeds use a separate pickup with the same steps, which also requires that no
                // animal target step is pending.
                takenObject = other.gameObject;
                objectTaken = true;

                StartCoroutine(toggleBetweenTakeAndPlace());

                transform.Find("checkIfPlaceableCollider").GetComponent<BoxCollider>().enabled = true;
                transform.Find("checkIfPlaceableCollider").transform.localScale = new Vector3(1 / gameObject.transform.localScale.x, 1, 1 / gameObject.transform.localScale.z);
                transform.Find("checkIfPlaceableCollider").transform.localScale = new Vector3(transform.Find("checkIfPlaceableCollider").transform.localScale.x * takenObject.transform.localScale.x, 1, transform.Find("checkIfPlaceableCollider").transform.localScale.z * takenObject.transform.localScale.z);
                transform.Find("checkIfPlaceableCollider").GetComponent<BoxCollider>().size = new Vector3(takenObject.GetComponent<BoxCollider>().size.x, 1, takenObject.GetComponent<BoxCollider>().size.z);
                transform.Find("checkIfPlaceableCollider").GetComponent<BoxCollider>().center = new Vector3(takenObject.GetComponent<BoxCollider>().center.x, 0, takenObject.GetComponent<BoxCollider>().center.z);

                foreach (Collider c in takenObject.GetComponents<Collider>())
                {
                    c.enabled = false;
                }

                takenObject.GetComponent<NavMeshObstacle>().enabled = false;

                takenObject.transform.position = this.gameObject.transform.position;
                takenObject.transform.parent = this.gameObject.transform;

                if (takenObject.tag == "Item" || takenObject.tag == "Seed")
                {
                    takenObject.transform.position = new Vector3(takenObject.transform.position.x, takeHeight, takenObject.transform.position.z);
                    takenObject.GetComponent<Rigidbody>().useGravity = false;
                    takenObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
                }

                takenRootPrefabName = takenObject.GetComponent<rootPrefabProperties>().prefabName;
                takenRootPrefabPrice = takenObject.GetComponent<rootPrefabProperties>().price;
                takenRootPrefabNotSellable = takenObject.GetComponent<rootPrefabProperties>().notSellable;

                Destroy(takenObject.GetComponent<rootPrefabProperties>());

                gameObject.GetComponent<OpenPreferenceUICursor>().ableToOpenPiMenu = false;
            }

            //device right position
            Debug.Log("triggerStay: " + other.gameObject);
            // While carrying, touching anything except Ground and the held object forbids
            // placement and shows the halo. Once false, allowedToPlace is only restored by
            // OnTriggerExit or ScriptRestarted.
            if (transform.Find("checkIfPlaceableCollider").GetComponent<BoxCollider>().enabled == true && allowedToPlace == true && other.gameObject != takenObject)
            {
                if (other.tag != "Ground")
                {

                    allowedToPlace = false;
                    Debug.Log("collid");
                    var h = (Behaviour)GetComponent("Halo");
                    h.enabled = true;
                }
                else
                {
                    allowedToPlace = true;
                }
            }
        }
    }

    /// <summary>
    /// Clears collideObject and detectedObject before the enabled check, so these reset even while
    /// the component is disabled.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        //somethimes needed, mostly colliders over and under another "object"

        if (other.tag == "Object" || other.tag == "Item" || other.tag == "Seed" || other.tag == "Flower" || other.tag == "Plant" || other.tag == "Tree"
                || other.tag == "Animal" || other.tag == "SpecialBuildingSign" || other.tag == "SpecialOperationElement" || other.tag == "Character")
        {
            if (objectTaken == false)
            {
                collideObject = null;
            }
        }

        detectedObject = this.gameObject;

        if (this.gameObject.GetComponent<HandCursor>().enabled == false)
        {
            return;
        }

        // Leaving an enabled animal disarms the animal command; a selection already made is kept.
        if (other.tag == "Animal" && other.GetComponent<AnimalScript>() != null && other.GetComponent<AnimalScript>().enabled == true)
        {
            animalCursor = false;
        }

        if (other.tag == "Object" || other.tag == "Item" || other.tag == "Seed" || other.tag == "Flower" || other.tag == "Plant" || other.tag == "Tree"
                || other.tag == "Animal" || other.tag == "SpecialBuildingSign" || other.tag == "SpecialOperationElement" || other.tag == "Character")
        {
            // Leaving an interactive object with empty hands shrinks the cursor back to its
            // default width.
            if (objectTaken == false)
            {
                CursorSize.x = standartCursorSize;
                CursorSize.z = standartCursorSize;
                transform.localScale = CursorSize;

                detectedObject = this.gameObject;
            }
        }

        // Leaving a non-Ground collider re-allows placement and hides the halo; leaving Ground
        // sets allowedToPlace false.
        if (transform.Find("checkIfPlaceableCollider").GetComponent<BoxCollider>().enabled == true)
        {
            if (other.tag != "Ground")
            {
                allowedToPlace = true;
                Debug.Log("collid");
                var h = (Behaviour)GetComponent("Halo");
                h.enabled = false;
            }
            else
            {
                allowedToPlace = false;
            }
        }
    }

    /// <summary>
    /// Runs one second after an animal command and re-allows pickups.
    /// </summary>
    IEnumerator waitForAnimalCursorUnActive()
    {
        yield return new WaitForSeconds(1.0f);
        Debug.Log("no more detect animal");
        animalCursorActive = false;
    }

    /// <summary>
    /// Samples the terrain at the cursor centre and at the four corners of the probe's world
    /// bounds. Each sample is checked against the held ObjectScript flags and, for Seeds, the
    /// SeedScript flags. request selects which result is returned, and any other string returns
    /// false.
    /// </summary>
    bool checkAble2Ground(string request)
    {
        //check bounds

        float width = transform.Find("checkIfPlaceableCollider").GetComponent<Collider>().bounds.size.x; // width >= x, depth >= z, height >= y

        // Despite its name, height holds the z extent of the bounds.
        float height = transform.Find("checkIfPlaceableCollider").GetComponent<Collider>().bounds.size.z;

        string terrainAtCursorPosition = "notDetect";
        string terrainAtLeftUp = "notDetect";
        string terrainAtRightUp = "notDetect";
        string terrainAtLeftDown = "notDetect";
        string terrainAtRightDown = "notDetect";

        terrainAtCursorPosition = groundColor.checkTerrain(transform.position.x, transform.position.z);

        // Corners lie at plus or minus half the width and depth. For example, a cursor at (10, 4)
        // with bounds 2 by 6 samples (9, 1), (11, 1), (9, 7) and (11, 7).
        terrainAtLeftUp = groundColor.checkTerrain(transform.position.x - width / 2, transform.position.z - height / 2);
        terrainAtRightUp = groundColor.checkTerrain(transform.position.x + width / 2, transform.position.z - height / 2);
        terrainAtLeftDown = groundColor.checkTerrain(transform.position.x - width / 2, transform.position.z + height / 2);
        terrainAtRightDown = groundColor.checkTerrain(transform.position.x + width / 2, transform.position.z + height / 2);

        string[] terrainDetectCollection = { terrainAtCursorPosition, terrainAtLeftUp, terrainAtRightUp, terrainAtLeftDown, terrainAtRightDown };

        // Every held object, Seeds included, needs an ObjectScript here, or GetComponent yields
        // null and the flag read throws.
        var ableToDryground = takenObject.gameObject.GetComponent<ObjectScript>().ableToDryground;
        var ableToGround = takenObject.gameObject.GetComponent<ObjectScript>().ableToGround;
        var ableToGrass = takenObject.gameObject.GetComponent<ObjectScript>().ableToGrass;
        var ableToWater = takenObject.gameObject.GetComponent<ObjectScript>().ableToWater;
        Debug.Log(ableToDryground.ToString() + ableToGround.ToString() + ableToGrass.ToString() + ableToWater.ToString());

        // A forbidden sample sets false and stops, while each allowed sample sets true, so the
        // result is true only if all five pass. For example, samples grass, grass, water with
        // ableToWater false stop at the third with false. A sample string other than the four
        // named types counts as allowed.
        foreach (var detection in terrainDetectCollection)
        {
            if (((ableToDryground == false && detection == "dryGround") ||
                    (ableToGround == false && detection == "ground") ||
                    (ableToGrass == false && detection == "grass") ||
                    (ableToWater == false && detection == "water")))
            {
                Debug.Log("not allowed");
                allowedToGround = false;
                break;
            }

            Debug.Log("allowed!");
            allowedToGround = true;
        }

        //groundForPlant

        if (takenObject.tag == "Seed")
        {
            // Seeds are checked the same way against SeedScript's flags; for other objects
            // plantAllowedToGround keeps its previous value.
            var plantAbleToDryground = takenObject.gameObject.GetComponent<SeedScript>().ableToDryground;
            var plantAbleToGround = takenObject.gameObject.GetComponent<SeedScript>().ableToGround;
            var plantAbleToGrass = takenObject.gameObject.GetComponent<SeedScript>().ableToGrass;
            var plantAbleToWater = takenObject.gameObject.GetComponent<SeedScript>().ableToWater;
            Debug.Log(ableToDryground.ToString() + ableToGround.ToString() + ableToGrass.ToString() + ableToWater.ToString());

            foreach (var detection in terrainDetectCollection)
            {
                if (((plantAbleToDryground == false && detection == "dryGround") ||
                        (plantAbleToGround == false && detection == "ground") ||
                        (plantAbleToGrass == false && detection == "grass") ||
                        (plantAbleToWater == false && detection == "water")))
                {
                    Debug.Log("plant not allowed");
                    plantAllowedToGround = false;
                    break;
                }

                Debug.Log("plant allowed!");
                plantAllowedToGround = true;
            }
        }

        if (request == "allowedToGround")
        {
            return allowedToGround;
        }
        else if (request == "plantAllowedToGround")
        {
            return plantAllowedToGround;
        }

        return false;

    }

    /// <summary>
    /// Puts a bought object straight into the cursor's hand using the same setup as a pickup. Flags
    /// are set directly, so the next A press can place it without a release cycle. buyObject needs
    /// a BoxCollider, a NavMeshObstacle and rootPrefabProperties.
    /// </summary>
    public void placeInBuyMode(GameObject buyObject)
    {
        buyMode = true;
        takenObject = buyObject;
        objectTaken = true;
        objectReadyToTake = false;
        objectReadyToPlace = true;
        cursorFollowObject = buyObject;

        float largerScale;

        // Cursor sized to the larger horizontal scale, as in the Update snap.
        if (cursorFollowObject.transform.localScale.x > cursorFollowObject.transform.localScale.z)
        {
            largerScale = cursorFollowObject.transform.localScale.x;
        }
        else
        {
            largerScale = cursorFollowObject.transform.localScale.z;
        }
        CursorSize.x = largerScale;
        CursorSize.z = largerScale;
        transform.localScale = CursorSize;

        //force objectTaken

        //set for colider, difference is that this is not from collison but self made
        transform.Find("checkIfPlaceableCollider").GetComponent<BoxCollider>().enabled = true;
        transform.Find("checkIfPlaceableCollider").transform.localScale = new Vector3(1 / gameObject.transform.localScale.x, 1, 1 / gameObject.transform.localScale.z);
        transform.Find("checkIfPlaceableCollider").transform.localScale = new Vector3(transform.Find("checkIfPlaceableCollider").transform.localScale.x * takenObject.transform.localScale.x, 1, transform.Find("checkIfPlaceableCollider").transform.localScale.z * takenObject.transform.localScale.z);
        transform.Find("checkIfPlaceableCollider").GetComponent<BoxCollider>().size = new Vector3(takenObject.GetComponent<BoxCollider>().size.x, 1, takenObject.GetComponent<BoxCollider>().size.z);
        transform.Find("checkIfPlaceableCollider").GetComponent<BoxCollider>().center = new Vector3(takenObject.GetComponent<BoxCollider>().center.x, 0, takenObject.GetComponent<BoxCollider>().center.z);

        foreach (Collider c in takenObject.GetComponents<Collider>())
        {
            c.enabled = false;
        }

        takenObject.GetComponent<NavMeshObstacle>().enabled = false;

        takenObject.transform.position = this.gameObject.transform.position;
        takenObject.transform.parent = this.gameObject.transform;

        if (takenObject.tag == "Item" || takenObject.tag == "Seed")
        {
            takenObject.transform.position = new Vector3(takenObject.transform.position.x, takeHeight, takenObject.transform.position.z);
            takenObject.GetComponent<Rigidbody>().useGravity = false;
            takenObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
        }

        takenRootPrefabName = takenObject.GetComponent<rootPrefabProperties>().prefabName;
        takenRootPrefabPrice = takenObject.GetComponent<rootPrefabProperties>().price;
        takenRootPrefabNotSellable = takenObject.GetComponent<rootPrefabProperties>().notSellable;

        Destroy(takenObject.GetComponent<rootPrefabProperties>());

        gameObject.GetComponent<OpenPreferenceUICursor>().ableToOpenPiMenu = false;
        //force objectTaken
    }

    /// <summary>
    /// Waits until A is released, then swaps readiness: place-ready becomes take-ready, otherwise
    /// take-ready becomes place-ready. Each started coroutine performs one swap.
    /// </summary>
    IEnumerator toggleBetweenTakeAndPlace()
    {
        while (Input.GetButton("AButton"))
        {
            yield return null;
        }

        if (objectReadyToPlace == true)
        {
            objectReadyToPlace = false;
            objectReadyToTake = true;
        }
        else if (objectReadyToTake == true)
        {
            objectReadyToPlace = true;
            objectReadyToTake = false;
        }
    }

    IEnumerator setAButtonPressedDownToFalse()
    {
        // Closes the press window 0.05 s after it opened, even if A is still held.
        yield return new WaitForSeconds(0.05f);
        aButtonPressedDown = false;
    }

    /// <summary>
    /// Waits for movement input to stop, then follows the object only if OnTriggerStay still
    /// reports it as collideObject and nothing else is followed, so objects merely passed over are
    /// skipped.
    /// </summary>
    IEnumerator littleDelayBeforeFollowObject(GameObject preDetectedObject)
    {
        while (Input.GetAxisRaw("Horizontal") != 0 || Input.GetAxisRaw("Vertical") != 0)
        {
            yield return null;
        }

        Debug.Log("preDetected: " + preDetectedObject + collideObject);

        if (preDetectedObject == collideObject && cursorFollowObject == null)
        {
            cursorFollowObject = collideObject;
        }
    }

    /// <summary>
    /// Two blinks of 0.125 s per phase, 0.5 s in all, ending with the halo off.
    /// </summary>
    IEnumerator notAllowedToGroundEffect()
    {
        var h = (Behaviour)GetComponent("Halo");

        h.enabled = true;
        yield return new WaitForSeconds(0.125f);
        h.enabled = false;
        yield return new WaitForSeconds(0.125f);
        h.enabled = true;
        yield return new WaitForSeconds(0.125f);
        h.enabled = false;
        yield return new WaitForSeconds(0.125f);
    }
}

/*
 * Lets the player mark objects for sale with a cursor, shows a marker image over each marked
 * object, and then sells or clears the marks. Update toggles the followed object in the sale list
 * on A, clears on B and sells on Y. It also refreshes the seller menu texts and snaps and scales
 * the cursor onto the followed object. The trigger callbacks and the coroutine pick which object
 * the cursor locks onto once the stick is released. objectsToSell and sellImagePrefabs are
 * parallel lists whose matching indices belong together, with sumOfSelling holding the sum of
 * their prices, and marked objects carry a "hide" prefix on their prefabName.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class SellCursor : MonoBehaviour {

    /// <summary>
    /// Sibling Cursor component; only its standartCursorSize is read, once in Start.
    /// </summary>
    private Cursor CursorScript;
    private float standartCursorSize;
    /// <summary>
    /// Working scale vector: y keeps the value from the initial localScale, and only x and z are
    /// overwritten before it is written back.
    /// </summary>
    private Vector3 CursorSize;
    private TerrainScript groundColor;

    /// <summary>
    /// Only x and z are taken from the followed object; y comes from copying transform.position, so
    /// the cursor keeps its own height.
    /// </summary>
    private Vector3 CursorPosition;
    /// <summary>
    /// Last sellable object reported by OnTriggerStay, set to null on exit; the coroutine compares
    /// against it to check the cursor is still over its candidate.
    /// </summary>
    public GameObject collideObject;
    /// <summary>
    /// Set back to this cursor's own gameObject whenever nothing is detected or followed.
    /// </summary>
    public GameObject detectedObject;
    /// <summary>
    /// Object the cursor is locked onto; null means the cursor moves freely.
    /// </summary>
    public GameObject cursorFollowObject;
    /// <summary>
    /// Hold timer for the stick while locked; 0 means the timer is not running.
    /// </summary>
    private float startTime;
    private bool alreadyPressed;
    /// <summary>
    /// Timer for the stick resting over a candidate object; 0 means not running, alreadyExecute
    /// marks it as started.
    /// </summary>
    private float followAgainStartTime;
    private bool alreadyExecute;

    public GameObject sellImagePrefab;
    public GameObject sellerMenuUI;
    public GameObject poofFX;


    /// <summary>
    /// objectsToSell and sellImagePrefabs must stay index-aligned: every add, RemoveAt and reset
    /// below touches both lists together.
    /// </summary>
    public List<GameObject> objectsToSell;
    public List<Image> sellImagePrefabs;
    public int sumOfSelling;

    // Use this for initialization
    void Start() {
        CursorSize = transform.localScale;
        CursorScript = gameObject.GetComponent<Cursor>();
        standartCursorSize = CursorScript.standartCursorSize;
    }

    // Update is called once per frame
    void Update() {

        if (Input.GetButtonDown("AButton")) {
            if (cursorFollowObject != null) {
                // A toggles: an already marked object is unmarked, otherwise it is marked.
                if (objectsToSell.Contains(cursorFollowObject)) {
                    // The same index is used for the marker image because both lists are kept
                    // aligned.
                    int cursorFollowIndex = objectsToSell.IndexOf(cursorFollowObject);
                    objectsToSell.RemoveAt(cursorFollowIndex);
                    Destroy(sellImagePrefabs[cursorFollowIndex].gameObject);
                    sellImagePrefabs.RemoveAt(cursorFollowIndex);
                    sumOfSelling -= cursorFollowObject.GetComponent<rootPrefabProperties>().price;
                    // Strips the four-character "hide" prefix added when marking, e.g. "hideTree"
                    // becomes "Tree".
                    cursorFollowObject.GetComponent<rootPrefabProperties>().prefabName = cursorFollowObject.GetComponent<rootPrefabProperties>().prefabName.Remove(0, 4);
                }
                else {
                    objectsToSell.Add(cursorFollowObject);
                    // The marker is parented to the canvas tagged MainCanvas so it is drawn in
                    // screen space.
                    sellImagePrefabs.Add(Instantiate(sellImagePrefab, GameObject.FindGameObjectWithTag("MainCanvas").transform).GetComponent<Image>());
                    // Moving it to the first sibling draws it behind the other canvas elements.
                    sellImagePrefabs[sellImagePrefabs.Count - 1].transform.SetAsFirstSibling();
                    sellImagePrefabs[sellImagePrefabs.Count - 1].transform.position = Camera.main.WorldToScreenPoint(transform.position);
                    sumOfSelling += cursorFollowObject.GetComponent<rootPrefabProperties>().price;
                    // The "hide" prefix is the mark that the Update display and unselectEverything
                    // rely on to recognise marked objects.
                    cursorFollowObject.GetComponent<rootPrefabProperties>().prefabName = "hide"+cursorFollowObject.GetComponent<rootPrefabProperties>().prefabName;
                }

            }
        }
        if (Input.GetButtonDown("BButton")) {
            unselectEverything();
        }

        // Every frame each marker follows its object's screen position.
        for(int i = 0; i < objectsToSell.Count; i++)
        {
            // A viewport z below 0 means the object is behind the camera; the marker then keeps
            // its last position instead of being projected to a mirrored spot.
            if(Camera.main.WorldToViewportPoint(objectsToSell[i].transform.position).z >= 0f)
            {
                sellImagePrefabs[i].transform.position = Camera.main.WorldToScreenPoint(objectsToSell[i].transform.position);
            }
        }

        if (Input.GetButtonDown("YButton")) {
            sellEveryThing();
        }

        if (cursorFollowObject != null) {
            string itemNamePre = "item: "+cursorFollowObject.GetComponent<rootPrefabProperties>().prefabName;
            // The length check guards Substring(0, 4) against names shorter than four characters.
            if(cursorFollowObject.GetComponent<rootPrefabProperties>().prefabName.Length >= 4)
            {
                if (cursorFollowObject.GetComponent<rootPrefabProperties>().prefabName.Substring(0, 4) == "hide")
                {
                    // Shows the name without the "hide" prefix, e.g. "hideTree" is displayed as
                    // "item: Tree".
                    itemNamePre = "item: " + cursorFollowObject.GetComponent<rootPrefabProperties>().prefabName.Substring(4, cursorFollowObject.GetComponent<rootPrefabProperties>().prefabName.Length-4);
                }
            }
            string itemPricPre = "item cost: "+cursorFollowObject.GetComponent<rootPrefabProperties>().price.ToString();
            string totalPre = "total: "+sumOfSelling.ToString();
            sellerMenuUI.transform.Find("item").GetComponent<Text>().text = itemNamePre;
            sellerMenuUI.transform.Find("itemCost").GetComponent<Text>().text = itemPricPre;
            sellerMenuUI.transform.Find("total").GetComponent<Text>().text = totalPre;
        }
        else {
            string itemNamePre = "item: -";
            string itemPricPre = "item cost: -";
            string totalPre = "total: " + sumOfSelling.ToString();
            sellerMenuUI.transform.Find("item").GetComponent<Text>().text = itemNamePre;
            sellerMenuUI.transform.Find("itemCost").GetComponent<Text>().text = itemPricPre;
            sellerMenuUI.transform.Find("total").GetComponent<Text>().text = totalPre;
        }

        if (cursorFollowObject != null) {
            float newSize;
            // The cursor becomes square on the larger horizontal scale of the object, e.g. x 2 and
            // z 3 give 3 for both.
            if (cursorFollowObject.transform.localScale.x > cursorFollowObject.transform.localScale.z) {
                newSize = cursorFollowObject.transform.localScale.x;
            }
            else {
                newSize = cursorFollowObject.transform.localScale.z;
            }
            CursorSize.x = newSize;
            CursorSize.z = newSize;
            transform.localScale = CursorSize;

            CursorPosition.x = cursorFollowObject.transform.position.x;
            CursorPosition.z = cursorFollowObject.transform.position.z;
            transform.position = CursorPosition;

            // Holding the stick for 0.5 seconds while locked releases the lock so the cursor can
            // move away.
            float cursorWaitTime = 0.5f;
            if (Input.GetAxisRaw("Horizontal") != 0 || Input.GetAxisRaw("Vertical") != 0) {
                if (!alreadyPressed) {
                    alreadyPressed = true;
                    startTime = Time.time;
                }
            }
            // The startTime != 0 test is needed because 0 is the "not running" marker; without it
            // Time.time alone would pass the check.
            if (Time.time - startTime >= cursorWaitTime && startTime != 0) {
                alreadyPressed = false;
                startTime = 0.0f;
                cursorFollowObject = null;
            }
            // Letting go of the stick resets the timer, so taps shorter than 0.5 seconds never
            // release the lock.
            if (Input.GetAxisRaw("Horizontal") == 0 && Input.GetAxisRaw("Vertical") == 0) {
                startTime = 0.0f;
                alreadyPressed = false;
            }
            if (Input.GetKeyDown(KeyCode.Q)) {
                cursorFollowObject = null;
            }
        }
        // Copying the position back keeps the current y for the next frame's snap.
        CursorPosition = transform.position;



        // With no followed object the cursor returns to its standard size.
        if(cursorFollowObject == null) {
            CursorSize.x = standartCursorSize;
            CursorSize.z = standartCursorSize;
            transform.localScale = CursorSize;
            detectedObject = gameObject;
        }
    }

    /// <summary>
    /// Adopts the object the Cursor component currently detects as the followed object, but only if
    /// nothing is followed yet, its tag is Object, Item, Seed or Animal and it is not notSellable.
    /// </summary>
    public void ScriptRestarted() {
        GameObject preDetectedObject = gameObject.GetComponent<Cursor>().detectedObject;
        CursorPosition = transform.position;
        if(cursorFollowObject == null && preDetectedObject != null) {
            if (preDetectedObject.tag == "Object" || preDetectedObject.tag == "Item" || preDetectedObject.tag == "Seed" || preDetectedObject.tag == "Animal") {
                if(!preDetectedObject.GetComponent<rootPrefabProperties>().notSellable) {
                    cursorFollowObject = preDetectedObject.gameObject;
                }
            }
        }
    }

    /// <summary>
    /// Trigger messages still reach this behaviour while it is disabled, hence the enabled check.
    /// Sellable objects, except enabled wild animals, start the delayed lock-on coroutine.
    /// </summary>
    void OnTriggerEnter(Collider other) {
        if (gameObject.GetComponent<SellCursor>().enabled) {
            if (other.tag == "Object" || other.tag == "Item" || other.tag == "Seed" || other.tag == "Animal") {
                if(!other.GetComponent<rootPrefabProperties>().notSellable) {
                    if(!(other.GetComponent<WildAnimalScript>() != null && other.GetComponent<WildAnimalScript>().enabled)) {
                        StartCoroutine(littleDelayBeforeFollowObject(other.gameObject));
                    }
                }
            }
        }
    }

    /// <summary>
    /// While overlapping a sellable object, records it as collideObject and sizes the cursor to it.
    /// The object is followed once the stick has rested for 0.5 seconds and nothing else is
    /// followed.
    /// </summary>
    void OnTriggerStay(Collider other) {
        if (gameObject.GetComponent<SellCursor>().enabled) {         
            if (other.tag == "Object" || other.tag == "Item" || other.tag == "Seed" || other.tag == "Animal") {
                if(!other.GetComponent<rootPrefabProperties>().notSellable) {
                    if(!(other.GetComponent<WildAnimalScript>() != null && other.GetComponent<WildAnimalScript>().enabled)) {
                        collideObject = other.gameObject;
                    }
                }
            }
            // detectedObject is set for any overlapping collider, sellable or not.
            detectedObject = other.gameObject;
            if (other.tag == "Object" || other.tag == "Item" || other.tag == "Seed" || other.tag == "Animal") {
                if(!other.GetComponent<rootPrefabProperties>().notSellable) {
                    if(!(other.GetComponent<WildAnimalScript>() != null && other.GetComponent<WildAnimalScript>().enabled)) {

                        if(other.transform.localScale.x >= other.transform.localScale.z) {
                            CursorSize.x = other.transform.localScale.x;
                            CursorSize.z = other.transform.localScale.x;
                        }
                        else {
                            CursorSize.x = other.transform.localScale.z;
                            CursorSize.z = other.transform.localScale.z;
                        }
                        transform.localScale = CursorSize;
                        float followAgainTime = 0.5f;
                        // The rest timer starts on the first frame the stick is neutral.
                        if(Input.GetAxisRaw("Horizontal") == 0 && Input.GetAxisRaw("Vertical") == 0 && !alreadyExecute) {
                            followAgainStartTime = Time.time;
                            alreadyExecute = true;
                        }
                        // As with startTime, 0 means the timer is not running.
                        if(Time.time - followAgainStartTime >= followAgainTime && followAgainStartTime != 0) {
                            alreadyExecute = false;
                            followAgainStartTime = 0.0f;

                            if(cursorFollowObject == null) {
                                cursorFollowObject = other.gameObject;
                            }
                        }
                        // Any stick input cancels a running rest timer.
                        if(Input.GetAxisRaw("Horizontal") != 0 || Input.GetAxisRaw("Vertical") != 0) {
                            followAgainStartTime = 0.0f;
                            alreadyExecute = false;
                        }
                    }
                }
            }
        }
    }

    void OnTriggerExit(Collider other) {
        // Reset before the enabled check, so it happens even while this behaviour is disabled.
        detectedObject = gameObject;
        if (!gameObject.GetComponent<SellCursor>().enabled) {
            return;
        }
        if (other.tag == "Object" || other.tag == "Item" || other.tag == "Seed" || other.tag == "Animal") {
            if(!other.GetComponent<rootPrefabProperties>().notSellable) {
                if(!(other.GetComponent<WildAnimalScript>() != null && other.GetComponent<WildAnimalScript>().enabled)) {
                    collideObject = null;
                }
            }
        }
        if (other.tag == "Object" || other.tag == "Item" || other.tag == "Seed" || other.tag == "Animal") {
            if(!other.GetComponent<rootPrefabProperties>().notSellable) {
                if(!(other.GetComponent<WildAnimalScript>() != null && other.GetComponent<WildAnimalScript>().enabled)) {
                    CursorSize.x = standartCursorSize;
                    CursorSize.z = standartCursorSize;
                    transform.localScale = CursorSize;
                    detectedObject = gameObject;
                }
            }
        }

    }

    /// <summary>
    /// Adds sumOfSelling to the money on the TimeScript of the object tagged MainCamera. It then
    /// spawns poofFX at each marked object and destroys both the object and its marker.
    /// </summary>
    void sellEveryThing() {
        GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().money += sumOfSelling;
        sumOfSelling = 0;
        for (int i = 0; i < objectsToSell.Count; i++) {
            Instantiate(poofFX, objectsToSell[i].transform.position, Quaternion.identity);
            Destroy(objectsToSell[i]);
            Destroy(sellImagePrefabs[i].gameObject);    
        }
        // Fresh lists replace the ones whose entries were just destroyed.
        objectsToSell = new List<GameObject>();
        sellImagePrefabs = new List<Image>();
    }

    /// <summary>
    /// Clears all marks without selling: markers are destroyed and the "hide" prefix is stripped,
    /// but the objects stay in the scene.
    /// </summary>
    public void unselectEverything()
    {
        sumOfSelling = 0;
        for (int i = 0; i < objectsToSell.Count; i++)
        {
            Destroy(sellImagePrefabs[i].gameObject);
            objectsToSell[i].GetComponent<rootPrefabProperties>().prefabName = objectsToSell[i].GetComponent<rootPrefabProperties>().prefabName.Remove(0, 4);
        }
        objectsToSell = new List<GameObject>();
        sellImagePrefabs = new List<Image>();
    }

    /// <summary>
    /// Waits until the stick is neutral, then locks on only if the cursor is still over the same
    /// object (collideObject) and nothing else is followed.
    /// </summary>
    IEnumerator littleDelayBeforeFollowObject(GameObject preDetectedObject) {
        while(Input.GetAxisRaw("Horizontal") != 0 || Input.GetAxisRaw("Vertical") != 0) {
            yield return null;
        }
        Debug.Log("preDetected: "+preDetectedObject+collideObject);
        if(preDetectedObject == collideObject && cursorFollowObject == null) {
            cursorFollowObject = collideObject;
        }
        yield break;
    }
}

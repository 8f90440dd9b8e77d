/*
 * Runs one garden animal's behaviour every frame from the clock values it copies out of the
 * TimeScript on the main camera. When the current goal's footprint comes within distanceToFood,
 * the animal stops, turns toward the goal and handles it. Items may make it sick or cure it,
 * switch its variant, or count toward love or producing. Flowers and other animals are handled by
 * coroutines that send harvestFlower or killAnimal to the target, wait for the fight and eat
 * animations, then consume the object the target hands back through nextGoalObject. In short
 * minute windows each quarter hour, tired or in-love animals head to their matching house; each
 * half hour, love readiness is recomputed from ground, garden-object and eaten counts.
 * SetDestination turns long trips of flying animals into a take-off, cruise and landing sequence
 * that Update animates, and onMinuteChanged starts random walks.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Public fields are serialized by Unity and are also written across animals: the love check sets
/// the partner's inLoveWithObject, animalGoTo sets the target's animalThatAnimalIsGoalObjectFor,
/// and killAnimal on a target writes the attacker's nextGoalObject.
/// </summary>
public class AnimalScript : MonoBehaviour
{
    public bool sesshaft;
    public bool readyForLove;
    public bool inLoveMode;
    public bool variant;
    /// <summary>
    /// Becomes true once countOfEatForProducing reaches 3, and from then on Update keeps the full
    /// bar sprite on the heart display.
    /// </summary>
    public bool readyForProducing;
    /// <summary>
    /// Lowered by one per damage call while isDamageAble is set; Update spawns the drops and
    /// destroys the animal as soon as it is zero or less.
    /// </summary>
    public int lives;
    public bool isDamageAble;
    /// <summary>
    /// Allowed gap between the two footprints, after half of the summed collider diagonals has been
    /// taken off the centre distance in Update.
    /// </summary>
    public float distanceToFood;
    /// <summary>
    /// Every entry of the three love arrays must be satisfied at the half-hour check before
    /// readyForLove is set; an empty array counts as satisfied.
    /// </summary>
    public groundForLove[] groundLove;
    public eatForLove[] eatLove;
    public inGardenForLove[] inGardenLove;
    public bool houseInGarden;
    /// <summary>
    /// Prefab name of the food that switches the animal to its variant; it only has an effect while
    /// variant is still false.
    /// </summary>
    public string eatVariant;
    /// <summary>
    /// Prefab names that count toward producing; the counter below is capped at 3.
    /// </summary>
    public string[] prefabEatForProducing;
    public int countOfEatForProducing;
    public GameObject spawnLiveCandy;
    public GameObject[] spawningItems;
    /// <summary>
    /// Tired window boundaries in clock hours; the window may wrap past midnight when sleepHour is
    /// larger than standUpHour.
    /// </summary>
    public int sleepHour;
    public int standUpHour;
    public bool isTired;
    public bool isSleeping;
    public bool isSick;
    public NavMeshAgent agent;
    public GenerateRandomPosWithDistToOtherLives generateRandomPosScript;

    private object[] valuesForAnimal;
    public GameObject goalObject;
    public bool animalLeadByPlayer;
    /// <summary>
    /// Set by another animal's animalGoTo when this animal becomes its goal; onMinuteChanged blocks
    /// random walks until that animal has picked a different goal.
    /// </summary>
    public GameObject animalThatAnimalIsGoalObjectFor;
    public GameObject inLoveWithObject;
    /// <summary>
    /// Snapshot of the goal position taken when the goal is chosen; eating for love requires the
    /// goal to still be at exactly these coordinates.
    /// </summary>
    public float xOldTransformOfGoalObject;
    public float yOldTransformOfGoalObject;
    public float zOldTransformOfGoalObject;
    /// <summary>
    /// Written by a target's killAnimal with the candy it spawned; the eat coroutines consume this
    /// object after their animations finish.
    /// </summary>
    public GameObject nextGoalObject;
    public GameObject mainCamera;
    /// <summary>
    /// Local copy of the clock, refreshed at the start of every Update and also read by
    /// onMinuteChanged.
    /// </summary>
    private int timeDay;
    private int timeHour;
    private float timeMinute;

    public Sprite heart;
    public Sprite eatForProducingBar0;
    public Sprite eatForProducingBar1;
    public Sprite eatForProducingBar2;
    public Sprite eatForProducingBar3;
    public Sprite eatForProducingBarAndHeart;
    public bool eatForProducingBarOn;
    /// <summary>
    /// True while showEatForProducingBar is showing the bar, so Update does not reset the sprite to
    /// the heart during those two seconds.
    /// </summary>
    public bool showEatForProducingBarCoroutine;
    /// <summary>
    /// Running flags for the flower and animal coroutines; each pair of coroutines shares one flag,
    /// so a flower or animal meal cannot start twice.
    /// </summary>
    public bool eatFlowerForLoveCoroutineExecuted;
    public bool eatAnimalForLoveCoroutineExecuted;
    public Animator anim;
    public GameObject confettiFX;
    public GameObject juiceFX;
    public GameObject readyForLoveHeart;
    public GameObject sickFX;
    /// <summary>
    /// Minute of the hour (0 to 59) at which onMinuteChanged starts the next random walk.
    /// </summary>
    public int nextNaturalWalkMinute;

    public bool isFlyAnimal;
    /// <summary>
    /// A fly animal walks to destinations closer than minDistanceAnimalFly and starts landing once
    /// it is within minDistanceAnimalLand of its flight destination.
    /// </summary>
    public int minDistanceAnimalFly;
    public int minDistanceAnimalLand;
    public int cruisingAltitude;
    public int houseReachingAltitude;
    /// <summary>
    /// Ground height of the model; the landing code adds the same fixed offset to it that is used
    /// for every altitude comparison.
    /// </summary>
    public float onGroundYCoord;
    public GameObject model;
    public bool fly;
    public bool reachedCruisingAltitude;
    /// <summary>
    /// Flight state: flightDestination is where the flight ends, flightDestinationSetToAgent makes
    /// sure the agent receives it once, and flightStoped makes sure the agent is stopped only once
    /// at landing.
    /// </summary>
    public Vector3 flightDestination;
    public bool flightDestinationSetToAgent;
    public bool flightStoped;

    // Start is called before the first frame update
    void Start()
    {
        // Any ChangeSesshaftScript on this object is switched off here; its AnimalSwitchVariant
        // method is still called directly later, and a plain C# call works on a disabled
        // component.
        if (gameObject.GetComponent<ChangeSesshaftScript>() != null) {
            gameObject.GetComponent<ChangeSesshaftScript>().enabled = false;
        }

        //Animator
        anim = gameObject.GetComponentInChildren<Animator>();

        //Camera
        mainCamera = GameObject.FindGameObjectWithTag("MainCamera");

        // NavMesh
        generateRandomPosScript = GameObject.Find("NavMesh").GetComponent<GenerateRandomPosWithDistToOtherLives>();
        // Integer Random.Range excludes its upper bound, so the first walk starts at a minute from
        // 10 to 19.
        nextNaturalWalkMinute = UnityEngine.Random.Range(10, 20);
        // Base speed saved before any flight; the cruise phase doubles it and landing restores it.
        normalSpeed = gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>().speed;
    }

    public float normalSpeed;
    private void Update()
    {
        // The player-led flag is dropped once the agent has no path left and the animal is not
        // flying, and this happens before the enabled check.
        if (animalLeadByPlayer && !agent.hasPath && !fly) {
            animalLeadByPlayer = false;
        }

        if (!gameObject.GetComponent<AnimalScript>().enabled) {
            Debug.Log("Script not active");
            return;
        }

        Debug.Log("Script active");

        Debug.Log("Script is active");
        // set time
        timeMinute = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().minutes;
        timeHour = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().hours;
        timeDay = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().days;

        // read garden size
        _ = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().GardenSizeX1;
        _ = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().GardenSizeX2;
        _ = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().GardenSizeZ1;
        _ = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().GardenSizeZ2;

        // Three sprite states for the heart display: full producing bar while producing-ready but
        // not love-ready, bar plus heart when both are true and the display is visible, and the
        // plain heart otherwise.
        if (readyForProducing && !readyForLove && readyForLoveHeart.transform.Find("Image").GetComponent<UnityEngine.UI.Image>().sprite != eatForProducingBar3) {
            readyForLoveHeart.transform.Find("Image").GetComponent<UnityEngine.UI.Image>().sprite = eatForProducingBar3;
            eatForProducingBarOn = true;
            readyForLoveHeart.SetActive(true);
        }

        if (readyForProducing && readyForLove && readyForLoveHeart.activeSelf) {
            readyForLoveHeart.transform.Find("Image").GetComponent<UnityEngine.UI.Image>().sprite = eatForProducingBarAndHeart;
            eatForProducingBarOn = true;
        }

        // Skipped while the two-second bar coroutine runs; otherwise the heart is restored, and
        // the display is hidden unless the animal is ready for love.
        if (!readyForProducing && !showEatForProducingBarCoroutine && readyForLoveHeart.transform.Find("Image").GetComponent<UnityEngine.UI.Image>().sprite != heart) {
            if (!readyForLove) {
                readyForLoveHeart.SetActive(false);
            }
            readyForLoveHeart.transform.Find("Image").GetComponent<UnityEngine.UI.Image>().sprite = heart;
            eatForProducingBarOn = false;
        }

        // checks, if the goal object is nearly reached
        if (goalObject != null) {
            Debug.Log("size" + (Mathf.Sqrt(Mathf.Pow(gameObject.GetComponent<BoxCollider>().size.x, 2) + Mathf.Pow(gameObject.GetComponent<BoxCollider>().size.z, 2)) + Mathf.Sqrt(Mathf.Pow(goalObject.GetComponent<BoxCollider>().size.x, 2) + Mathf.Pow(goalObject.GetComponent<BoxCollider>().size.z, 2))) / 2);

            // Footprint gap: each collider's XZ diagonal is averaged and subtracted from the
            // centre distance. Example: own box 3 by 4 gives 5, goal box 6 by 8 gives 10, average
            // 7.5; centres 10 apart leave 2.5, which is then compared with distanceToFood.
            float distFromMobToGoal = Vector3.Distance(gameObject.transform.position, goalObject.transform.position) - ((Mathf.Sqrt(Mathf.Pow(gameObject.GetComponent<BoxCollider>().size.x, 2) + Mathf.Pow(gameObject.GetComponent<BoxCollider>().size.z, 2)) + Mathf.Sqrt(Mathf.Pow(goalObject.GetComponent<BoxCollider>().size.x, 2) + Mathf.Pow(goalObject.GetComponent<BoxCollider>().size.z, 2))) / 2);

            // Only goals carrying rootPrefabProperties are handled; other goals only keep the
            // agent running through the else branch.
            if (distFromMobToGoal <= this.distanceToFood && this.goalObject != null && this.goalObject.GetComponent<rootPrefabProperties>() != null) {
                preGoalRotation();
                print("away: " + distFromMobToGoal);
                // Stopping and clearing the path keeps the agent from pushing into the goal while
                // it is being eaten or the animal sulks.
                gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>().isStopped = true;
                gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>().ResetPath();

                this.animalLeadByPlayer = false;

                // Items and seeds are tried in a fixed order: sour bonbon, medicine, variant food,
                // love food, then producing food; the first three end the frame with a return.
                if (goalObject.tag == "Item" || goalObject.tag == "Seed") {
                    Debug.Log("detect item");
                    // A sour bonbon makes the animal sick and turns on the sick effect; medicine
                    // below reverses both.
                    if (goalObject.GetComponent<rootPrefabProperties>() != null && goalObject.GetComponent<rootPrefabProperties>().prefabName == "sourBonbon") {
                        anim.Play("eat");
                        this.isSick = true;
                        this.sickFX.SetActive(true);
                        if (goalObject != null) {
                            Instantiate(this.juiceFX, goalObject.transform.position, Quaternion.Euler(new Vector3(-90, 0, 0)));
                            Destroy(goalObject);
                            return;
                        }
                    }


                    if (goalObject.GetComponent<rootPrefabProperties>() != null && goalObject.GetComponent<rootPrefabProperties>().prefabName == "medicine") {
                        anim.Play("eat");
                        this.isSick = false;
                        this.sickFX.SetActive(false);
                        if (goalObject != null) {
                            Instantiate(this.juiceFX, goalObject.transform.position, Quaternion.Euler(new Vector3(-90, 0, 0)));
                            Destroy(goalObject);
                            return;
                        }
                    }


                    // Variant food applies once: variant turns true and ChangeSesshaftScript swaps
                    // the model, and it can still count toward producing.
                    if (goalObject.GetComponent<rootPrefabProperties>() != null && goalObject.GetComponent<rootPrefabProperties>().prefabName == this.eatVariant && !this.variant) {
                        anim.Play("eat");
                        this.variant = true;
                        if (goalObject != null) {
                            Instantiate(this.juiceFX, goalObject.transform.position, Quaternion.Euler(new Vector3(-90, 0, 0)));
                            Destroy(goalObject);
                            gameObject.GetComponent<ChangeSesshaftScript>().AnimalSwitchVariant();

                            // Destroy only takes effect after the current frame's Update, so
                            // goalObject still compares non-null here and its prefab name can
                            // still be matched.
                            bool isEatForProducing = false;
                            foreach (string entry in prefabEatForProducing) {
                                if (goalObject != null && goalObject.GetComponent<rootPrefabProperties>() != null && entry == goalObject.GetComponent<rootPrefabProperties>().prefabName) {
                                    Debug.Log("yesProducing" + goalObject);
                                    isEatForProducing = true;
                                    break;
                                }
                            }

                            // Counting stops at 3. Example: a count of 2 becomes 3, the bar
                            // coroutine shows three segments, and readyForProducing is set.
                            if (isEatForProducing && this.countOfEatForProducing < 3) {
                                this.countOfEatForProducing++;
                                this.StartCoroutine(this.showEatForProducingBar(this.countOfEatForProducing));
                                if (this.countOfEatForProducing >= 3) {
                                    this.readyForProducing = true;
                                }
                            }
                            // Returning skips the goalObject reset below; the destroyed object
                            // compares equal to null on later frames, so the goal is gone anyway.
                            return;
                        }
                    }

                    // Searches eatLove for the first entry named like the goal that still needs
                    // food. Example: entries A (2 of 2 eaten) and B (0 of 1), goal B stops at
                    // index 1; goal A runs to the last index without a match and fails the name
                    // test below.
                    int countNeedEatForLove = -1;
                    while (countNeedEatForLove < eatLove.Length - 1) {
                        countNeedEatForLove++; // not last index
                        if (goalObject.GetComponent<rootPrefabProperties>() != null && goalObject.gameObject.GetComponent<rootPrefabProperties>().prefabName == eatLove[countNeedEatForLove].PrefabEat && eatLove[countNeedEatForLove].countOfEat > eatLove[countNeedEatForLove].eatedObjects) {
                            break;
                        }
                    }
                    // The Length check comes first so an empty array never indexes with -1; the
                    // coordinate test means a goal moved since it was chosen is not eaten for
                    // love.
                    if (eatLove.Length != 0 && goalObject.GetComponent<rootPrefabProperties>() != null && goalObject.gameObject.GetComponent<rootPrefabProperties>().prefabName == eatLove[countNeedEatForLove].PrefabEat && eatLove[countNeedEatForLove].countOfEat > eatLove[countNeedEatForLove].eatedObjects && this.xOldTransformOfGoalObject == this.goalObject.transform.position.x && this.yOldTransformOfGoalObject == this.goalObject.transform.position.y && this.zOldTransformOfGoalObject == this.goalObject.transform.position.z) {
                        anim.Play("eat");
                        eatLove[countNeedEatForLove].eatedObjects++;
                        if (goalObject != null) {
                            UnityEngine.Object.Instantiate(this.juiceFX, goalObject.transform.position, Quaternion.Euler(new Vector3(-90, 0, 0)));
                            Destroy(goalObject);

                            bool isEatForProducing = false;
                            foreach (string entry in prefabEatForProducing) {
                                if (goalObject != null && this.goalObject.GetComponent<rootPrefabProperties>() != null && entry == goalObject.GetComponent<rootPrefabProperties>().prefabName) {
                                    Debug.Log("yesProducing" + goalObject);
                                    isEatForProducing = true;
                                    break;
                                }
                            }

                            if (isEatForProducing && this.countOfEatForProducing < 3) {
                                this.countOfEatForProducing++;
                                this.StartCoroutine(this.showEatForProducingBar(this.countOfEatForProducing));
                                if (this.countOfEatForProducing >= 3) {
                                    this.readyForProducing = true;
                                }
                            }
                            // Clearing the goal here makes the fallback block below skip an item
                            // that was already eaten for love.
                            goalObject = null;
                        }
                    }

                    // Fallback for items that are not love food: producing food is eaten and
                    // counted, anything else makes the animal play sad.
                    if (goalObject != null) {
                        bool isEatForProducing = false;
                        foreach (string entry in prefabEatForProducing) {
                            if (goalObject != null && goalObject.GetComponent<rootPrefabProperties>() != null && entry == goalObject.GetComponent<rootPrefabProperties>().prefabName) {
                                Debug.Log("yesProducing" + goalObject);
                                isEatForProducing = true;
                                break;
                            }
                        }
                        if (isEatForProducing && this.countOfEatForProducing < 3 && goalObject != null && this.goalObject.GetComponent<rootPrefabProperties>() != null) {
                            anim.Play("eat");
                            this.countOfEatForProducing++;
                            this.StartCoroutine(this.showEatForProducingBar(this.countOfEatForProducing));
                            if (this.countOfEatForProducing >= 3) {
                                this.readyForProducing = true;
                            }
                            if (goalObject != null) {
                                UnityEngine.Object.Instantiate(this.juiceFX, goalObject.transform.position, Quaternion.Euler(new Vector3(-90, 0, 0)));

                                Destroy(goalObject);
                            } else {
                                anim.Play("sad");
                            }

                        } else {
                            anim.Play("sad");
                        }
                    }
                    // Every item path that reaches here ends with no goal, whether the item was
                    // eaten or rejected.
                    goalObject = null;
                }

                // Flowers go to a coroutine; the coroutine sets its running flag before its first
                // yield, so later frames do not start a second copy while the animations play.
                if (goalObject != null && goalObject.tag == "Flower") {
                    if (goalObject.GetComponent<rootPrefabProperties>().prefabName == this.eatVariant && !this.variant && !eatFlowerForLoveCoroutineExecuted) {
                        StartCoroutine(eatFlowerForVariant());
                        return;
                    } else if (!eatFlowerForLoveCoroutineExecuted) {
                        StartCoroutine(eatFlowerForLove());
                    }
                }


                // Another animal is only attacked while this one is not in love mode and the
                // target is on the ground.
                if (goalObject != null && goalObject.tag == "Animal" && !inLoveMode && !goalObject.GetComponent<AnimalScript>().fly) {
                    if (goalObject.GetComponent<rootPrefabProperties>().prefabName == this.eatVariant && !this.variant && !eatAnimalForLoveCoroutineExecuted) {
                        StartCoroutine(eatAnimalForVariant());
                        return;
                    } else if (!eatAnimalForLoveCoroutineExecuted) {
                        StartCoroutine(eatAnimalForLove());
                    }
                }

                // Reaching a special building sign only plays sad and drops the goal.
                if (goalObject != null && goalObject.tag == "SpecialBuildingSign") {
                    anim.Play("sad");
                    goalObject = null;
                }
            } else {
                // Outside reach distance, or with no goal, the agent is allowed to move again.
                gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>().isStopped = false;
            }
        } else {
            gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>().isStopped = false;
        }

        // checks, if two animals are ready for love
        if (goalObject != null) {
            Debug.Log("size" + (Mathf.Sqrt(Mathf.Pow(gameObject.GetComponent<BoxCollider>().size.x, 2) + Mathf.Pow(gameObject.GetComponent<BoxCollider>().size.z, 2)) + Mathf.Sqrt(Mathf.Pow(goalObject.GetComponent<BoxCollider>().size.x, 2) + Mathf.Pow(goalObject.GetComponent<BoxCollider>().size.z, 2))) / 2);
            float distFromMobToGoal = Vector3.Distance(gameObject.transform.position, goalObject.transform.position);
            float sizeDemy = (Mathf.Sqrt(Mathf.Pow(gameObject.GetComponent<BoxCollider>().size.x, 2) + Mathf.Pow(gameObject.GetComponent<BoxCollider>().size.z, 2)) + Mathf.Sqrt(Mathf.Pow(goalObject.GetComponent<BoxCollider>().size.x, 2) + Mathf.Pow(goalObject.GetComponent<BoxCollider>().size.z, 2))) / 2;
            if (goalObject.tag == "Animal" && goalObject.GetComponent<rootPrefabProperties>().prefabName == gameObject.GetComponent<rootPrefabProperties>().prefabName && this.readyForLove && goalObject.GetComponent<AnimalScript>().readyForLove) {
                goalObject.GetComponent<AnimalScript>().inLoveWithObject = this.gameObject;
                this.inLoveWithObject = goalObject;
                // SendMessage reaches the partner's private startLove; DontRequireReceiver keeps a
                // missing receiver from raising an error.
                goalObject.SendMessage("startLove", SendMessageOptions.DontRequireReceiver);
                startLove();
            }
        }

        // Death at zero lives drops every spawningItems entry and one life candy at random points
        // in the animal's XZ scale box. Example: x 4 and scale x 2 give x between 3 and 5; the
        // object is destroyed after this frame.
        if (lives <= 0) {
            Instantiate(confettiFX, gameObject.transform.position, Quaternion.Euler(new Vector3(-90, 0, 0)));
            float xPos = gameObject.transform.position.x;
            float yPos = gameObject.transform.position.y;
            float zPos = gameObject.transform.position.z;
            float xSca = gameObject.transform.localScale.x;
            float zSca = gameObject.transform.localScale.z;
            float xPos1 = xPos - xSca / 2;
            float xPos2 = xPos + xSca / 2;
            float zPos1 = zPos - zSca / 2;
            float zPos2 = zPos + zSca / 2;

            foreach (GameObject item in spawningItems)
            {
                Vector3 spawningItemPos = new Vector3(UnityEngine.Random.Range(xPos1, xPos2), yPos, UnityEngine.Random.Range(zPos1, zPos2));
                Instantiate(item, spawningItemPos, Quaternion.identity);
            }

            Vector3 spawningLifeCandyPos = new Vector3(UnityEngine.Random.Range(xPos1, xPos2), yPos, UnityEngine.Random.Range(zPos1, zPos2));
            Instantiate(spawnLiveCandy, spawningLifeCandyPos, Quaternion.identity);

            GameObject.Destroy(gameObject);
        }

        // Exactly one of the four animator bools is set true on every path, so the animator never
        // sees two states requested at once.
        if (fly) {
            anim.SetBool("walk", false);
            anim.SetBool("fly", true);
            anim.SetBool("idle", false);
            anim.SetBool("sleep", false);
        } else {
            // Below 0.15 speed the animal counts as standing still and goes idle unless it is
            // sleeping.
            if (gameObject.GetComponent<NavMeshAgent>().velocity.magnitude < 0.15f && !isSleeping) {
                Debug.Log("stop");
                anim.SetBool("idle", true);
                anim.SetBool("walk", false);
                anim.SetBool("fly", false);
                anim.SetBool("sleep", false);
            } else {
                anim.SetBool("walk", true);
                anim.SetBool("fly", false);
                anim.SetBool("idle", false);
                anim.SetBool("sleep", false);
            }
        }
       

        // Sleeping overrides idle, but only once the agent has almost stopped, so an animal still
        // walking keeps its walk animation.
        if (isSleeping) {
            if (gameObject.GetComponent<NavMeshAgent>().velocity.magnitude < 0.15f) {
                anim.SetBool("sleep", true);
                anim.SetBool("idle", false);
                anim.SetBool("walk", false);
                anim.SetBool("fly", false);
            }
        }

        

        Debug.Log("Time");
        //changes every quarter of hour
        if ((timeMinute >= 15 && timeMinute <= 16) || (timeMinute >= 30 && timeMinute <= 31) || (timeMinute >= 45 && timeMinute <= 46) || (timeMinute >= 0 && timeMinute <= 1)) {
            // In-love mode only lasts while a house exists; without one it is dropped at the next
            // quarter hour.
            if (!this.houseInGarden) {
                this.inLoveMode = false;
            }

            //hide in house during love
            if (inLoveMode) {                    
                // The house is the object whose prefab name is this animal's name plus "_house";
                // with no break, each matching house sets the destination in turn and the last one
                // found wins.
                string foundedHousePrefabName = gameObject.GetComponent<rootPrefabProperties>().prefabName + "_house";
                Debug.Log("house of animal:" + foundedHousePrefabName);
                foreach (rootPrefabProperties foundedObject in FindObjectsOfType<rootPrefabProperties>()) {
                    if (foundedObject.prefabName == foundedHousePrefabName) {
                        Vector3 endPos;

                        // The house's entry transform is used when assigned, otherwise the house
                        // centre.
                        if (foundedObject.GetComponent<HouseScript>().entery!= null) {
                            endPos = foundedObject.GetComponent<HouseScript>().entery.transform.position;
                        } else {
                            endPos = foundedObject.gameObject.transform.position;
                        }
                        this.goalObject = null;
                        this.SetDestination(endPos);
                        generateRandomPosScript.registPositionOfAnimal(gameObject, endPos);
                    }
                }
            }

            // Normal window: with sleep 20 and stand-up 22, hours 20 and 21 are tired. When both
            // hours are equal neither branch runs and isTired keeps its previous value.
            if (standUpHour > sleepHour){
                if (timeHour >= sleepHour && timeHour < standUpHour) {
                    isTired = true;
                } else {
                    isTired = false;
                }
            }

            // Wrapped window: with sleep 22 and stand-up 6, hour 23 and hour 5 are tired, while
            // hour 6 is not.
            if (standUpHour < sleepHour){
                if ((timeHour >= sleepHour && timeHour <= 24) || (timeHour >= 0 && timeHour < standUpHour)) {
                    isTired = true;
                } else {
                    isTired = false;
                }
            }

            // A tired animal walks to the first matching house and stays awake for the walk; with
            // no house it sleeps where it stands.
            if (isTired) {
                bool isGoalSet = false;
                string foundedHousePrefabName = gameObject.GetComponent<rootPrefabProperties>().prefabName + "_house";
                Debug.Log("house of animal:" + foundedHousePrefabName);
                foreach (rootPrefabProperties foundedObject in FindObjectsOfType<rootPrefabProperties>()) {
                    if (foundedObject.prefabName == foundedHousePrefabName) {
                        Vector3 endPos;

                        if (foundedObject.GetComponent<HouseScript>().entery != null) {
                            endPos = foundedObject.GetComponent<HouseScript>().entery.transform.position;
                        } else {
                            endPos = foundedObject.gameObject.transform.position;
                        }
                        this.goalObject = null;
                        this.SetDestination(endPos);
                        generateRandomPosScript.registPositionOfAnimal(gameObject, endPos);
                        isGoalSet = true;
                        break;
                    } else {
                        Debug.Log("There is no house in the garden");
                        isGoalSet = false;
                    }
                }

                if (!isGoalSet) {
                    this.isSleeping = true;
                } else {
                    this.isSleeping = false;
                }
            } else {
                // Waking up is decided here as well, so isSleeping clears as soon as the hour
                // leaves the tired window.
                isSleeping = false;
            }

        }

        //changes every half of hour - love check
        if ((timeMinute >= 30 && timeMinute <= 31) || (timeMinute >= 0 && timeMinute <= 1)) {
            //count for ground level
            foreach (groundForLove GroundArrayEntry in groundLove) {

                int foundedGround = 0;

                // Ground names map to TerrainScript counters on the object named "Ground"; any
                // other name leaves the found count at 0.
                if (GroundArrayEntry.GroundInGarden == "grass") {
                    foundedGround = GameObject.Find("Ground").GetComponent<TerrainScript>().countOfGrass;
                }

                if (GroundArrayEntry.GroundInGarden == "dryGround") {
                    foundedGround = GameObject.Find("Ground").GetComponent<TerrainScript>().countOfDryGround;
                }

                if (GroundArrayEntry.GroundInGarden == "ground") {
                    foundedGround = GameObject.Find("Ground").GetComponent<TerrainScript>().countOfGround;
                }

                GroundArrayEntry.foundInGarden = foundedGround;
            }

            //count inGarden
            rootPrefabProperties[] foundedObjects = FindObjectsOfType<rootPrefabProperties>(); //Find objects in scene

            // Each garden entry counts the scene objects whose prefab name matches its
            // PrefabInGarden.
            foreach (inGardenForLove inGardenArrayEntry in inGardenLove) {
                int foundedObjectLoveCount = 0;
                foreach (rootPrefabProperties foundedObject in foundedObjects) {
                    if (foundedObject.GetComponent<rootPrefabProperties>().prefabName == inGardenArrayEntry.PrefabInGarden) {
                        foundedObjectLoveCount++;
                    }
                }
                                
                inGardenArrayEntry.foundedObjects = foundedObjectLoveCount;
            }

            //count houseFound
            string foundedHousePrefabName = gameObject.GetComponent<rootPrefabProperties>().prefabName + "_house";
            Debug.Log("house of animal:" + foundedHousePrefabName);
            foreach (rootPrefabProperties foundedObject in FindObjectsOfType<rootPrefabProperties>()) {
                if (foundedObject.prefabName == foundedHousePrefabName) {
                    this.houseInGarden = true;
                    break;
                } else {
                    this.houseInGarden = false;
                }
            }

            //count suffices levels
            int suffusedDesireGroundLove = 0; // count of needs in ground level (checked)
            int suffusedDesireEatLove = 0; // count of needs in eat level
            int suffusedDesireInGardenLove = 0; // count of needs in garden level

            foreach (var groundArrayEntry in groundLove) {
                if (groundArrayEntry.foundInGarden >= groundArrayEntry.needInGarden) {
                    suffusedDesireGroundLove++;
                }
            }
            Debug.Log("eatLoveArrayEntry: " + name.ToString() + (eatLove.Length > 0 ? eatLove[0].eatedObjects.ToString() : ""));

            foreach (eatForLove eatLoveArrayEntry in eatLove) {
                if (eatLoveArrayEntry.eatedObjects >= eatLoveArrayEntry.countOfEat) {
                    
                    suffusedDesireEatLove++;
                } 
            }


            foreach (inGardenForLove inGardenArrayEntry in inGardenLove) {

                if (inGardenArrayEntry.foundedObjects >= inGardenArrayEntry.countOfInGarden) {
                    suffusedDesireInGardenLove++;
                }
            }
            Debug.Log("suffusedDesireEatLove" + suffusedDesireEatLove);
            Debug.Log("suffusedDesireInGardenLove" + suffusedDesireInGardenLove);
            // Empty arrays pass as 0 is at least 0, but a house is always needed; this block only
            // sets readyForLove to true, and startLove is what clears it.
            if (suffusedDesireGroundLove >= groundLove.Length && suffusedDesireEatLove >= eatLove.Length && suffusedDesireInGardenLove >= inGardenLove.Length && houseInGarden) {
                readyForLove = true;
                readyForLoveHeart.SetActive(true);
            }

        }

        // Billboarding: the heart display is turned to match the camera's orientation so it faces
        // the player whenever it is visible.
        if (readyForLove || eatForProducingBarOn) {
            readyForLoveHeart.transform.LookAt(readyForLoveHeart.transform.position + mainCamera.transform.rotation * Vector3.forward, mainCamera.transform.rotation * Vector3.up);
        }

        // Flight phases: climb at 10 units per second until cruising altitude, then hand the
        // destination to the agent once at double speed, then land near the destination.
        if (fly) {
            if (model.transform.position.y <= cruisingAltitude + 0.4970971f && !this.reachedCruisingAltitude) {
                Debug.Log("bird takeof");
                model.transform.position += new Vector3(0, 10, 0) * Time.deltaTime;
            } else {
                Debug.Log("bird fly");
                this.reachedCruisingAltitude = true;
                
                if (!this.flightDestinationSetToAgent) {
                    gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>().speed = 2 * this.normalSpeed; ;
                    this.agent.SetDestination(this.flightDestination);
                    this.flightDestinationSetToAgent = true;
                }
            }
            Debug.Log("landing" + (model.transform.position.y > onGroundYCoord));

            //Is at end point
            if (Vector3.Distance(gameObject.transform.position, flightDestination) <= minDistanceAnimalLand) {
                this.reachedCruisingAltitude = true;
                Debug.Log("bird landing");
                if (!this.flightStoped) {
                    gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>().isStopped = true;
                    gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>().ResetPath();
                    this.animalLeadByPlayer = false;
                    this.flightStoped = true;
                }
                
                // Normal landing descends to the ground, ends the flight, restores the walking
                // speed and walks the last stretch; tired or in-love birds only descend to
                // houseReachingAltitude and keep heading for the house.
                if (!this.inLoveMode && !this.isTired) {
                    if (model.transform.position.y > onGroundYCoord + 0.4970971f) {
                        model.transform.position -= new Vector3(0, 10, 0) * Time.deltaTime;
                        Debug.Log("position bird:" + model.transform.position.y + "position bird new:" + onGroundYCoord);
                    } else {
                        model.transform.position = new Vector3(model.transform.position.x, onGroundYCoord + 0.4970971f, model.transform.position.z);
                        Debug.Log("bird taxi");
                        this.fly = false;
                        this.flightDestinationSetToAgent = false;
                        this.reachedCruisingAltitude = false;
                        gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>().speed = normalSpeed;
                        this.agent.SetDestination(flightDestination);
                    }
                } else {
                    if (model.transform.position.y > houseReachingAltitude + 0.4970971f) {
                        model.transform.position -= new Vector3(0, 10, 0) * Time.deltaTime;
                        Debug.Log("position bird:" + model.transform.position.y + "position bird new:" + houseReachingAltitude);
                    } else {
                        model.transform.position = new Vector3(model.transform.position.x, houseReachingAltitude + 0.4970971f, model.transform.position.z);
                        this.agent.SetDestination(flightDestination);
                    }
                }
            }
        }
    }
        


    /// <summary>
    /// Eats a grown flower for love: matches an eatLove entry as Update does, asks the flower to
    /// harvest, plays fight then eat, and counts the meal only if a nextGoalObject arrived
    /// meanwhile. The goal and running flag are cleared on every path.
    /// </summary>
    private IEnumerator eatFlowerForLove()
    {
        this.eatFlowerForLoveCoroutineExecuted = true;
        Debug.Log("detect flower");
        Debug.Log(goalObject.tag);
        int countNeedEatForLove = -1;
        while (countNeedEatForLove < eatLove.Length - 1) {
            countNeedEatForLove++; // not last index
            if (goalObject.GetComponent<rootPrefabProperties>() != null && goalObject.gameObject.GetComponent<rootPrefabProperties>().prefabName == eatLove[countNeedEatForLove].PrefabEat && eatLove[countNeedEatForLove].countOfEat > eatLove[countNeedEatForLove].eatedObjects) {
                break;
            }
        }

        if (eatLove.Length != 0 && goalObject.GetComponent<rootPrefabProperties>() != null) {
            if (goalObject.gameObject.GetComponent<rootPrefabProperties>().prefabName == eatLove[countNeedEatForLove].PrefabEat && eatLove[countNeedEatForLove].countOfEat > eatLove[countNeedEatForLove].eatedObjects && this.xOldTransformOfGoalObject == this.goalObject.transform.position.x && this.yOldTransformOfGoalObject == this.goalObject.transform.position.y && this.zOldTransformOfGoalObject == this.goalObject.transform.position.z && goalObject.GetComponent<FlowerScript>().flowerGrown) {
                
                GameObject itemToSpawn = goalObject.GetComponent<FlowerScript>().spawnBlossom;
                anim.Play("fight");
                goalObject.SendMessage("harvestFlower", this.gameObject, SendMessageOptions.DontRequireReceiver);

                // Waiting until the state is current matters because reading the state length
                // right after Play would still return the previous animation's length.
                yield return new WaitUntil(() => anim.GetCurrentAnimatorStateInfo(0).IsName("fight"));
                yield return new WaitForSeconds(anim.GetCurrentAnimatorStateInfo(0).length);

                anim.Play("eat");

                yield return new WaitUntil(() => anim.GetCurrentAnimatorStateInfo(0).IsName("eat"));
                yield return new WaitForSeconds(anim.GetCurrentAnimatorStateInfo(0).length);

                // The meal counts only when an object has arrived in nextGoalObject during the
                // animations; otherwise the animal plays sad and the count is unchanged.
                if (nextGoalObject != null && nextGoalObject.GetComponent<rootPrefabProperties>() != null) {
                    eatLove[countNeedEatForLove].eatedObjects++;
                    UnityEngine.Object.Instantiate(this.juiceFX, nextGoalObject.transform.position, Quaternion.Euler(new Vector3(-90, 0, 0)));
                    Destroy(nextGoalObject);
                }
                else {
                    anim.Play("sad");
                }
            } else {
                anim.Play("sad");
            }
        } else {
            anim.Play("sad");
        }
        goalObject = null;
        eatFlowerForLoveCoroutineExecuted = false;
    }

    /// <summary>
    /// Same sequence as the flower coroutine for a live animal target; killAnimal on the target
    /// spawns its candy, passes it into this animal's nextGoalObject and destroys the target.
    /// </summary>
    private IEnumerator eatAnimalForLove()
    {
        this.eatAnimalForLoveCoroutineExecuted = true;
        Debug.Log("detect animal");
        Debug.Log(goalObject.tag);
        int countNeedEatForLove = -1;
        while (countNeedEatForLove < eatLove.Length - 1) {
            countNeedEatForLove++; // not last index
            if (goalObject.GetComponent<rootPrefabProperties>() != null && goalObject.gameObject.GetComponent<rootPrefabProperties>().prefabName == eatLove[countNeedEatForLove].PrefabEat && eatLove[countNeedEatForLove].countOfEat > eatLove[countNeedEatForLove].eatedObjects) {
                break;
            }
        }

        if (eatLove.Length != 0 && goalObject.GetComponent<rootPrefabProperties>() != null) {
            // The target must still be at its snapshot position and have an active AnimalScript,
            // so a target that has moved or is disabled is not attacked.
            if (goalObject.gameObject.GetComponent<rootPrefabProperties>().prefabName == eatLove[countNeedEatForLove].PrefabEat && eatLove[countNeedEatForLove].countOfEat > eatLove[countNeedEatForLove].eatedObjects && this.xOldTransformOfGoalObject == this.goalObject.transform.position.x && this.yOldTransformOfGoalObject == this.goalObject.transform.position.y && this.zOldTransformOfGoalObject == this.goalObject.transform.position.z && goalObject.GetComponent<AnimalScript>().isActiveAndEnabled) {
                GameObject itemToSpawn = goalObject.GetComponent<AnimalScript>().spawnLiveCandy;
                anim.Play("fight");
                goalObject.SendMessage("killAnimal", this.gameObject, SendMessageOptions.DontRequireReceiver);

                yield return new WaitUntil(() => anim.GetCurrentAnimatorStateInfo(0).IsName("fight"));
                yield return new WaitForSeconds(anim.GetCurrentAnimatorStateInfo(0).length);

                anim.Play("eat");

                yield return new WaitUntil(() => anim.GetCurrentAnimatorStateInfo(0).IsName("eat"));
                yield return new WaitForSeconds(anim.GetCurrentAnimatorStateInfo(0).length);

                if (nextGoalObject != null && nextGoalObject.GetComponent<rootPrefabProperties>() != null) {
                    eatLove[countNeedEatForLove].eatedObjects++;
                    UnityEngine.Object.Instantiate(this.juiceFX, nextGoalObject.transform.position, Quaternion.Euler(new Vector3(-90, 0, 0)));
                    Destroy(nextGoalObject);
                }
                else {
                    anim.Play("sad");
                }
            } else {
                anim.Play("sad");
            }
        } else {
            anim.Play("sad");
        }
        goalObject = null;
        eatAnimalForLoveCoroutineExecuted = false;
    }

    /// <summary>
    /// Variant version for flowers: no position or grown check, variant is set as the eat animation
    /// starts, and the model switches only if a nextGoalObject arrived. It shares the running flag
    /// of eatFlowerForLove.
    /// </summary>
    private IEnumerator eatFlowerForVariant()
    {
        this.eatFlowerForLoveCoroutineExecuted = true;
        Debug.Log("detect flower");
        Debug.Log(goalObject.tag);

        if (goalObject.GetComponent<rootPrefabProperties>() != null) {
            GameObject itemToSpawn = goalObject.GetComponent<FlowerScript>().spawnBlossom;
            anim.Play("fight");
            goalObject.SendMessage("harvestFlower", this.gameObject, SendMessageOptions.DontRequireReceiver);

            yield return new WaitUntil(() => anim.GetCurrentAnimatorStateInfo(0).IsName("fight"));
            yield return new WaitForSeconds(anim.GetCurrentAnimatorStateInfo(0).length);

            anim.Play("eat");
            this.variant = true;

            yield return new WaitUntil(() => anim.GetCurrentAnimatorStateInfo(0).IsName("eat"));
            yield return new WaitForSeconds(anim.GetCurrentAnimatorStateInfo(0).length);

            if (nextGoalObject != null && nextGoalObject.GetComponent<rootPrefabProperties>() != null) {
                gameObject.GetComponent<ChangeSesshaftScript>().AnimalSwitchVariant();
                UnityEngine.Object.Instantiate(this.juiceFX, nextGoalObject.transform.position, Quaternion.Euler(new Vector3(-90, 0, 0)));
                Destroy(nextGoalObject);
            }
            else {
                anim.Play("sad");
            }
        } else {
            anim.Play("sad");
        }
        goalObject = null;
        eatFlowerForLoveCoroutineExecuted = false;
    }

    /// <summary>
    /// Variant version for animals: requires the target unmoved and with an active AnimalScript,
    /// kills it, sets variant and switches the model when its candy arrives.
    /// </summary>
    private IEnumerator eatAnimalForVariant()
    {
        this.eatAnimalForLoveCoroutineExecuted = true;
        Debug.Log("detect animal");
        Debug.Log(goalObject.tag);
        if (goalObject.GetComponent<rootPrefabProperties>() != null && this.xOldTransformOfGoalObject == this.goalObject.transform.position.x && this.yOldTransformOfGoalObject == this.goalObject.transform.position.y && this.zOldTransformOfGoalObject == this.goalObject.transform.position.z && goalObject.GetComponent<AnimalScript>().isActiveAndEnabled) {
            GameObject itemToSpawn = goalObject.GetComponent<AnimalScript>().spawnLiveCandy;
            anim.Play("fight");
            goalObject.SendMessage("killAnimal", this.gameObject, SendMessageOptions.DontRequireReceiver);

            yield return new WaitUntil(() => anim.GetCurrentAnimatorStateInfo(0).IsName("fight"));
            yield return new WaitForSeconds(anim.GetCurrentAnimatorStateInfo(0).length);

            anim.Play("eat");
            this.variant = true;

            yield return new WaitUntil(() => anim.GetCurrentAnimatorStateInfo(0).IsName("eat"));
            yield return new WaitForSeconds(anim.GetCurrentAnimatorStateInfo(0).length);

            if (nextGoalObject != null && nextGoalObject.GetComponent<rootPrefabProperties>() != null) {
                gameObject.GetComponent<ChangeSesshaftScript>().AnimalSwitchVariant();
                UnityEngine.Object.Instantiate(this.juiceFX, nextGoalObject.transform.position, Quaternion.Euler(new Vector3(-90, 0, 0)));
                Destroy(nextGoalObject);
            }
            else {
                anim.Play("sad");
            }
        } else {
            anim.Play("sad");
        }
        goalObject = null;
        eatAnimalForLoveCoroutineExecuted = false;
    }

    // triggered by shovel
    private void animalGoTo(object[] valuesForAnimal)
    {
        // Set before the enabled check, so a disabled script still marks itself as led by the
        // player.
        this.animalLeadByPlayer = true;

        if (!gameObject.GetComponent<AnimalScript>().enabled) {
            Debug.Log("Script not active");
            return;
        }

        Debug.Log("Script active");

        goalObject = (GameObject)valuesForAnimal[0];
        Transform specificPosOfGoalObject = (Transform)valuesForAnimal[1];

        if (goalObject != null && goalObject.tag == "Animal") {
            Debug.Log("goal is animal");
            // The target remembers who is after it, which keeps its own random walks from starting
            // while this animal heads for it.
            goalObject.GetComponent<AnimalScript>().animalThatAnimalIsGoalObjectFor = this.gameObject;
        }

        // The position snapshot is only taken when no specific Transform is given; otherwise the
        // previous snapshot stays, and the love eat checks compare against it.
        if (specificPosOfGoalObject == null) {
            this.xOldTransformOfGoalObject = goalObject.transform.position.x;
            this.yOldTransformOfGoalObject = goalObject.transform.position.y;
            this.zOldTransformOfGoalObject = goalObject.transform.position.z;
            SetDestination(goalObject.transform.position);
            generateRandomPosScript.registPositionOfAnimal(gameObject, goalObject.transform.position);
        } else {
            this.SetDestination(specificPosOfGoalObject.position);
            generateRandomPosScript.registPositionOfAnimal(gameObject, specificPosOfGoalObject.position);
        }
        
    }

    /// <summary>
    /// Starting love resets every eatLove counter to zero so the food needs must be met again,
    /// hides the heart and enters in-love mode, which sends the animal to its house at the next
    /// quarter hour.
    /// </summary>
    private void startLove()
    {
        if (!gameObject.GetComponent<AnimalScript>().enabled) {
            Debug.Log("Script not active");
            return;
        }

        Debug.Log("Script active");

        Debug.Log("started love process between two animals");
        for (int i = 0; i < eatLove.Length; i++) {
            eatLove[i].eatedObjects = 0;
        }
        readyForLove = false;
        readyForLoveHeart.SetActive(false);
        inLoveMode = true;
    }

    /// <summary>
    /// Turns the animal to face the goal in the XZ plane. atan(x / z) covers only half the circle,
    /// so 180 degrees is subtracted when z is not positive. Example: direction (1, 0, -1) gives
    /// -45, then -225, which equals 135 degrees.
    /// </summary>
    private void preGoalRotation()
    {
        if (this.goalObject != null && this.goalObject.GetComponent<rootPrefabProperties>() != null) {

            float yRotFormerNPC = this.gameObject.transform.rotation.y;
            Vector3 transFormNPC = gameObject.transform.position;
            Vector3 distNPC = goalObject.transform.position;
            Vector3 neededRotationVector = distNPC - transFormNPC;
            float degreAng = (Mathf.Atan(neededRotationVector.x / neededRotationVector.z) * 180 / Mathf.PI);

            if ((neededRotationVector.x <= 0 && neededRotationVector.z <= 0) || (neededRotationVector.x >= 0 && neededRotationVector.z <= 0)) {
                degreAng = degreAng - 180;
            }
            Debug.Log("neededRotationVector" + transFormNPC.ToString() + distNPC.ToString() + neededRotationVector.ToString() + degreAng.ToString());
       
            transform.eulerAngles = new Vector3(this.gameObject.transform.rotation.eulerAngles.x, degreAng, this.gameObject.transform.rotation.eulerAngles.z);
        }
    }

    // triggered by player
    private void getLiveOfCollidingObject()
    {
        if (!this.gameObject.GetComponent<AnimalScript>().enabled) {
            Debug.Log("Script not active");
            return;
        }

        Debug.Log("Script active");

        GameObject.FindGameObjectWithTag("Cursor").GetComponent<Shovel>().liveOfCollidingObject = lives;
        GameObject.FindGameObjectWithTag("Cursor").GetComponent<Shovel>().isDamageAble = isDamageAble;
    }

    // triggered by shovel
    private void damage()
    {
        if (!gameObject.GetComponent<AnimalScript>().enabled) {
            Debug.Log("Script not active");
            return;
        }

        Debug.Log("Script active");

        if (isDamageAble) {
            this.lives--;
            GameObject.FindGameObjectWithTag("Cursor").GetComponent<Shovel>().liveOfCollidingObject = lives;
            gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>().isStopped = true;
            gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>().ResetPath();
            this.animalLeadByPlayer = false;
            anim.Play("damage");
        }
    }

    /// <summary>
    /// Called on the target by an attacking animal: spawns confetti, the item drops and a life
    /// candy in the scale box as death does, hands the candy to the attacker and destroys this
    /// animal.
    /// </summary>
    private void killAnimal(GameObject animal)
    {
        Instantiate(confettiFX, gameObject.transform.position, Quaternion.Euler(new Vector3(-90, 0, 0)));
        float xPos = gameObject.transform.position.x;
        float yPos = gameObject.transform.position.y;
        float zPos = gameObject.transform.position.z;
        float xSca = gameObject.transform.localScale.x;
        float zSca = gameObject.transform.localScale.z;
        float xPos1 = xPos - xSca / 2;
        float xPos2 = xPos + xSca / 2;
        float zPos1 = zPos - zSca / 2;
        float zPos2 = zPos + zSca / 2;

        foreach (GameObject item in spawningItems) {
            Vector3 spawningItemPos = new Vector3(UnityEngine.Random.Range(xPos1, xPos2), yPos, UnityEngine.Random.Range(zPos1, zPos2));
            Instantiate(item, spawningItemPos, Quaternion.identity);
        }

        Vector3 spawningLifeCandyPos = new Vector3(UnityEngine.Random.Range(xPos1, xPos2), yPos, UnityEngine.Random.Range(zPos1, zPos2));
        // This local shadows the field, so only the attacker's nextGoalObject receives the candy
        // and this animal's own field is unchanged.
        GameObject nextGoalObject = Instantiate(spawnLiveCandy, spawningLifeCandyPos, Quaternion.identity);

        // The attacker receives the candy through AnimalScript when that component is enabled,
        // otherwise through its WildAnimalScript.
        if (animal.GetComponent<AnimalScript>().enabled) {
            animal.GetComponent<AnimalScript>().nextGoalObject = nextGoalObject;
        }
        else {
            animal.GetComponent<WildAnimalScript>().nextGoalObject = nextGoalObject;
        }
        GameObject.Destroy(gameObject);
    }

    /// <summary>
    /// Shows the producing bar with 0 to 3 segments for two seconds, then hides the display unless
    /// the animal is ready for love and puts the heart sprite back; Update restores the full bar
    /// when readyForProducing is set.
    /// </summary>
    private IEnumerator showEatForProducingBar(int ate)
    {
        if (ate == 0) {
            readyForLoveHeart.transform.Find("Image").GetComponent<UnityEngine.UI.Image>().sprite = eatForProducingBar0;
        }
        if (ate == 1) {
            readyForLoveHeart.transform.Find("Image").GetComponent<UnityEngine.UI.Image>().sprite = eatForProducingBar1;
        }
        if (ate == 2) {
            readyForLoveHeart.transform.Find("Image").GetComponent<UnityEngine.UI.Image>().sprite = eatForProducingBar2;
        }
        if (ate == 3) {
            readyForLoveHeart.transform.Find("Image").GetComponent<UnityEngine.UI.Image>().sprite = eatForProducingBar3;
        }
        this.showEatForProducingBarCoroutine = true;
        this.eatForProducingBarOn = true;
        readyForLoveHeart.SetActive(true);

        yield return new WaitForSeconds(2);

        if (!readyForLove) {
            readyForLoveHeart.SetActive(false);
            this.eatForProducingBarOn = false;
            this.showEatForProducingBarCoroutine = false;
        }
        this.showEatForProducingBarCoroutine = false;
        readyForLoveHeart.transform.Find("Image").GetComponent<UnityEngine.UI.Image>().sprite = heart;
    }

    /// <summary>
    /// OnEnable and OnDisable pair the subscription to the static minute event, so a disabled or
    /// destroyed animal is no longer called.
    /// </summary>
    private void OnEnable()
    {
        TimeScript.OnMinuteChanged += onMinuteChanged;
    }

    private void OnDisable()
    {
        TimeScript.OnMinuteChanged -= onMinuteChanged;
    }

    private void onMinuteChanged()
    {
        // An animal in the middle of a flower or animal meal does not start a walk.
        bool isEatingRightNow = this.eatFlowerForLoveCoroutineExecuted || this.eatAnimalForLoveCoroutineExecuted;

        // A walk starts only when the current minute equals nextNaturalWalkMinute exactly and the
        // animal has no goal, is not led, in love, tired or sleeping; timeMinute is the value
        // copied by the last Update.
        if (this.goalObject == null && !this.animalLeadByPlayer && !this.inLoveMode && timeMinute == this.nextNaturalWalkMinute && !this.isSleeping && !this.isTired && !isEatingRightNow) {
            // && binds tighter than ||, so this passes when no animal targets this one, or when
            // the targeting wild or garden animal is active and has a different goal.
            if (this.animalThatAnimalIsGoalObjectFor == null || this.animalThatAnimalIsGoalObjectFor != null && this.animalThatAnimalIsGoalObjectFor.GetComponent<WildAnimalScript>().isActiveAndEnabled && this.animalThatAnimalIsGoalObjectFor.GetComponent<WildAnimalScript>().goalObject!= this.gameObject || this.animalThatAnimalIsGoalObjectFor != null && this.animalThatAnimalIsGoalObjectFor.GetComponent<AnimalScript>().isActiveAndEnabled && this.animalThatAnimalIsGoalObjectFor.GetComponent<AnimalScript>().goalObject != this.gameObject) {
               
                this.animalThatAnimalIsGoalObjectFor = null; // animal is not in love, if animals have been moved

                GameObject candy = null;
                foreach (rootPrefabProperties foundedObject in FindObjectsOfType<rootPrefabProperties>()) {
                    if (foundedObject.GetComponent<rootPrefabProperties>().prefabName == "sourBonbon") {
                        candy = foundedObject.gameObject;
                        break;
                    }
                }
                // Integer Random.Range(1, 3) returns 1 or 2, so an existing sour bonbon is chosen
                // as the goal half of the time.
                if (candy != null && UnityEngine.Random.Range(1, 3) == 1) {
                    this.goalObject = candy;
                    this.SetDestination(goalObject.transform.position);
                    generateRandomPosScript.registPositionOfAnimal(gameObject, goalObject.transform.position);

                    this.xOldTransformOfGoalObject = goalObject.transform.position.x;
                    this.yOldTransformOfGoalObject = goalObject.transform.position.y;
                    this.zOldTransformOfGoalObject = goalObject.transform.position.z;
                }
                else {
                    // Otherwise the NavMesh helper picks a spot kept apart from the positions of
                    // other animals, and the chosen spot is registered so later picks avoid it.
                    Vector3 randomPosWithDistToOtherAnimals = generateRandomPosScript.getRandomPositionWithDistToOtherAnimals();
                    if (gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled) {
                        this.SetDestination(randomPosWithDistToOtherAnimals);
                    }
                    generateRandomPosScript.registPositionOfAnimal(gameObject, randomPosWithDistToOtherAnimals);
                }

                

                // The next walk is 55 to 59 minutes later, wrapped into 0 to 59. Example: 15 plus
                // 57 is 72, which wraps to 12.
                nextNaturalWalkMinute += UnityEngine.Random.Range(55, 60);
                if (nextNaturalWalkMinute >= 60) {
                    nextNaturalWalkMinute -= 60;
                }
            }
        }
    }

    //Wird in der NNavigationsschnittstelle aufgerufen
    public void SetDestination(Vector3 destPos)
    {
        if (!isFlyAnimal) {
            this.agent.SetDestination(destPos);
        } else {
            if (Vector3.Distance(gameObject.transform.position, destPos) < minDistanceAnimalFly && !fly && !inLoveMode && !isTired) {
                this.agent.SetDestination(destPos);
            } else {
                Debug.Log("Animal fly");
                fly = true;
                this.flightDestinationSetToAgent = false;
                this.reachedCruisingAltitude = false;
                this.flightStoped = false;
                this.flightDestination = destPos;
            }
        }
    }
}

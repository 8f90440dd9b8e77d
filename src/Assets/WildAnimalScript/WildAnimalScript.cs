/*
 * Drives one wild animal each frame. It reads game time and area bounds from the TimeScript on the
 * main camera, eats a goal object once it is within reach, and recomputes whether the garden's
 * ground counts, placed prefabs and eaten food meet its visit and sesshaft requirements. Timed
 * walks come from the static TimeScript.OnMinuteChanged event, which picks a wild-area point, a
 * needed food, a SourAnimalScript target or a free garden point, and every choice goes through
 * SetDestination. For flying animals, the model child is raised and lowered by hand while the
 * NavMeshAgent moves the root. Flower and animal meals run as coroutines, and two flags guard them
 * and also pause timed walks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.AI;
using System;
using UnityEngine.VFX;

/*
Class attached to model of one animal which represents the control of animal in its wild area to walk around with
the fly character if the distance is high enough.
 */
public class WildAnimalScript : MonoBehaviour
{

    /// <summary>
    /// Recomputed every frame in Update from groundVisit and inGardenVisit, so a value set from
    /// outside lasts only until the next frame.
    /// </summary>
    public bool readyForVisit; //animal is ready for visit in garden
    public bool visited;//animal visited the garden

    /// <summary>
    /// Recomputed every frame in Update from groundSesshaft, inGardenSesshaft and eatSesshaft, like
    /// readyForVisit.
    /// </summary>
    public bool sesshaft;//animal is ready to be sesshaft in the garden
    /// <summary>
    /// Lowered only by damage(); Update checks it afterwards and destroys the animal when it is
    /// zero or less.
    /// </summary>
    public int lives; //when it reaches zero the animal is destroyed

    /// <summary>
    /// Also copied to the Shovel on the Cursor object by getLiveOfCollidingObject.
    /// </summary>
    public bool isDamageAble; //if it is false, the shovel would not hurt animal

    //if distance to food is smaller than distanceToFood then the above or below specific behaviour is executed
    public float distanceToFood;
    /// <summary>
    /// Every entry must reach its needInGarden count for a visit; an empty array counts as
    /// satisfied.
    /// </summary>
    public groundForVisit[] groundVisit; //representing the needed prefabs in ground for visit
    /// <summary>
    /// Every entry's foundedObjects must reach countOfInGarden for a visit; an empty array counts
    /// as satisfied.
    /// </summary>
    public inGardenForVisit[] inGardenVisit; //representing the needed prefabs in garden for visit
    /// <summary>
    /// Current target to walk to and eat. It is chosen in onMinuteChanged and set back to null
    /// after an item or seed is eaten, or when an eating coroutine ends.
    /// </summary>
    public GameObject goalObject;
    public groundForSesshaft[] groundSesshaft; //representing the needed prefabs in ground for sesshaft
    /// <summary>
    /// Each entry's eatedObjects rises only when the goal still matches the entry and has not moved
    /// since it was chosen; sesshaft needs every entry to reach countOfEat.
    /// </summary>
    public eatForSesshaft[] eatSesshaft; //representing the prefabs which must be eaten to be sesshaft
    public inGardenForSesshaft[] inGardenSesshaft; //representing the needed prefabs in garden for sesshaft

    /// <summary>
    /// Used directly by SetDestination and the flight code. Other code fetches the NavMeshAgent
    /// with GetComponent, so both are expected to be the same component.
    /// </summary>
    public NavMeshAgent agent;
    public GenerateRandomPosWithDistToOtherLives generateRandomPosScript; //generates random position to walk around
    //the current position in the previous frame
    public float xOldTransformOfGoalObject;
    /// <summary>
    /// With the X and Z fields, this holds the goal's position at the moment onMinuteChanged chose
    /// it. A meal counts toward eatSesshaft only if the goal is still exactly there.
    /// </summary>
    public float yOldTransformOfGoalObject;
    public float zOldTransformOfGoalObject;
    //eating the following object when the goal object was eated
    public GameObject nextGoalObject;

    /// <summary>
    /// Cached from TimeScript at the start of each Update; onMinuteChanged compares against the
    /// cached minute from the last frame.
    /// </summary>
    private int timeDay; //time that is updated by the TimeScript
    private int timeHour;
    private float timeMinute;


    /// <summary>
    /// Set for the whole run of eatFlowerForLove so Update does not start it twice, and read by
    /// onMinuteChanged to skip timed walks during the meal.
    /// </summary>
    public bool eatFlowerForSesshaftCoroutineExecuted;//eatFlowerForSesshaft coroutine started
    /// <summary>
    /// Same role as the flower flag, for eatAnimalForSesshaft.
    /// </summary>
    public bool eatAnimalForSesshaftCoroutineExecuted;//eatAnimalForSesshaft coroutine started

    public Animator anim;

    public GameObject confettiFX;
    public GameObject juiceFX;

    /// <summary>
    /// Stops LevelManager.AnimalVisit from being reported more than once.
    /// </summary>
    public bool achievementMethodAnimalVisitExecuted;

    public int nextNaturalWalkMinute; //walk to a random position in the garden in the minute
    //animal is listed in the next following variables

    public bool isFlyAnimal;
    public int minDistanceAnimalFly; //if the distance is higher the agent flys
    public int minDistanceAnimalLand; //if the distance is smaller the agent stops flying and land on the ground
    public int cruisingAltitude;//the animal goes to this y-coordinate when it begins to fly
    public float onGroundYCoord;//y-Coordinate of the ground

    public GameObject model;

    /// <summary>
    /// True from the moment SetDestination starts a flight until Update puts the model back on the
    /// ground.
    /// </summary>
    public bool fly;
    /// <summary>
    /// Once true, Update stops climbing and hands flightDestination to the agent.
    /// </summary>
    public bool reachedCruisingAltitude;
    public Vector3 flightDestination;
    /// <summary>
    /// Makes sure the doubled speed and the flight destination are given to the agent only once per
    /// flight.
    /// </summary>
    public bool flightDestinationSetToAgent;
    /// <summary>
    /// Makes sure the agent is stopped only once when landing starts.
    /// </summary>
    public bool flightStoped;

    /// <summary>
    /// Agent speed captured in Start. Flights double it and landing restores it.
    /// </summary>
    public float normalSpeed;

    /// <summary>
    /// Set by SetDestination from whether the destination lies outside the garden rectangle.
    /// </summary>
    public bool nextGoalInWildArea;

    protected virtual void Start()
	{
        //initialise references and the first natural walk
        anim = gameObject.GetComponentInChildren<Animator>();
        // Requires an object named "NavMesh" with the random-position component; the result is
        // later used to pick garden points and register each chosen destination.
        generateRandomPosScript = GameObject.Find("NavMesh").GetComponent<GenerateRandomPosWithDistToOtherLives>();
        // Random.Range with ints excludes the upper bound, so the first timed walk falls in minute
        // 25 to 34.
        nextNaturalWalkMinute = UnityEngine.Random.Range(25, 35);
        // Stored before any flight changes the speed, so landing can restore it.
        normalSpeed = gameObject.GetComponent<NavMeshAgent>().speed;
    }

    /// <summary>
    /// Runs in a fixed order each frame: cache time, handle a reachable goal, recompute visit and
    /// sesshaft state, rebuild the food list, handle death, set animation flags, advance flight,
    /// then report a first visit. Later steps read what earlier steps wrote.
    /// </summary>
    protected virtual void Update()
	{
        //update time of the TimeScript
        if (gameObject.GetComponent<WildAnimalScript>().enabled == false)
        {
            Debug.Log("Script not active");
            return;
        }
        Debug.Log("Script active");
        // Every TimeScript value is looked up again through the main camera on each read, so that
        // camera must carry TimeScript (and LevelManager for the visit report).
        timeMinute = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().minutes;
        timeHour = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().hours;
        timeDay = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().days;

        float GardenSizeX1 = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().GardenSizeX1;
        float GardenSizeX2 = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().GardenSizeX2;
        float GardenSizeZ1 = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().GardenSizeZ1;
        float GardenSizeZ2 = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().GardenSizeZ2;
        float CompleteAreaSizeX1 = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().CompleteAreaSizeX1;
        float CompleteAreaSizeX2 = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().CompleteAreaSizeX2;
        float CompleteAreaSizeZ1 = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().CompleteAreaSizeZ1;
        float CompleteAreaSizeZ2 = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().CompleteAreaSizeZ2;

        
        //if the goal object is close enough, act on it depending on its tag
        if (goalObject != null)
        {
            // Logs the same reach radius that the next statement subtracts.
            print("size" + (((Mathf.Sqrt(Mathf.Pow(gameObject.GetComponent<BoxCollider>().size.x, 2) + Mathf.Pow(gameObject.GetComponent<BoxCollider>().size.z, 2))
                + (Mathf.Sqrt(Mathf.Pow(goalObject.GetComponent<BoxCollider>().size.x, 2) + Mathf.Pow(goalObject.GetComponent<BoxCollider>().size.z, 2))))
                / 2)));
            // Gap between the two bodies: the distance between centres minus the average of both
            // colliders' XZ diagonals. Example: own collider 3 by 4 gives diagonal 5, goal 6 by 8
            // gives 10, the average is 7.5, so centres 10 apart give away = 2.5, which is then
            // compared with distanceToFood.
            float away = Vector3.Distance(gameObject.transform.position, goalObject.transform.position)
                - (((Mathf.Sqrt(Mathf.Pow(gameObject.GetComponent<BoxCollider>().size.x, 2) + Mathf.Pow(gameObject.GetComponent<BoxCollider>().size.z, 2))
                + (Mathf.Sqrt(Mathf.Pow(goalObject.GetComponent<BoxCollider>().size.x, 2) + Mathf.Pow(goalObject.GetComponent<BoxCollider>().size.z, 2))))
                / 2));

            if (away <= distanceToFood)
            {

                // Only prefabs with rootPrefabProperties are acted on. Once in reach, the animal
                // turns to the goal and its path is cleared, which happens again every frame while
                // a coroutine is still running.
                if (goalObject != null && goalObject.GetComponent<rootPrefabProperties>() != null)
                {
                    preGoalRotation();
                    MonoBehaviour.print("away: " + away);
                    gameObject.GetComponent<NavMeshAgent>().isStopped = true;
                    gameObject.GetComponent<NavMeshAgent>().ResetPath();
                    //eat item or seed
                    if (goalObject.tag == "Item" || goalObject.tag == "Seed")
                    {
                        //play eat animation
                        Debug.Log("detect item");
                        // Searches for the first eatSesshaft entry that matches the goal's prefab
                        // name and still needs eating. If none matches, i ends at the last index;
                        // if the array is empty, i stays -1, and the Length check below keeps it
                        // from being used.
                        int i = -1;
                        while (i < eatSesshaft.Length - 1)
                        {
                            i++;
                            if (goalObject.GetComponent<rootPrefabProperties>() != null &&
                                goalObject.gameObject.GetComponent<rootPrefabProperties>().prefabName == eatSesshaft[i].PrefabEat
                                && eatSesshaft[i].countOfEat > eatSesshaft[i].eatedObjects)
                            {
                                break;
                            }
                        }
                        if (eatSesshaft.Length != 0 && goalObject.GetComponent<rootPrefabProperties>() != null)
                        {
                            // Counts the meal only if the entry found really matches and the goal
                            // has not moved from where it was chosen. Otherwise the item or seed
                            // is still eaten and destroyed, but not counted.
                            if (goalObject.gameObject.GetComponent<rootPrefabProperties>().prefabName == eatSesshaft[i].PrefabEat
                                && eatSesshaft[i].countOfEat > eatSesshaft[i].eatedObjects && xOldTransformOfGoalObject == goalObject.transform.position.x
                                && yOldTransformOfGoalObject == goalObject.transform.position.y
                                && zOldTransformOfGoalObject == goalObject.transform.position.z)
                            {
                                
                                //destroy eated food
                                anim.Play("eat");
                                eatSesshaft[i].eatedObjects++;
                                if (goalObject != null)
                                {
                                    Instantiate(juiceFX, goalObject.transform.position, Quaternion.Euler(new Vector3(-90f, 0, 0)));
                                    Destroy(goalObject);
                                }
                            } else if(goalObject != null)
                            {
                                anim.Play("eat");
                                Instantiate(juiceFX, goalObject.transform.position, Quaternion.Euler(new Vector3(-90f, 0, 0)));
                                Destroy(goalObject);
                            }
                            else
                            {
                                anim.Play("sad");
                            }
                        }
                        else if(goalObject != null)
                        {
                            anim.Play("eat");
                            Instantiate(juiceFX, goalObject.transform.position, Quaternion.Euler(new Vector3(-90f, 0, 0)));
                            Destroy(goalObject);
                        }
                        else
                        {
                            anim.Play("sad");
                        }
                        // Cleared here, so the flower and animal checks below are skipped in the
                        // same frame.
                        goalObject = null;
                        
                    }
                    //eat flower shortly after it spawns a new flower which is called an blossom
                    if (goalObject != null && goalObject.tag == "Flower" && !eatFlowerForSesshaftCoroutineExecuted)
                    {
                        // The flag is set inside the coroutine on its first step, which blocks a
                        // second start on later frames while the meal is in progress.
                        StartCoroutine(eatFlowerForLove());
                    }

                    //eat animal and spawn the status candy and destroy the animal
                    if (goalObject != null && goalObject.tag == "Animal" && !goalObject.GetComponent<AnimalScript>().fly && !eatAnimalForSesshaftCoroutineExecuted)
                    {
                        StartCoroutine(eatAnimalForSesshaft());
                    }
                }

            }

        }

        //registers all prefabs of the certain ground for ability of visiting the garden
        foreach (groundForVisit ground in groundVisit)
        {
            // Stays 0 for any ground name other than the three handled, so such an entry can only
            // be met when needInGarden is 0 or less.
            int found = 0;

            if (ground.GroundInGarden == "grass")
            {
                // Needs an object named "Ground" with a TerrainScript that keeps the ground
                // counts.
                found = GameObject.Find("Ground").GetComponent<TerrainScript>().countOfGrass;
            }
            if (ground.GroundInGarden == "dryGround")
            {
                found = GameObject.Find("Ground").GetComponent<TerrainScript>().countOfDryGround;
            }
            if (ground.GroundInGarden == "ground")
            {
                found = GameObject.Find("Ground").GetComponent<TerrainScript>().countOfGround;
            }
            ground.foundInGarden = found;
        }
        //registers all prefabs which the wildAnimal needs in certain quantity in its canvas to visit the garden
        rootPrefabProperties[] objectsInScene = FindObjectsOfType<rootPrefabProperties>();
        foreach (inGardenForVisit sessile_inGarden in inGardenVisit)
        {
            int foundedObjects = 0;
            foreach (rootPrefabProperties sessile in objectsInScene)
            {      
                // Counts scene objects whose prefab name equals the required one. Example: three
                // placed objects named like PrefabInGarden give foundedObjects 3.
                if (sessile.GetComponent<rootPrefabProperties>().prefabName == sessile_inGarden.PrefabInGarden)
                {
                    foundedObjects += 1;
                }
                sessile_inGarden.foundedObjects = foundedObjects;
            }
        }

        // Counts how many ground requirements are met. A visit needs all of them, checked by
        // comparing the count with the array length.
        int suffusion_ground_visit = 0;
        foreach (groundForVisit ground in groundVisit)
        {
            if (ground.foundInGarden >= ground.needInGarden)
            {
                suffusion_ground_visit += 1;
            }
        }
        int suffusion_inGarden_visit = 0;
        foreach (inGardenForVisit sessile_inGarden in inGardenVisit)
        {
            if (sessile_inGarden.foundedObjects >= sessile_inGarden.countOfInGarden)
            {
                suffusion_inGarden_visit += 1;
            }
        }
        Debug.Log("suffusedDesireInGardenLove" + suffusion_inGarden_visit);
        // Both conditions hold trivially for empty arrays, so an animal with no visit requirements
        // is always ready.
        if (suffusion_ground_visit >= groundVisit.Length && suffusion_inGarden_visit >= inGardenVisit.Length)
        {
            readyForVisit = true;
        }
        else
        {
            readyForVisit = false;
        }

        //registers all prefabs of the certain ground for ability of living sesshaft in the garden and eating  their 
        //fetish food
        foreach (groundForSesshaft ground in groundSesshaft)
        {
            int found = 0;

            if (ground.GroundInGarden == "grass")
            {
                found = GameObject.Find("Ground").GetComponent<TerrainScript>().countOfGrass;
            }
            if (ground.GroundInGarden == "dryGround")
            {
                found = GameObject.Find("Ground").GetComponent<TerrainScript>().countOfDryGround;
            }
            if (ground.GroundInGarden == "ground")
            {
                found = GameObject.Find("Ground").GetComponent<TerrainScript>().countOfGround;
            }
            ground.foundInGarden = found;
        }
        //registers all prefabs which the wildAnimal needs in certain quantity in its canvas to be sesshaft in the garden
        foreach (inGardenForSesshaft sessile_inGarden in inGardenSesshaft)
        {
            int foundedObjects = 0;
            foreach (rootPrefabProperties sessile in objectsInScene)
            {
                if (sessile.GetComponent<rootPrefabProperties>().prefabName == sessile_inGarden.PrefabInGarden)
                {
                    foundedObjects += 1;
                }
                sessile_inGarden.foundedObjects = foundedObjects;
            }
        }
        // Rebuilt from scratch every frame. onMinuteChanged takes its first element as the next
        // food target.
        objectsAnimalNeedToEatInGarden.Clear();
        foreach (eatForSesshaft sessile_inGarden in eatSesshaft)
        {
            int foundedObjects = 0;
            foreach (rootPrefabProperties sessile in objectsInScene)
            {
                // Adds at most as many objects as the entry still needs. Example: countOfEat 3
                // with eatedObjects 1 adds up to 2 matching objects.
                if (sessile.GetComponent<rootPrefabProperties>().prefabName == sessile_inGarden.PrefabEat
                    && foundedObjects < (sessile_inGarden.countOfEat- sessile_inGarden.eatedObjects))
                {
                    // Animal-tagged objects are listed only if their own WildAnimalScript is
                    // disabled.
                    if (!(sessile.tag == "Animal") || !sessile.GetComponent<WildAnimalScript>().enabled)
                    {
                        objectsAnimalNeedToEatInGarden.Add(sessile.gameObject);
                        foundedObjects += 1;
                    }
                }
            }
        }

        int suffusion_ground_sesshaft = 0;
        foreach (groundForSesshaft ground in groundSesshaft)
        {
            if (ground.foundInGarden >= ground.needInGarden)
            {
                suffusion_ground_sesshaft += 1;
            }
        }
        int suffusion_inGarden_sesshaft = 0;
        foreach (inGardenForSesshaft sessile_inGarden in inGardenSesshaft)
        {
            if (sessile_inGarden.foundedObjects >= sessile_inGarden.countOfInGarden)
            {
                suffusion_inGarden_sesshaft += 1;
            }
        }
        int suffusion_eatforsesshaft = 0;
        foreach (eatForSesshaft sessile_inGarden in eatSesshaft)
        {
            // An eat requirement is met once eatedObjects reaches countOfEat; nothing here lowers
            // eatedObjects.
            if (sessile_inGarden.eatedObjects >= sessile_inGarden.countOfEat)
            {
                suffusion_eatforsesshaft += 1;
            }
        }
        Debug.Log("suffusedDesireInGardenLove" + suffusion_inGarden_sesshaft);
        // All three groups must be fully met; any empty group counts as met.
        if (suffusion_ground_sesshaft >= groundSesshaft.Length && suffusion_inGarden_sesshaft >= inGardenSesshaft.Length 
            && suffusion_eatforsesshaft >= eatSesshaft.Length)
        {
            sesshaft = true;
        }
        else
        {
            sesshaft = false;
        }

        //animal dies when it has no lives left
        if (lives <= 0)
        {
            Instantiate(confettiFX, gameObject.transform.position, Quaternion.Euler(new Vector3(-90f, 0, 0)));
            // Destroy takes effect after this frame, so the rest of Update still runs once.
            Destroy(gameObject);
        }

        // Exactly one of walk, fly and idle is true. Flying wins, then an agent speed below 0.15
        // counts as standing still.
        if (fly)
        {
            anim.SetBool("walk", false);
            anim.SetBool("fly", true);
            anim.SetBool("idle", false);
        }
        else if (gameObject.GetComponent<NavMeshAgent>().velocity.magnitude < 0.15f)
        {
            Debug.Log("stop");
            anim.SetBool("idle", true);
            anim.SetBool("walk", false);
            anim.SetBool("fly", false);

        }
        else
        {

            anim.SetBool("walk", true);
            anim.SetBool("fly", false);
            anim.SetBool("idle", false);
        }

        if (fly)
        {
            // Takeoff: only the model child rises, at 10 units per second, until it passes
            // cruising altitude plus the same offset that the landing code adds to the ground
            // height.
            if (model.transform.position.y <= cruisingAltitude + 0.4970971f && !reachedCruisingAltitude)
            {
                Debug.Log("bird takeof");
                model.transform.position += new Vector3(0f, 10f, 0f) * Time.deltaTime;
            }
            else
            {
                Debug.Log("bird fly");
                reachedCruisingAltitude = true;
                // At altitude, the agent is sent to flightDestination once at double speed; from
                // then on the agent moves the root horizontally.
                if (!flightDestinationSetToAgent)
                {
                    gameObject.GetComponent<NavMeshAgent>().speed = 2 * normalSpeed;
                    agent.SetDestination(flightDestination);
                    flightDestinationSetToAgent = true;
                }
            }
            Debug.Log("landing" + (model.transform.position.y > onGroundYCoord));
            // Landing starts when the root is within minDistanceAnimalLand of the destination,
            // measured in 3D from the root, not from the raised model.
            if (Vector3.Distance(gameObject.transform.position, flightDestination) <= minDistanceAnimalLand)
            {
                reachedCruisingAltitude = true;
                Debug.Log("bird landing");
                if (!flightStoped)
                {
                    gameObject.GetComponent<NavMeshAgent>().isStopped = true;
                    gameObject.GetComponent<NavMeshAgent>().ResetPath();
                    flightStoped = true;
                }
                // Descends at 10 units per second, then snaps to ground height plus the offset so
                // the model does not go below the ground.
                if (model.transform.position.y > onGroundYCoord + 0.4970971f)
                {
                    model.transform.position -= new Vector3(0f, 10f, 0f) * Time.deltaTime;
                    Debug.Log("position bird:" + model.transform.position.y + "position bird new:" + onGroundYCoord);
                }
                else
                {
                    model.transform.position = new Vector3(model.transform.position.x, onGroundYCoord + 0.4970971f, model.transform.position.z);
                    Debug.Log("bird taxi");
                    // Clears the flight state and restores normal speed, then walks the remaining
                    // distance on the NavMesh to the same destination.
                    fly = false;
                    flightDestinationSetToAgent = false;
                    reachedCruisingAltitude = false;
                    gameObject.GetComponent<NavMeshAgent>().speed = normalSpeed;
                    agent.isStopped = false;
                    agent.SetDestination(flightDestination);
                }
            }
        }


        // Reports the first time the animal is inside the garden while ready for visit; both flags
        // keep the report from repeating.
        if (readyForVisit && !visited && GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().
            coordinateInGarden(gameObject.transform.position.x,
            (gameObject.transform.position.z)))
        {
            Debug.Log("readyForVisit");
            if (!achievementMethodAnimalVisitExecuted)
            {
                achievementMethodAnimalVisitExecuted = true;
                GameObject.FindGameObjectWithTag("MainCamera").GetComponent<LevelManager>().AnimalVisit(gameObject.GetComponent<rootPrefabProperties>().prefabName);
                visited = true;
            }
        }

    }

    /// <summary>
    /// Flower meal. A fight animation plays while the flower is harvested, then an eat animation.
    /// When the flower was a counted need, the blossom in nextGoalObject is destroyed and counted.
    /// Every path ends by clearing goalObject and the running flag.
    /// </summary>
    IEnumerator eatFlowerForLove()
    {
        eatFlowerForSesshaftCoroutineExecuted = true;
        //play eat animation
        Debug.Log("detect flower");
        Debug.Log(goalObject.tag);
        // Same first-needed-entry search as for items; a -1 result is possible only with an empty
        // array, and the Length check below skips indexing then.
        int countNeedEatForSesshaft = -1;
        while (countNeedEatForSesshaft < eatSesshaft.Length - 1)
        {
            countNeedEatForSesshaft++;
            if (goalObject.GetComponent<rootPrefabProperties>() != null &&
                goalObject.gameObject.GetComponent<rootPrefabProperties>().prefabName ==
                eatSesshaft[countNeedEatForSesshaft].PrefabEat && eatSesshaft[countNeedEatForSesshaft].countOfEat >
                eatSesshaft[countNeedEatForSesshaft].eatedObjects)
            {
                break;
            }
        }
        if (eatSesshaft.Length != 0 && goalObject.GetComponent<rootPrefabProperties>() != null)
        {
            // Counting also requires the flower to be grown and unmoved since it was chosen.
            // Otherwise the harvest and animations still run, but nothing is counted or destroyed.
            if (goalObject.gameObject.GetComponent<rootPrefabProperties>().prefabName ==
                eatSesshaft[countNeedEatForSesshaft].PrefabEat && eatSesshaft[countNeedEatForSesshaft].countOfEat >
                eatSesshaft[countNeedEatForSesshaft].eatedObjects && xOldTransformOfGoalObject == goalObject.transform.position.x
                && yOldTransformOfGoalObject == goalObject.transform.position.y
                && zOldTransformOfGoalObject == goalObject.transform.position.z && goalObject.GetComponent<FlowerScript>().flowerGrown)
            {
                anim.Play("fight");
                // RequireReceiver makes Unity log an error if the goal has no harvestFlower
                // method.
                goalObject.SendMessage("harvestFlower", gameObject, SendMessageOptions.RequireReceiver);
                // Waits until the animator has really entered the fight state before reading its
                // length. Reading the length earlier would give the length of the previous state.
                yield return new WaitUntil(() => anim.GetCurrentAnimatorStateInfo(0).IsName("fight"));
                yield return new WaitForSeconds(anim.GetCurrentAnimatorStateInfo(0).length);
                anim.Play("eat");
                yield return new WaitUntil(() => anim.GetCurrentAnimatorStateInfo(0).IsName("eat"));
                yield return new WaitForSeconds(anim.GetCurrentAnimatorStateInfo(0).length);
                Debug.Log("destroy blossom");
                //destroy eated blossom
                if (nextGoalObject != null && nextGoalObject.GetComponent<rootPrefabProperties>() != null)
                {
                    eatSesshaft[countNeedEatForSesshaft].eatedObjects++;
                    Instantiate(juiceFX, nextGoalObject.transform.position, Quaternion.Euler(new Vector3(-90f, 0, 0)));
                    Destroy(nextGoalObject);
                }
                else
                {
                    anim.Play("sad");
                }
            }
            else if (goalObject != null)
            {
                anim.Play("fight");
                goalObject.SendMessage("harvestFlower", gameObject, SendMessageOptions.RequireReceiver);
                yield return new WaitUntil(() => anim.GetCurrentAnimatorStateInfo(0).IsName("fight"));
                yield return new WaitForSeconds(anim.GetCurrentAnimatorStateInfo(0).length);
                anim.Play("eat");
                yield return new WaitUntil(() => anim.GetCurrentAnimatorStateInfo(0).IsName("eat"));
                yield return new WaitForSeconds(anim.GetCurrentAnimatorStateInfo(0).length);
                Debug.Log("destroy blossom");
            }
            else
            {
                anim.Play("sad");
            }
        }
        else if (goalObject != null)
        {
            anim.Play("fight");
            goalObject.SendMessage("harvestFlower", gameObject, SendMessageOptions.RequireReceiver);
            yield return new WaitUntil(() => anim.GetCurrentAnimatorStateInfo(0).IsName("fight"));
            yield return new WaitForSeconds(anim.GetCurrentAnimatorStateInfo(0).length);
            anim.Play("eat");
            yield return new WaitUntil(() => anim.GetCurrentAnimatorStateInfo(0).IsName("eat"));
            yield return new WaitForSeconds(anim.GetCurrentAnimatorStateInfo(0).length);
            Debug.Log("destroy blossom");
        }
        else
        {
            anim.Play("sad");
        }
        goalObject = null;
        eatFlowerForSesshaftCoroutineExecuted = false;
    }
    /// <summary>
    /// Animal meal. This follows the flower coroutine, but sends killAnimal. Only the counting
    /// branch plays the eat animation and destroys and counts nextGoalObject; the other branches
    /// play only the fight.
    /// </summary>
    IEnumerator eatAnimalForSesshaft()
    {
        eatAnimalForSesshaftCoroutineExecuted = true;
        Debug.Log("detect animal");
        Debug.Log(goalObject.tag);
        //play eat animation
        int countNeedEatForLove = -1;
        while (countNeedEatForLove < eatSesshaft.Length - 1)
        {
            countNeedEatForLove++;
            if (goalObject.GetComponent<rootPrefabProperties>() != null &&
                goalObject.gameObject.GetComponent<rootPrefabProperties>().prefabName == eatSesshaft[countNeedEatForLove].PrefabEat
                && eatSesshaft[countNeedEatForLove].countOfEat > eatSesshaft[countNeedEatForLove].eatedObjects)
            {
                break;
            }
        }
        if (eatSesshaft.Length != 0 && goalObject.GetComponent<rootPrefabProperties>() != null)
        {

            // Counting also requires the prey's AnimalScript to be active and the prey to be
            // unmoved since it was chosen.
            if (goalObject.gameObject.GetComponent<rootPrefabProperties>().prefabName == eatSesshaft[countNeedEatForLove].PrefabEat
                && eatSesshaft[countNeedEatForLove].countOfEat > eatSesshaft[countNeedEatForLove].eatedObjects
                && xOldTransformOfGoalObject == goalObject.transform.position.x
                && yOldTransformOfGoalObject == goalObject.transform.position.y
                && zOldTransformOfGoalObject == goalObject.transform.position.z && goalObject.GetComponent<AnimalScript>().isActiveAndEnabled)
            {
                anim.Play("fight");
                goalObject.SendMessage("killAnimal", gameObject, SendMessageOptions.RequireReceiver);
                yield return new WaitUntil(() => anim.GetCurrentAnimatorStateInfo(0).IsName("fight"));
                yield return new WaitForSeconds(anim.GetCurrentAnimatorStateInfo(0).length);
                anim.Play("eat");
                yield return new WaitUntil(() => anim.GetCurrentAnimatorStateInfo(0).IsName("eat"));
                yield return new WaitForSeconds(anim.GetCurrentAnimatorStateInfo(0).length);
                //destroy eated animal
                if (nextGoalObject != null && nextGoalObject.GetComponent<rootPrefabProperties>() != null)
                {
                    eatSesshaft[countNeedEatForLove].eatedObjects++;
                    Instantiate(juiceFX, nextGoalObject.transform.position, Quaternion.Euler(new Vector3(-90f, 0, 0)));
                    Destroy(nextGoalObject);
                }
                else
                {
                    anim.Play("sad");
                }
            }
            else if (goalObject != null)
            {
                anim.Play("fight");
                goalObject.SendMessage("killAnimal", gameObject, SendMessageOptions.RequireReceiver);
                yield return new WaitUntil(() => anim.GetCurrentAnimatorStateInfo(0).IsName("fight"));
                yield return new WaitForSeconds(anim.GetCurrentAnimatorStateInfo(0).length);
            }
            else
            {
                anim.Play("sad");
            }
        }
        else if (goalObject != null)
        {
            anim.Play("fight");
            goalObject.SendMessage("killAnimal", gameObject, SendMessageOptions.RequireReceiver);
            yield return new WaitUntil(() => anim.GetCurrentAnimatorStateInfo(0).IsName("fight"));
            yield return new WaitForSeconds(anim.GetCurrentAnimatorStateInfo(0).length);
        }
        else
        {
            anim.Play("sad");
        }
        goalObject = null;
        eatAnimalForSesshaftCoroutineExecuted = false;
    }

    /// <summary>
    /// Turns only around Y to face the goal; pitch and roll are kept. The yaw is atan(x/z) in
    /// degrees, lowered by 180 when z is not positive. Example: direction (1, 0, -1) gives atan(-1)
    /// = -45, then -225, which faces +x, -z.
    /// </summary>
    private void preGoalRotation()
    {
        if (goalObject != null && goalObject.GetComponent<rootPrefabProperties>() != null)
        {
            Quaternion currentRotation = gameObject.transform.rotation;
            Vector3 pos1 = gameObject.transform.position;
            Vector3 pos2 = goalObject.transform.position;
            Vector3 direction = pos2 - pos1;
            float neededRotationAngle = Mathf.Atan(direction.x / direction.z) * Mathf.Rad2Deg;
            if ((direction.x <= 0 && direction.z <= 0) || (direction.x >= 0 && direction.z <= 0))
            {
                neededRotationAngle -= 180;
            }
            Debug.Log("neededRotationVector" + pos1 + pos2 + direction + neededRotationAngle);
            transform.eulerAngles = new Vector3(gameObject.transform.rotation.eulerAngles.x, neededRotationAngle, gameObject.transform.rotation.eulerAngles.z);
        }
    }
    /// <summary>
    /// Copies the current lives and damageability to the Shovel on the Cursor-tagged object. Does
    /// nothing while this script is disabled.
    /// </summary>
    private void getLiveOfCollidingObject()
    {
        if (gameObject.GetComponent<WildAnimalScript>().enabled == false)
        {
            Debug.Log("Script not active");
            return;
        }
        Debug.Log("Script active");
        GameObject.FindGameObjectWithTag("Cursor").GetComponent<Shovel>().liveOfCollidingObject = this.lives;
        GameObject.FindGameObjectWithTag("Cursor").GetComponent<Shovel>().isDamageAble = isDamageAble;
    }

    /// <summary>
    /// One hit: lowers lives by one, updates the shovel's copy, stops the agent and plays the
    /// damage animation. The animal is removed later by Update once lives reaches zero.
    /// </summary>
    private void damage()
    {
        if (gameObject.GetComponent<WildAnimalScript>().enabled == false)
        {
            Debug.Log("Script not active");
            return;
        }
        Debug.Log("Script active");
        if (isDamageAble)
        {
            lives--;
            GameObject.FindGameObjectWithTag("Cursor").GetComponent<Shovel>().liveOfCollidingObject = this.lives;
            gameObject.GetComponent<NavMeshAgent>().isStopped = true;
            gameObject.GetComponent<NavMeshAgent>().ResetPath();
            anim.Play("damage");
        }
    }

    /// <summary>
    /// Picks a random point outside the garden but inside the complete area, sends the animal there
    /// and registers the point with the position script.
    /// </summary>
    public void naturalWalkInWildArea()
    {

        nextGoalInWildArea = true;

        float GardenSizeX1 = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().GardenSizeX1;
        float GardenSizeX2 = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().GardenSizeX2;
        float GardenSizeZ1 = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().GardenSizeZ1;
        float GardenSizeZ2 = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().GardenSizeZ2;
        float CompleteAreaSizeX1 = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().CompleteAreaSizeX1;
        float CompleteAreaSizeX2 = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().CompleteAreaSizeX2;
        float CompleteAreaSizeZ1 = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().CompleteAreaSizeZ1;
        float CompleteAreaSizeZ2 = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().CompleteAreaSizeZ2;
        Debug.Log("Natural wild");
        // One random value from each strip beside the garden: left and right in X, near and far in
        // Z.
        float x1 = UnityEngine.Random.Range(CompleteAreaSizeX1, GardenSizeX1);
        float x2 = UnityEngine.Random.Range(GardenSizeX2, CompleteAreaSizeX2);
        float z1 = UnityEngine.Random.Range(CompleteAreaSizeZ1, GardenSizeZ1);
        float z2 = UnityEngine.Random.Range(GardenSizeZ2, CompleteAreaSizeZ2);
        print(x1);
        print(x2);
        print(z1);
        print(z2);
        Debug.Log("0-1" + UnityEngine.Random.Range(2, 4));
        float x;
        // Random.Range(2, 4) returns 2 or 3, so each of these choices is a coin flip.
        if (UnityEngine.Random.Range(2, 4) == 2)
        {
            x = x1;
        }
        else
        {
            x = x2;
        }
        float z;
        if (UnityEngine.Random.Range(2, 4) == 2)
        {
            z = z1;
        }
        else
        {
            z = z2;
        }
        Debug.Log("x: " + x + "z: " + z);
        Vector3 pos;
        // Either an outer X strip with any Z across the whole area, or any X with an outer Z
        // strip, so the point lies outside the garden in at least one axis. Y is 0 and is left to
        // the agent.
        if (UnityEngine.Random.Range(2, 4) == 2)
        {
            pos = new Vector3(x, 0f, UnityEngine.Random.Range(CompleteAreaSizeZ1, CompleteAreaSizeZ2));
        }
        else
        {
            pos = new Vector3(UnityEngine.Random.Range(CompleteAreaSizeX1, CompleteAreaSizeX2), 0f, z);
        }
        SetDestination(pos);
        generateRandomPosScript.registPositionOfAnimal(gameObject, pos);
    }

    /// <summary>
    /// Subscribes to the static minute event only while enabled; OnDisable removes the handler
    /// again.
    /// </summary>
    private void OnEnable()
    {
        TimeScript.OnMinuteChanged += onMinuteChanged;
    }
    private void OnDisable()
    {
        TimeScript.OnMinuteChanged -= onMinuteChanged;
    }
    /// <summary>
    /// Acts only on the scheduled minute and never during a flower or animal meal. Not ready for
    /// visit means a wild-area walk; ready means food, a sour-animal target or a free garden point.
    /// Afterwards the next minute is moved 25 to 34 ahead.
    /// </summary>
    private void onMinuteChanged()
    {
        bool eatForSesshaft = eatFlowerForSesshaftCoroutineExecuted || eatAnimalForSesshaftCoroutineExecuted;
        // timeMinute is the value cached in the last Update. Because the first block moves
        // nextNaturalWalkMinute forward, the second block cannot also fire in the same call.
        if (timeMinute == nextNaturalWalkMinute && !readyForVisit && !eatForSesshaft)
        {
            naturalWalkInWildArea();
            // Wraps into 0 to 59. Example: 50 + 30 = 80, which becomes 20.
            nextNaturalWalkMinute += UnityEngine.Random.Range(25, 35);
            if (nextNaturalWalkMinute >= 60)
            {
                nextNaturalWalkMinute -= 60;
            }
        }
        if (timeMinute == nextNaturalWalkMinute && readyForVisit && !eatForSesshaft)
        {
            Debug.Log("animal is visiting");
            //check if there are any ToEat objects in the Garden and visit them randomly if not random walk in the garden
            if(UnityEngine.Random.Range(1, 3)== 1 && objectsAnimalNeedToEatInGarden.Count > 0)
            {
                if(objectsAnimalNeedToEatInGarden.Count > 0)
                {
                    goalObject = objectsAnimalNeedToEatInGarden[0];
                    SetDestination(goalObject.transform.position);
                    generateRandomPosScript.registPositionOfAnimal(gameObject, goalObject.transform.position);
                    xOldTransformOfGoalObject = goalObject.transform.position.x;
                    yOldTransformOfGoalObject = goalObject.transform.position.y;
                    zOldTransformOfGoalObject = goalObject.transform.position.z;
                }
            }
            //sour animals pick a target to eat for damage
            else if (gameObject.GetComponent<SourAnimalScript>() != null)
            {
                Debug.Log("I am a sour animal " + gameObject);
                // SourAnimalScript decides the target. A null result leaves the animal without a
                // new destination for this minute.
                goalObject = gameObject.GetComponent<SourAnimalScript>().eatForDamage();
                if (goalObject != null)
                {
                    SetDestination(goalObject.transform.position);
                    generateRandomPosScript.registPositionOfAnimal(gameObject, goalObject.transform.position);
                    xOldTransformOfGoalObject = goalObject.transform.position.x;
                    yOldTransformOfGoalObject = goalObject.transform.position.y;
                    zOldTransformOfGoalObject = goalObject.transform.position.z;
                }
            }
            else if(goalObject == null || (goalObject != null && goalObject.GetComponent<rootPrefabProperties>() == null))
            {
                Vector3 pos = generateRandomPosScript.getRandomPositionWithDistToOtherAnimals();
                // The destination is set only while the agent is enabled, but the point is
                // registered either way.
                if (gameObject.GetComponent<NavMeshAgent>().enabled)
                {
                    SetDestination(pos);
                }
                generateRandomPosScript.registPositionOfAnimal(gameObject, pos);
                Debug.Log("natural walk");
            }
            nextNaturalWalkMinute += UnityEngine.Random.Range(25, 35);
            if (nextNaturalWalkMinute >= 60)
            {
                nextNaturalWalkMinute -= 60;
            }
        }
    }

    /// <summary>
    /// The single entry point for movement. Non-flyers walk, flyers walk short distances, and
    /// longer trips start a flight that Update carries out.
    /// </summary>
    private void SetDestination(Vector3 destPos)
    {
        agent.isStopped = false;
        // Tells prey that it is being targeted, through its AnimalScript.
        if (goalObject != null && goalObject.tag == "Animal")
        {
            Debug.Log("goal is animal");
            goalObject.GetComponent<AnimalScript>().animalThatAnimalIsGoalObjectFor = gameObject;
        }
        if (!isFlyAnimal)
        {


            agent.SetDestination(destPos);
        }
        else if (Vector3.Distance(gameObject.transform.position, destPos) < minDistanceAnimalFly && !fly)
        {
            agent.SetDestination(destPos);
        }
        else
        {
            Debug.Log("Animal fly");
            // Resets every flight flag and stores the target. Update then climbs, sets the agent
            // destination and lands, in that order.
            fly = true;
            flightDestinationSetToAgent = false;
            reachedCruisingAltitude = false;
            flightStoped = false;
            flightDestination = destPos;
        }
        Debug.Log("set destination");
        // Uses the garden rectangle test from TimeScript on the destination's X and Z.
        if (GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().
            coordinateInGarden(destPos.x,
            (destPos.z)))
        {
            nextGoalInWildArea = false;
        }
        else
        {
            nextGoalInWildArea = true;
        }
    }

    /// <summary>
    /// Foods still needed for sesshaft that are present in the scene, in eatSesshaft order. Filled
    /// each frame by Update and read by onMinuteChanged.
    /// </summary>
    public List<GameObject> objectsAnimalNeedToEatInGarden = new List<GameObject>();

}

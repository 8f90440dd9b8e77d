/*
 * Runs one planted crop from seeding to harvest using the game clock in the MainCamera's
 * TimeScript. Start fixes an absolute finishing hour, creates a screen-space water bar and reports
 * the seeding to LevelManager. Update then slows the grow animation to the growing time, lowers
 * the water level at each day/night change, and removes the plant if water or lives run out. Once
 * the clock reaches the finishing hour, the plant reports growth once, plays its deploy animation,
 * spawns the spawn prefab in its place and destroys itself and the bar. Shovel reads and receives
 * lives through the object tagged Cursor.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DeploymentPlantScript : MonoBehaviour
{
    public bool isDamageAble;
    public int lives;
    public int neededHours;

    public GameObject waterBarPrefab;
    public Sprite waterBarLevel1;
    public Sprite waterBarLevel2;
    public Sprite waterBarLevel3;
    public Sprite waterBarLevel4;

    private Image waterBar;

    public int ageDay;
    public int ageDayInHour;
    public int birthDay;
    public bool plantGrown;
    private dayTime dayTimeCondition;
    /// <summary>
    /// Starts at 2 and drops by one at every day/night switch while growing, so an unwatered plant
    /// reaches 0 after two switches and is destroyed. Update caps it at 4.
    /// </summary>
    public int watherLevel = 2;
    /// <summary>
    /// Absolute finishing hour, counted as hours + 24 * days. Example: seeded on day 2 at hour 10
    /// with neededHours 5 gives 63.
    /// </summary>
    public int finishedTime;
    public Animator anim;
    /// <summary>
    /// The last phase already counted, so each switch lowers watherLevel only once.
    /// </summary>
    private dayTime lastChangeCondition;

    public GameObject spawn;
    private bool itemDeployed;

    //achievement diagram
    //Punkt 1 effect instanice plant show her live step -> plantGrown()
    public bool achievementMethodPlantGrowedExecuted;
    public float secsAnimState;

    // Start is called before the first frame update
    void Start()
    {
        ageDayInHour = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().hours;
        ageDay = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().days;
        birthDay = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().days;
        finishedTime = neededHours + ageDayInHour + 24 * ageDay;
        dayTimeCondition = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().dayTimeCondition;
        lastChangeCondition = dayTimeCondition;

        waterBar = Instantiate(waterBarPrefab, GameObject.FindGameObjectWithTag("MainCanvas").transform).GetComponent<Image>();
        // Made the first sibling so the bar is drawn under the canvas's other elements.
        waterBar.transform.SetAsFirstSibling();
        waterBar.transform.position = Camera.main.WorldToScreenPoint(transform.position);
        waterBar.enabled = false;

        // Length of the animator state playing at Start, used as the clip length when setting the
        // grow speed.
        secsAnimState = anim.GetCurrentAnimatorStateInfo(0).length;

        GameObject.FindGameObjectWithTag("MainCamera").GetComponent<LevelManager>().PlantSeeded(gameObject.GetComponent<rootPrefabProperties>().prefabName);
    }

    // Update is called once per frame
    void Update()
    {
        //max lives 2 or 3 depends on plant

        //only when the animstate is "grow"
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("grow"))
        {
            //get time spento grow animstate
            //get wanted time
            float neededTime = neededHours * 60;
            //time how long animation plays per real second
            Debug.Log(anim.GetCurrentAnimatorStateInfo(0).IsName("grow").ToString() + (1f/(neededTime / secsAnimState)).ToString() + "GetCurrentAnimatorStateInfo" 
                + anim.GetCurrentAnimatorStateInfo(0).length + " " + neededTime.ToString() + " " + secsAnimState.ToString());
            // The speed is clip length over neededHours * 60, so the state lasts neededHours * 60
            // seconds. Example: a 5 s clip and 4 hours give 5 / 240, about 0.021.
            anim.speed = 1f / (neededTime / secsAnimState);
        }
        

        ageDayInHour = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().hours;
        ageDay = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().days;
        dayTimeCondition = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().dayTimeCondition;

        //make horas eqvivalent to day
        ageDayInHour += 24 * ageDay;

        if (ageDayInHour < finishedTime)
        {
            plantGrown = false;

            if(lives < 1)
            {
                // Destroy takes effect at the end of the frame, so the rest of Update still runs
                // this frame.
                Destroy(gameObject);
                Destroy(waterBar.gameObject);
            }
            if(watherLevel <= 0)
            {
                Destroy(gameObject);
                Destroy(waterBar.gameObject);
            }

            //water level is low, then show the water bar
            else if (watherLevel == 1)
            {
                waterBar.sprite = waterBarLevel1;
                waterBar.enabled = true;
            }

            //convert times in hours, so the can be calulated
            //make watherlevel lower

            //night to day

            if(dayTimeCondition == dayTime.isDay && lastChangeCondition == dayTime.isNight)
            {
                watherLevel--;
                lastChangeCondition = dayTime.isDay;
            }

            //day to night

            if (dayTimeCondition == dayTime.isNight && lastChangeCondition == dayTime.isDay)
            {
                lastChangeCondition = dayTime.isNight;
                watherLevel--;
            }
        }
        // Watering can raise the level past 4; it is pulled back here whether or not the plant has
        // finished growing.
        if(watherLevel >= 5)
        {
            watherLevel = 4;
        }

        if (ageDayInHour >= finishedTime)
        {
            plantGrown = true;
            waterBar.enabled = false;

            if (!achievementMethodPlantGrowedExecuted)
            {
                achievementMethodPlantGrowedExecuted = true;
                GameObject.FindGameObjectWithTag("MainCamera").GetComponent<LevelManager>().PlantGrown(gameObject.GetComponent<rootPrefabProperties>().prefabName);
            }
            // This coroutine is started every frame once the plant is grown; itemDeployed makes
            // every start after the first return without doing anything.
            StartCoroutine(WaitForDeployAnimationFinish());

        }

        //for the waterBar moves with the screen
        if (Camera.main.WorldToViewportPoint(transform.position).z >= 0)
        {
            // The bar is repositioned only while the plant is in front of the camera, since a
            // point behind it would project to a mirrored screen position.
            waterBar.transform.position = Camera.main.WorldToScreenPoint(transform.position);
        }
    }

    IEnumerator WaitForDeployAnimationFinish()
    {
        if (!itemDeployed)
        {
            itemDeployed = true;
            anim.speed = 1;
            anim.SetTrigger("deploy");
            //wait until the start the detect length of the current playing animation
            yield return new WaitUntil(() => anim.GetCurrentAnimatorStateInfo(0).IsName("deploy"));
            //detect the animation length and wait
            yield return new WaitForSeconds(anim.GetCurrentAnimatorStateInfo(0).length);

            //cache prefab positon
            Vector3 tempPosition = gameObject.transform.position;
            Quaternion tempRotation = gameObject.transform.rotation;
            // The item is spawned at the plant's last position and rotation after the deploy state
            // has played through once.
            Instantiate(spawn, tempPosition, tempRotation);
            GameObject.FindGameObjectWithTag("MainCamera").GetComponent<LevelManager>().ItemDroped(spawn.GetComponent<rootPrefabProperties>().prefabName);
            Debug.Log("spawned");

            Destroy(gameObject);
            Destroy(waterBar.gameObject);
        }
    }

    IEnumerator DealWatering()
    {
        if (ageDayInHour < finishedTime)
        {
            // There is no upper check here: a level of 5 shows no new sprite and is reduced to 4
            // by Update. The bar hides again after 2 seconds.
            watherLevel++;
            Debug.Log("The plant is watering");
            waterBar.enabled = true;

            //change icon

            //lv1
            if (watherLevel == 1)
            {
                waterBar.sprite = waterBarLevel1;
            }
            //lv2
            if (watherLevel == 2)
            {
                waterBar.sprite = waterBarLevel2;
            }
            //lv3
            if (watherLevel == 3)
            {
                waterBar.sprite = waterBarLevel3;
            }
            //lv4
            if (watherLevel == 4)
            {
                waterBar.sprite = waterBarLevel4;
            }
            yield return new WaitForSeconds(2);
            waterBar.enabled = false;
        }
    }

    int liveObjectPreferences()
    {
        return lives;
    }

    void getLiveOfCollidingObject()
    {
        // Pushes this plant's lives and damageability to the Shovel on the object tagged Cursor.
        GameObject.FindGameObjectWithTag("Cursor").GetComponent<Shovel>().liveOfCollidingObject = lives;
        GameObject.FindGameObjectWithTag("Cursor").GetComponent<Shovel>().isDamageAble = isDamageAble;
    }

    void damage()
    {
        if (isDamageAble)
        {
            // Lives below 1 destroy the plant only while it is still growing, through the check in
            // Update.
            lives -= 1;
            GameObject.FindGameObjectWithTag("Cursor").GetComponent<Shovel>().liveOfCollidingObject = lives;
        }
    }
}

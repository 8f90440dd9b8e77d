/*
 * Drives a planted tree from seedling to fruit-bearing plant, using the clock on the object tagged
 * MainCamera. While the absolute hour (hours plus 24 times days) is below finishedTime, the grow
 * animation is stretched over the growth time and the water level drops at every day/night change.
 * During that phase the tree is destroyed when water or lives run out. Once grown, fruit appear in
 * the spawn boxes in turn and each drops after a fixed number of hours, and LevelManager is told
 * about seeding, growing and each drop. A water bar image on the main canvas follows the tree on
 * screen.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TreeScript : MonoBehaviour
{

    public bool isDamageAble;
    public int lives;

    public int neededHours;
    public int fruitStartGrowPeriodInHour;
    public int fruitSpawnPeriodInHour;
    /// <summary>
    /// Starts at 2. It rises through DealWatering, falls one step per day/night change while
    /// growing and is capped at 4 in Update; the tree dies at 0.
    /// </summary>
    public int watherLevel = 2;
    public GameObject waterBarPrefab;
    public Sprite waterBarLevel1;
    public Sprite waterBarLevel2;
    public Sprite waterBarLevel3;
    public Sprite waterBarLevel4;
    private Image waterBar;

    public int ageDay;
    /// <summary>
    /// Holds the current hour of day in Start, but in Update becomes the absolute game hour: hour
    /// plus 24 times days.
    /// </summary>
    public int ageDayInHour;
    public int birthDay;
    public bool treeGrown;
    private dayTime dayTimeCondition;
    public int finishedTime;
    public Animator anim;
    /// <summary>
    /// The last day/night state already charged against water, so each switch costs exactly one
    /// level.
    /// </summary>
    private dayTime lastChangeCondition;

    public GameObject spawn;

    private bool itemDeployed;

    /// <summary>
    /// Zero means no fruit cycle has started yet, so the first grown frame adds a fruit at once.
    /// </summary>
    private int nextFruitStartGrowInHour;

    public GameObject fruit;

    public GameObject[] fruitSpawnboxes;
    /// <summary>
    /// One flag and one drop hour per spawn box; fruitSpawnboxes needs at least as many entries as
    /// these arrays.
    /// </summary>
    public bool[] fruitCapacity = new bool[4];

    public int[] fruitDropHour = new int[4];

    public int nextSpawnboxToAddFruit;

    public bool achievementMethodPlantGrowedExecuted;

    public float secsAnimState;

    public bool secsAnimStateSet;
    private void Start()
    {
        this.ageDayInHour = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().hours;
        this.ageDay = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().days;
        this.birthDay = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().days;
        // Absolute hour at which growth ends: neededHours 10 planted at day 2, hour 5, gives 10 +
        // 5 + 48 = 63.
        finishedTime = neededHours + this.ageDayInHour + (24 * this.ageDay);
        this.dayTimeCondition = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().dayTimeCondition;
        this.lastChangeCondition = this.dayTimeCondition;

        this.waterBar = Instantiate(waterBarPrefab, GameObject.FindGameObjectWithTag("MainCanvas").transform).GetComponent<Image>();
        // As the first sibling, the bar is drawn before, and so behind, the other canvas children.
        waterBar.transform.SetAsFirstSibling();
        this.waterBar.transform.position = Camera.main.WorldToScreenPoint(transform.position);
        this.waterBar.enabled = false;

        GameObject.FindGameObjectWithTag("MainCamera").GetComponent<LevelManager>().PlantSeeded(this.gameObject.GetComponent<rootPrefabProperties>().prefabName);
    }
    private void Update()
    {
        if (this.anim.GetCurrentAnimatorStateInfo(0).IsName("grow"))
        {
            if(!this.secsAnimStateSet)
            {
                // The clip length is read only once, on the first frame spent in the grow state.
                this.secsAnimState = this.anim.GetCurrentAnimatorStateInfo(0).length;
                this.secsAnimStateSet = true;
                this.anim.speed = 1;
            }

            var neededTime = this.neededHours * 60;
            Debug.Log(this.anim.GetCurrentAnimatorStateInfo(0).IsName("grow").ToString() + (1 / (neededTime / this.secsAnimState)).ToString() + "GetCurrentAnimatorStateInfo" + this.anim.GetCurrentAnimatorStateInfo(0).length + " " + neededTime.ToString() + " " + this.secsAnimState.ToString());
            // Stretches the clip over neededHours*60. A 2-second clip with neededHours 10 gives a
            // speed of 2/600, about 0.0033, so the clip takes 600 real seconds to play through.
            anim.speed = 1 / (neededTime / this.secsAnimState);
        }
        
        this.ageDayInHour = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().hours;
        this.ageDay = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().days;
        this.dayTimeCondition = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().dayTimeCondition;
        // From here on, ageDayInHour is the absolute hour that is compared against finishedTime
        // and the fruit hours.
        this.ageDayInHour += 24 * ageDay;
 
        #region Grow/Unfinished
        if (this.ageDayInHour < this.finishedTime)
        {
            this.treeGrown = false;
            this.anim.Play("grow");
            this.anim.SetBool("finish", false);
            
            // Destroy takes effect at the end of the frame, so the rest of Update still runs this
            // frame.
            if(this.lives < 1)
            {
                Destroy(this.gameObject);
                Destroy(this.waterBar.gameObject);
            }
            if (this.watherLevel <= 0)
            {
                Destroy(this.gameObject);
                Destroy(this.waterBar.gameObject);
            }
            if (this.watherLevel == 1)
            {
                this.waterBar.sprite = waterBarLevel1;
                this.waterBar.enabled = true;


            }
            // Each switch drains one level. lastChangeCondition starts equal to the state at
            // planting, so the first switch after planting already counts.
            if (this.dayTimeCondition == dayTime.isDay && this.lastChangeCondition == dayTime.isNight)
            {
                this.watherLevel--;
                this.lastChangeCondition = dayTime.isDay;
            }
            if (this.dayTimeCondition == dayTime.isNight && this.lastChangeCondition == dayTime.isDay)
            {
                this.lastChangeCondition = dayTime.isNight;
                this.watherLevel--;
            }

        }
        #endregion

        #region finished/GrownUp
        // Runs in both phases, so a level raised to 5 by DealWatering is pulled back to 4 on the
        // next frame.
        if (this.watherLevel >= 5)
        {
            this.watherLevel = 4;
        } 
        if (this.ageDayInHour >= this.finishedTime)
        {
            this.treeGrown = true;
            this.waterBar.enabled = false;
            anim.speed = 1;
            this.anim.SetBool("grow", false);
            this.anim.SetBool("finish", true);


            // After the first fruit, the next start is now plus fruitStartGrowPeriodInHour, so the
            // check below fires again only once that hour is reached.
            if(this.nextFruitStartGrowInHour == 0)
            {
                this.addFruit();
                this.nextFruitStartGrowInHour = this.ageDayInHour + this.fruitStartGrowPeriodInHour;
                Debug.Log("nextFruitStartGrowInHour: " + this.nextFruitStartGrowInHour);
            }
            
            if (this.ageDayInHour >= nextFruitStartGrowInHour)
            {
                
                this.addFruit();
                this.nextFruitStartGrowInHour = this.ageDayInHour + this.fruitStartGrowPeriodInHour;
            }
            this.checkIfruitCanDrop();

            if(!this.achievementMethodPlantGrowedExecuted)
            {
                this.achievementMethodPlantGrowedExecuted = true;
                GameObject.FindGameObjectWithTag("MainCamera").GetComponent<LevelManager>().PlantGrown(this.gameObject.GetComponent<rootPrefabProperties>().prefabName);
            }
        }
        #endregion
        
        // A negative z means the tree is behind the camera; the bar then stays where it was.
        if (Camera.main.WorldToScreenPoint(transform.position).z >= 0)
        {
            this.waterBar.transform.position =Camera.main.WorldToScreenPoint(transform.position);

        }
    }

    /// <summary>
    /// Coroutine that acts only while growing: it raises water by one, shows the sprite for levels
    /// 1 to 4 for two seconds, then hides the bar.
    /// </summary>
    IEnumerator DealWatering()
    {
        if (this.ageDayInHour < this.finishedTime)
        {
            this.watherLevel++;
            Debug.Log("The tree is watering");
            this.waterBar.enabled = true;
            if (this.watherLevel == 1)
            {
                this.waterBar.sprite = waterBarLevel1;

            }
            if (this.watherLevel == 2)
            {
                this.waterBar.sprite = waterBarLevel2;

            }
            if (this.watherLevel == 3)
            {
                this.waterBar.sprite = waterBarLevel3;

            }
            if (this.watherLevel == 4)
            {
                this.waterBar.sprite = waterBarLevel4;

            }
            yield return new WaitForSeconds(2);
            this.waterBar.enabled = false;
        }
        
    }
    private int liveObjectPreferences()
    {
        return this.lives;
    }

    /// <summary>
    /// Copies lives and isDamageAble onto the Shovel component of the object tagged Cursor.
    /// </summary>
    private void getLiveOfCollidingObject()
    {
        GameObject.FindGameObjectWithTag("Cursor").GetComponent<Shovel>().liveOfCollidingObject = this.lives;
        GameObject.FindGameObjectWithTag("Cursor").GetComponent<Shovel>().isDamageAble = this.isDamageAble;
    }

    /// <summary>
    /// Only damageable trees lose a life. The new count is pushed to the Shovel, and while growing,
    /// Update destroys the tree once lives fall below 1.
    /// </summary>
    private void damage()
    {
        if(this.isDamageAble)
        {
            this.lives--;
            GameObject.FindGameObjectWithTag("Cursor").GetComponent<Shovel>().liveOfCollidingObject = this.lives;
        }
    }

    /// <summary>
    /// Fills the spawn boxes in turn. If the next box still holds a fruit, nothing is added and the
    /// index stays put, so new fruit wait for that box to drop. For example, with boxes 0 and 1
    /// full and the next index at 0, calls add nothing until box 0 is freed.
    /// </summary>
    private void addFruit()
    {
        if(this.nextSpawnboxToAddFruit >= this.fruitCapacity.Length)
        {
            this.nextSpawnboxToAddFruit = 0;
        }
        var fruitToAdd = this.nextSpawnboxToAddFruit;
        if (this.fruitCapacity[fruitToAdd] != true)
        {
            this.fruitCapacity[fruitToAdd] = true;
            // Example: a fruit added at hour 63 with fruitSpawnPeriodInHour 5 drops at hour 68.
            this.fruitDropHour[fruitToAdd] = this.ageDayInHour + this.fruitSpawnPeriodInHour;
            // The hanging fruit is the child named default of the fruit prefab, parented to the
            // box so that checkIfruitCanDrop finds it as child 0.
            GameObject instFruit = Instantiate(this.fruit.transform.Find("default").gameObject, this.fruitSpawnboxes[fruitToAdd].transform.position, this.fruitSpawnboxes[fruitToAdd].transform.rotation);
            instFruit.transform.parent = this.fruitSpawnboxes[fruitToAdd].transform;
            this.nextSpawnboxToAddFruit++;


        }

    }

    /// <summary>
    /// The break frees at most one due box per call, so further due boxes drop on later frames. The
    /// hanging copy is replaced by a full fruit instance placed at the box but not parented to it.
    /// </summary>
    private void checkIfruitCanDrop()
    {
        for (int i = 0; i < this.fruitCapacity.Length; i++)
        {
            if (this.fruitCapacity[i] == true && this.ageDayInHour >= this.fruitDropHour[i])
            {
                this.fruitCapacity[i] = false;
                this.fruitDropHour[i] = 0;
                Debug.Log("fruitDrop");
                Destroy(this.fruitSpawnboxes[i].transform.GetChild(0).gameObject);
                Instantiate(this.fruit, this.fruitSpawnboxes[i].transform.position, this.fruitSpawnboxes[i].transform.rotation);
                GameObject.FindGameObjectWithTag("MainCamera").GetComponent<LevelManager>().ItemDroped(this.fruit.GetComponent<rootPrefabProperties>().prefabName);
                break;
            }
        }

    }
}

/*
 * Grows a flower in game hours, counted from the TimeScript on the MainCamera object. Start stores
 * the absolute hour at which the flower is ready, and each Update compares the current absolute
 * hour with it. LevelManager is told when the flower is seeded and the first time it is grown. An
 * animal can harvest a grown flower: this spawns a blossom, sends the animal to it and starts the
 * growth again. The Shovel on the Cursor object reads and lowers this flower's lives.
 */
using UnityEngine;

public class FlowerScript : MonoBehaviour
{
    public bool isDamageAble;
    public int lives;

    public int neededHours;
    public int ageDayInHour;
    public int birthDay;
    public int finishedTime;
    public bool flowerGrown;

    public GameObject spawnBlossom;

    public bool achievementMethodPlantGrowedExecuted;

    void Start()
    {
        ageDayInHour = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().hours;
        birthDay = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().days;
        // The ready time is counted in hours since day 0. Seeded on day 2 at hour 5 with
        // neededHours 10, it is 10 + 5 + 48 = 63.
        finishedTime = neededHours + ageDayInHour + 24 * birthDay;

        GameObject.FindGameObjectWithTag("MainCamera").GetComponent<LevelManager>().PlantSeeded(gameObject.GetComponent<rootPrefabProperties>().prefabName);
    }

    void Update()
    {
        ageDayInHour = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().hours;
        // From here on, ageDayInHour holds hours since day 0, on the same scale as finishedTime,
        // and no longer the hour of the day that Start stored.
        ageDayInHour += 24 * GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().days;

        if (ageDayInHour >= finishedTime)
        {
            flowerGrown = true;
            // The flag means PlantGrown is reported only once per flower, even when it grows again
            // after a harvest.
            if (!achievementMethodPlantGrowedExecuted)
            {
                achievementMethodPlantGrowedExecuted = true;
                GameObject.FindGameObjectWithTag("MainCamera").GetComponent<LevelManager>().PlantGrown(gameObject.GetComponent<rootPrefabProperties>().prefabName);
            }
        }

        if (lives < 1)
        {
            // A flower at 0 lives or fewer is destroyed in the same Update that sees it.
            Destroy(gameObject);
        }
    }

    // triggered by an animal that eats the flower
    void harvestFlower(GameObject animal)
    {
        if (!flowerGrown)
        {
            return;
        }
        GameObject blossom = Instantiate(spawnBlossom, transform.position, Quaternion.identity);
        // An animal whose AnimalScript is present and enabled gets the blossom as its goal. Any
        // other animal must carry a WildAnimalScript, or GetComponent returns null and the
        // assignment throws.
        if (animal.GetComponent<AnimalScript>() != null && animal.GetComponent<AnimalScript>().enabled)
        {
            animal.GetComponent<AnimalScript>().nextGoalObject = blossom;
        }
        else
        {
            animal.GetComponent<WildAnimalScript>().nextGoalObject = blossom;
        }
        flowerGrown = false;
        // Growth restarts from the hour the last Update saw. Harvested at hour 63 with neededHours
        // 10, the flower is ready again at hour 73.
        finishedTime = ageDayInHour + neededHours;
    }

    void getLiveOfCollidingObject()
    {
        // Copies this flower's lives and damageability into the Shovel on the object tagged
        // Cursor.
        GameObject.FindGameObjectWithTag("Cursor").GetComponent<Shovel>().liveOfCollidingObject = lives;
        GameObject.FindGameObjectWithTag("Cursor").GetComponent<Shovel>().isDamageAble = isDamageAble;
    }

    void damage()
    {
        if (isDamageAble)
        {
            // Each call takes one life, and only from a damageable flower. The Shovel's copy of
            // lives is kept in step.
            lives -= 1;
            GameObject.FindGameObjectWithTag("Cursor").GetComponent<Shovel>().liveOfCollidingObject = lives;
        }
    }
}

/*
 * Houses animals of one prefab name for a set number of game hours and releases them with a
 * product. HouseEnteryOnTriggerEnter accepts a matching animal that is ready to produce and has
 * this building as its goal, records its release hour and deactivates it. Each Update reads the
 * clock from the TimeScript on the MainCamera-tagged object and, for every due entry, reactivates
 * the animal, sends it to a random garden point, resets its producing state, spawns the product or
 * its variant and reports it to the LevelManager.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class animalInHouse
{
    public GameObject animal;
    public int timeAnimalGoOutside;
}

public class SpecialBuildingScript : MonoBehaviour
{
    public string forAnimal;

    public List<animalInHouse> animalsInTheHouse = new List<animalInHouse>();

    public GameObject productSpawner;
    public GameObject productOfAnimal;
    public GameObject productOfAnimalVariant;
    public int TimeSpendAnimalInHouseForProduct;

    /// <summary>
    /// Cached by Update and also used by HouseEnteryOnTriggerEnter, which therefore sees the time
    /// from the latest Update.
    /// </summary>
    private int timeDay;
    private int timeHour;
    private float timeMinute;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        timeMinute = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().minutes;
        timeHour = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().hours;
        timeDay = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().days;

        var gardenSizeX1 = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().GardenSizeX1;
        var gardenSizeX2 = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().GardenSizeX2;
        var gardenSizeZ1 = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().GardenSizeZ1;
        var gardenSizeZ2 = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().GardenSizeZ2;

        for(int i = 0; i < animalsInTheHouse.Count; i++)
        {
            // Times are whole hours since day 0 and minutes play no part. An animal entering on
            // day 2 at hour 5 with TimeSpendAnimalInHouseForProduct 3 is due at 56, so it leaves
            // at day 2 hour 8.
            if(animalsInTheHouse[i].timeAnimalGoOutside <= timeDay * 24 + timeHour)
            {
                animalsInTheHouse[i].animal.SetActive(true);

                var posX = UnityEngine.Random.Range(gardenSizeX1,gardenSizeX2);
                var posZ = UnityEngine.Random.Range(gardenSizeZ1,gardenSizeZ2);
                Vector3 target = new Vector3(posX, 0, posZ);
                animalsInTheHouse[i].animal.GetComponent<AnimalScript>().agent.SetDestination(target);
                // Clearing readyForProducing means the entry check rejects the animal until it is
                // marked ready again.
                animalsInTheHouse[i].animal.GetComponent<AnimalScript>().countOfEatForProducing = 0;
                animalsInTheHouse[i].animal.GetComponent<AnimalScript>().readyForProducing = false;

                
                if (!animalsInTheHouse[i].animal.GetComponent<AnimalScript>().variant)
                {
                    Instantiate(productOfAnimal.gameObject, productSpawner.transform.position, productSpawner.transform.rotation);
                    GameObject.FindGameObjectWithTag("MainCamera").GetComponent<LevelManager>().ItemDroped(productOfAnimal.GetComponent<rootPrefabProperties>().prefabName);
                }
                else
                {
                    Instantiate(productOfAnimalVariant.gameObject, productSpawner.transform.position, productSpawner.transform.rotation);
                    GameObject.FindGameObjectWithTag("MainCamera").GetComponent<LevelManager>().ItemDroped(productOfAnimalVariant.GetComponent<rootPrefabProperties>().prefabName);
                }

                // Removing shifts later entries down, so i is stepped back to visit the one now at
                // this index.
                animalsInTheHouse.RemoveAt(i);
                i--;
            }
        }
    }

    public void HouseEnteryOnTriggerEnter(Collider other)
    {
        if(other.GetComponent<rootPrefabProperties>() != null && other.GetComponent<AnimalScript>() != null)
        {
            Debug.Log("The animal toches housentry collider");
            if(other.GetComponent<rootPrefabProperties>().prefabName == forAnimal && other.GetComponent<AnimalScript>().readyForProducing && other.GetComponent<AnimalScript>().goalObject == gameObject)
            {
                Debug.Log("The animal is able to go into the house");
                Debug.Log("Welcome home");

                animalInHouse newAnimalInHose = new animalInHouse();
                newAnimalInHose.animal = other.gameObject;
                newAnimalInHose.timeAnimalGoOutside = timeDay*24 + timeHour + TimeSpendAnimalInHouseForProduct;
                
                animalsInTheHouse.Add(newAnimalInHose);

                other.gameObject.SetActive(false);

            }
        }
    }
}

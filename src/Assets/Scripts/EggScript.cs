using UnityEngine;

public class EggScript : MonoBehaviour
{
    //from the list of animals
    public GameObject spawningAnimal;

    public int hoursEggNeed;

    /// <summary>
    /// Start overwrites any value set in the Inspector.
    /// </summary>
    public int spawningTimemark;

    int timeDay;
    int timeHour;
    //seconds of hours
    float timeMinute;

    bool animalSpawned;

    // Start is called before the first frame update
    void Start()
    {
        timeHour = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().hours;
        timeDay = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().days;
        // Counts whole hours from day zero, e.g. day 2, hour 5 gives 53.
        spawningTimemark = 24 * timeDay + timeHour;
    }

    // Update is called once per frame
    void Update()
    {
        timeMinute = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().minutes;
        timeHour = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().hours;
        timeDay = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().days;

        //calulate timemarks to spawn
        if (spawningTimemark + hoursEggNeed <= 24 * timeDay + timeHour)
        {
            // With mark 53 and hoursEggNeed 10, hatching happens at hour 63, day 2 hour 15.
            GameObject animal = Instantiate(spawningAnimal, gameObject.transform.position, gameObject.transform.rotation);
            //turn off animal for spawning at the right positon
            animal.GetComponent<WildAnimalScript>().enabled = false;
            animal.GetComponent<WildAnimalScript>().sesshaft = true;

            // Removing the egg stops it from hatching again next frame.
            Destroy(gameObject);
        }
    }
}

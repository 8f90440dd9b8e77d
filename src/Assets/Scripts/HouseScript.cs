/*
 * Keeps animals of one kind inside a house and lets them out again. An animal touching the house
 * entry goes through HouseEnteryOnTriggerEnter. If it matches forAnimal and is in love or tired,
 * it is recorded in one of two lists and deactivated. Each frame, Update reads the clock and the
 * garden bounds from the TimeScript on the MainCamera. It reactivates animals whose time is up,
 * sends them to a random point in the garden and drops them from the lists. A love entry that
 * gained a partner also spawns an egg and reports the romance to the LevelManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
public class loveAnimalInHouse
{
    public GameObject animalInHouse;
    /// <summary>
    /// Clock time in hours counted from day zero (days*24 + hours). It is reset when a partner
    /// joins, so a pair waits the full period from the second arrival.
    /// </summary>
    public int timeAnimalGoInside;
    
    /// <summary>
    /// Stays null until a second animal whose inLoveWithObject is animalInHouse enters. Only then
    /// does leaving spawn an egg.
    /// </summary>
    public GameObject animalInHouse2;
    public GameObject animalInLoveWith;
    
}

[System.Serializable]
public class sleepAnimalInHouse
{
    public GameObject animalInHouse;
    /// <summary>
    /// Compared for equality with the current hour only, so the animal leaves during that hour on
    /// whatever day it comes.
    /// </summary>
    public int timeAnimalGoOutside;
}

public class HouseScript : MonoBehaviour
{

    public string forAnimal;
    public GameObject entery;
    public GameObject eggSpawner;
    public GameObject eggOfAnimals;
    
    /// <summary>
    /// Hours a love entry stays inside, measured from timeAnimalGoInside.
    /// </summary>
    public int TimeSpendAnimalInHouseForLove;

    public List<loveAnimalInHouse> loveAnimalsInTheHouse  = new List<loveAnimalInHouse>();
    public List<sleepAnimalInHouse > sleepAnimalsInTheHouse  = new List<sleepAnimalInHouse>();


    private int timeDay;
    private int timeHour;
    private float timeMinute;
   

    void Start()
    {

    }

    void Update()
    {
        
        timeMinute = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().minutes;
        timeHour = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().hours;
        timeDay = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().days;
        
        float GardenSizeX1 = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().GardenSizeX1;
        float GardenSizeX2 = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().GardenSizeX2;
        float GardenSizeZ1 = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().GardenSizeZ1;
        float GardenSizeZ2 = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().GardenSizeZ2;

          for(int i = 0; i < loveAnimalsInTheHouse.Count; i++){
            // Example: entering on day 2 at hour 2 stores 50. With TimeSpendAnimalInHouseForLove
            // at 3, the animal leaves once days*24+hours reaches 53.
            if(loveAnimalsInTheHouse[i].timeAnimalGoInside + TimeSpendAnimalInHouseForLove <= timeDay*24 + timeHour ){
             Debug.Log("The animal "+loveAnimalsInTheHouse[i].animalInHouse.name+"is ready to leave the house"); 
             
             loveAnimalsInTheHouse[i].animalInHouse.SetActive(true);
             

             float DestinationX;
             float DestinationZ;

             // Only a paired entry clears both love flags, spawns an egg at eggSpawner and reports
             // AnimalLove. A single animal just walks back out.
             if( loveAnimalsInTheHouse[i].animalInHouse2 != null){
                loveAnimalsInTheHouse[i].animalInHouse.GetComponent<AnimalScript>().inLoveMode = false;
                loveAnimalsInTheHouse[i].animalInHouse2.GetComponent<AnimalScript>().inLoveMode = false;
                 loveAnimalsInTheHouse[i].animalInHouse.GetComponent<AnimalScript>().inLoveWithObject = null;
                loveAnimalsInTheHouse[i].animalInHouse2.GetComponent<AnimalScript>().inLoveWithObject = null;
                loveAnimalsInTheHouse[i].animalInHouse2.SetActive(true);

                 //Destination for animal 2
                    DestinationX = Random.Range(GardenSizeX1, GardenSizeX2); 
                    DestinationZ = Random.Range(GardenSizeZ1, GardenSizeZ2);
                    Vector3 destination2 = new Vector3(DestinationX, 0, DestinationZ);
                    loveAnimalsInTheHouse[i].animalInHouse2.GetComponent<AnimalScript>().SetDestination(destination2);

                //Spawn egg
                    Instantiate(eggOfAnimals.gameObject, eggSpawner.transform.position, eggSpawner.transform.rotation);
                    GameObject.FindGameObjectWithTag("MainCamera").GetComponent<LevelManager>().AnimalLove(forAnimal);
             }



              // Destinations are random points inside the current garden bounds at height 0, so
              // they follow any garden expansion written to TimeScript.
              DestinationX = Random.Range(GardenSizeX1, GardenSizeX2); 
              DestinationZ = Random.Range(GardenSizeZ1, GardenSizeZ2);

              Vector3 destination = new Vector3(DestinationX, 0, DestinationZ);
              //animal love
              loveAnimalsInTheHouse[i].animalInHouse.GetComponent<AnimalScript>().SetDestination(destination);
             
              // Removing shifts the next entry into index i. Decrementing i makes the loop check
              // that entry instead of skipping it.
              loveAnimalsInTheHouse.RemoveAt(i);

              i--;
            }
          }

          for(int i = 0; i < sleepAnimalsInTheHouse.Count;i++){
            if(sleepAnimalsInTheHouse[i].timeAnimalGoOutside == timeHour){
              sleepAnimalsInTheHouse[i].animalInHouse.SetActive(true);
              
              float DestinationX;
              float DestinationZ;

              DestinationX = Random.Range(GardenSizeX1, GardenSizeX2); 
              DestinationZ = Random.Range(GardenSizeZ1, GardenSizeZ2);

              Vector3 destination = new Vector3(DestinationX, 0, DestinationZ);
              sleepAnimalsInTheHouse[i].animalInHouse.GetComponent<AnimalScript>().SetDestination(destination);

             
              sleepAnimalsInTheHouse.RemoveAt(i);
              i--;
            }
          }
    }

     /// <summary>
     /// Called from the entry box collider's OnTriggerEnter. An object is taken in only if it
     /// carries both rootPrefabProperties and AnimalScript, its prefabName equals forAnimal, and it
     /// is in love or tired. Anything else is ignored.
     /// </summary>
     public void HouseEnteryOnTriggerEnter(Collider other){
      
         
         if(other.GetComponent<rootPrefabProperties>() != null && other.GetComponent<AnimalScript>() != null ){
            Debug.Log("The animal toches housentry collider");
          if(other.GetComponent<rootPrefabProperties>().prefabName == forAnimal  ){
               
               if(other.GetComponent<AnimalScript>().inLoveMode || other.GetComponent<AnimalScript>().isTired){
                 
               Debug.Log("The animal is able to go into the house");

           

               
                  if(other.GetComponent<AnimalScript>().inLoveMode){

                       bool sameLoveWith = false;

                      // If the newcomer loves an animal already waiting here, it joins that entry
                      // as animalInHouse2 instead of creating its own, and the timer restarts.
                      foreach(loveAnimalInHouse loveAnimalInHouse in loveAnimalsInTheHouse){
                         
                      if(loveAnimalInHouse.animalInHouse == other.GetComponent<AnimalScript>().inLoveWithObject){
                           sameLoveWith = true; 
                           loveAnimalInHouse.animalInHouse2 = other.gameObject;
                           loveAnimalInHouse.timeAnimalGoInside = timeDay * 24 + timeHour;
                           break;
                        }
                         sameLoveWith = false;
                      }

                      if(!sameLoveWith){
                      Debug.Log("Animal in House: "+sameLoveWith.ToString()); 
                      loveAnimalInHouse loveAnimalInHouse = new loveAnimalInHouse();
                      loveAnimalInHouse.animalInHouse = other.gameObject;
                 
                      loveAnimalInHouse.timeAnimalGoInside = timeDay * 24 + timeHour;

                      loveAnimalsInTheHouse.Add(loveAnimalInHouse);
                     
                      }
                       
                    

                  }

                  // Love takes priority: a tired animal that is also in love goes into the love
                  // list only.
                  if(other.GetComponent<AnimalScript>().isTired && !other.GetComponent<AnimalScript>().inLoveMode){
                       Debug.Log("Welcome home");  
                       sleepAnimalInHouse sleepAnimalInHouse = new sleepAnimalInHouse();

                       sleepAnimalInHouse.animalInHouse = other.gameObject;
                       // standUpHour becomes the hour at which Update lets it out again.
                       sleepAnimalInHouse.timeAnimalGoOutside = other.GetComponent<AnimalScript>().standUpHour;
                       
                       sleepAnimalsInTheHouse.Add(sleepAnimalInHouse);
                     }
                     
                   // Keeping the animator state lets the animal resume its animation when Update
                   // reactivates it.
                   other.gameObject.GetComponent<AnimalScript>().anim.keepAnimatorControllerStateOnDisable = true;
                   other.gameObject.SetActive(false);

                   // Tiredness and flight flags are cleared while the animal is inactive, so it
                   // comes back out in a fresh state.
                   other.gameObject.GetComponent<AnimalScript>().isTired = false;
                    other.gameObject.GetComponent<AnimalScript>().reachedCruisingAltitude = false;
                   other.gameObject.GetComponent<AnimalScript>().flightDestinationSetToAgent = false;
                   other.gameObject.GetComponent<AnimalScript>().flightStoped = false;
                   
                  
               }
          }
         }

     }

    private IEnumerator WaitforAnimationToFinish(GameObject other){
          
          // Waits for the length of the current layer-0 animator state, then switches to the idle
          // state.
          yield return new WaitForSeconds(other.gameObject.GetComponent<AnimalScript>().anim.GetCurrentAnimatorStateInfo(0).length);
          other.gameObject.GetComponent<AnimalScript>().anim.Play("idle");
          
      }
}

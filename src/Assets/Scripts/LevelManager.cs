/*
 * Records which plants, animals and items have reached each achievement, turns first-time
 * achievements into XP, and shows every event as a short popup. Each achievement method finds its
 * entry by prefab name and calls letMessageAppear. That coroutine adds XP only for blue messages,
 * and while another popup is open it queues text, color and XP in three parallel lists. Update
 * drains that queue one message at a time. Update also raises the level when xp reaches the
 * current threshold, fires OnLevelChanged, applies any garden expansion for the new level to
 * TimeScript, and redraws the XP bar every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

[System.Serializable]
public class PlantAchievement
{
    public string prefab;
    public bool seeded;
    public bool grown;
    
    public int xpIfGrown;


}

[System.Serializable]
public class AnimalAchievement
{
    public string prefab;
    public bool visit;
    /// <summary>
    /// Each xpIf value is added only when its matching flag is first set to true. Repeats show a
    /// white message with no XP.
    /// </summary>
    public int xpIfVisit;

    public bool sesshaft;
    public int xpIfSesshaft;

    public bool love;
    public int xpIfLove;

    public bool variant;
    public int xpIfVariant;

}

[System.Serializable]
public class ItemAchievement
{
    public string prefab;
    public bool produced;
    

}

[System.Serializable]
public class MoreInfosToPrefab
{
    public string prefabName;
    public GameObject prefabGameObject;
    public string prefabText;
}

[System.Serializable]
public class GardenExpansion
{
    /// <summary>
    /// When level becomes exactly this value, the four bounds replace TimeScript's garden size,
    /// which houses use for random destinations.
    /// </summary>
    public int neededLevel;
    public int gardenSizeX1;
    public int gardenSizeX2;
    public int gardenSizeZ1;
    public int gardenSizeZ2;

}

public class LevelManager : MonoBehaviour
{

    public int xp = 0;
    public int level = 0;
    public PlantAchievement[] plantAchievements;
    public AnimalAchievement[] animalAchievements;
    public ItemAchievement[] itemAchievements;
    public MoreInfosToPrefab[] moreInfosToPrefabs;

    /// <summary>
    /// Cumulative XP thresholds indexed by level: reaching neededXpForNextLevel[level] advances to
    /// level+1. The last entry only sets the bar's range, since level never passes Length-1.
    /// </summary>
    public int[] neededXpForNextLevel;

    public GardenExpansion[] gardenExpansions;

    public GameObject archievementMessageUI;
    
    /// <summary>
    /// True from the moment a popup opens until one second after it hides. While it is true, new
    /// messages are queued.
    /// </summary>
    public bool messageOpen;

    /// <summary>
    /// Parallel queues: index 0 of each list belongs to the same pending message, so all three must
    /// be added to and removed from together.
    /// </summary>
    public List<string> messageStackText;
    public List<string> messageStackColor;
    public List<int> messageStackXP;

    public GameObject levelStar;
    public GameObject xpBar;
    public GameObject fraction;

    /// <summary>
    /// Static, so subscribers need no reference to this instance. It is invoked once per level
    /// gained.
    /// </summary>
    public static Action OnLevelChanged;

    public TimeScript timeScript;

   

    // Start is called before the first frame update
    void Start()
    {
      
    }

    // Update is called once per frame
    void Update()
    {
        
        // Taking one message per frame, and only when none is open, keeps popups in arrival order.
        // The entry is removed before the coroutine starts, and because messageOpen is false the
        // coroutine shows it rather than queuing it again.
        if(messageStackText.Count != 0 && messageOpen == false){
            string text = messageStackText[0];
            string color = messageStackColor[0];
            int XP = messageStackXP[0];
              messageStackText.RemoveAt(0);
              messageStackColor.RemoveAt(0);
              messageStackXP.RemoveAt(0);
            StartCoroutine(letMessageAppear(text, color, XP));

        }


        //is ready to expand?
        if(level < neededXpForNextLevel.Length - 1 && xp >= neededXpForNextLevel[level])
        {
            // The bound check keeps neededXpForNextLevel[level] valid after the increment. At most
            // one level is gained per frame, so a large XP jump climbs over several frames.
            level = level + 1;
            
            levelStar.GetComponentInChildren<Text>().text = level.ToString();
            OnLevelChanged?.Invoke();

          expandGardenIfPossible();

        }
       //Xp Bar
       int minXP;
       int maxXP;
       
        // Example with thresholds {10, 30, 60}: at level 1 with 15 xp, minXP is 10, maxXP is 20
        // and currentXP is 5, so the bar fills to 0.25 and reads 5/20.
        if(level != 0){
          minXP = neededXpForNextLevel[level - 1];
       }else{
         minXP = 0; 
       }
       
       maxXP = neededXpForNextLevel[level] - minXP;

       int currentXP = xp - minXP;
      UnityEngine.Debug.Log("minXP>"+minXP+"maxXP"+maxXP+"currentXP" + currentXP);

       // The float cast avoids integer division, which would keep the bar at 0 until it is full.
       float fillAmount = ((float) currentXP / maxXP);
    xpBar.GetComponent<Slider>().value = fillAmount;
    fraction.GetComponent<Text>().text = currentXP.ToString() + "/" + maxXP.ToString();
    }

   

    //set Plant to seeded
    public void PlantSeeded(string rootPrefab)
    {
        
        foreach (PlantAchievement plantAchievement in plantAchievements)
        {
            if(plantAchievement.prefab ==  rootPrefab)
            {
                plantAchievement.seeded = true;
                break;
            }
        }

    }

       //set Plant to grown
    public void PlantGrown(string rootPrefab)
    {
        // hit stays 0 when nothing matches, so the check below compares element 0 again and
        // returns unless element 0 is the requested prefab.
        int hit = 0;
        for (int i = 0; i < plantAchievements.Length; i++)
        {
            if (plantAchievements[i].prefab == rootPrefab)
            {
                hit = i;
                break;
            }
        }
        if (plantAchievements[hit].prefab != rootPrefab) return;

            // Only the first growth is blue and pays xpIfGrown. Later ones show a white message
            // worth nothing.
            if(plantAchievements[hit].grown == false)
            {
                

                plantAchievements[hit].grown = true;
                StartCoroutine(letMessageAppear(plantAchievements[hit].prefab +" growed" , "blue",  plantAchievements[hit].xpIfGrown));
            }else{
            StartCoroutine(letMessageAppear(plantAchievements[hit].prefab + " growed", "white"));
            }
       
    }
 //Animal Appeared
        public void AnimalAppeared(string rootPrefab)
    {
     

             // Only shows a white message; no flag or XP changes.
             StartCoroutine(letMessageAppear("A " + rootPrefab +" appeared" , "white"));
   
      }

    //Animals visit garden
    public void AnimalVisit(string rootPrefab)
    {
         // Same lookup as PlantGrown. AnimalSesshaft, AnimalLove and AnimalVariant repeat it with
         // their own flag and XP field.
         int hit = 0;
        for (int i = 0; i < animalAchievements.Length; i++)
        {
            if (animalAchievements[i].prefab == rootPrefab)
            {
                hit = i;
                break;
            }
        }
        if (animalAchievements[hit].prefab != rootPrefab) return;

        if(animalAchievements[hit].visit == false)
        {
            animalAchievements[hit].visit = true;

        
                StartCoroutine(letMessageAppear(animalAchievements[hit].prefab + " visit garden", "blue", animalAchievements[hit].xpIfVisit));
   
            
        }else{
        StartCoroutine(letMessageAppear(animalAchievements[hit].prefab + " visit garden", "white"));
        }
    }

    //Animals sesshaft
    public  void AnimalSesshaft(string rootPrefab)
    {

         int hit = 0;
        for (int i = 0; i < animalAchievements.Length; i++)
        {
            if (animalAchievements[i].prefab == rootPrefab)
            {
                hit = i;
                break;
            }
        }
        if (animalAchievements[hit].prefab != rootPrefab) return;

        if(animalAchievements[hit].sesshaft == false)
        {
            animalAchievements[hit].sesshaft = true;
           
            StartCoroutine(letMessageAppear(animalAchievements[hit].prefab + " is resident", "blue",  animalAchievements[hit].xpIfSesshaft));
            
            
        }else{
        StartCoroutine(letMessageAppear(animalAchievements[hit].prefab + " is resident", "white"));
        }
    }

    //Animals make Love
    public  void AnimalLove(string rootPrefab)
    {

         int hit = 0;
        for (int i = 0; i < animalAchievements.Length; i++)
        {
            if (animalAchievements[i].prefab == rootPrefab)
            {
                hit = i;
                break;
            }
        }
        if (animalAchievements[hit].prefab != rootPrefab) return;

        if(animalAchievements[hit].love == false)
        {
            animalAchievements[hit].love = true;

           
                StartCoroutine(letMessageAppear(animalAchievements[hit].prefab + " had romance" , "blue", animalAchievements[hit].xpIfLove));
            
            
        }else{
        StartCoroutine(letMessageAppear(animalAchievements[hit].prefab + " had romance", "white"));
        }
    }

    //Animals change variant
    public void AnimalVariant(string rootPrefab)
    {
         int hit = 0;
        for (int i = 0; i < animalAchievements.Length; i++)
        {
            if (animalAchievements[i].prefab == rootPrefab)
            {
                hit = i;
                break;
            }
        }
        if (animalAchievements[hit].prefab != rootPrefab) return;

        if(animalAchievements[hit].variant == false)
        {
            animalAchievements[hit].variant = true;
            
                StartCoroutine(letMessageAppear(animalAchievements[hit].prefab + " changed variant", "blue", animalAchievements[hit].xpIfVariant));
                
            
        }else{
        StartCoroutine(letMessageAppear(animalAchievements[hit].prefab + " changed variant", "white"));
        }
    }

    //Droped Item
     public void ItemDroped(string rootPrefab)
    {
        UnityEngine.Debug.Log("itemRegistrated" + rootPrefab);
        
        // Sets produced on the first matching entry only; unknown prefabs are ignored.
        foreach (ItemAchievement itemAchievement in itemAchievements)
        {
            if(itemAchievement.prefab == rootPrefab)
            {
                itemAchievement.produced = true;
                break;
            }
        }

    }

    /// <summary>
    /// Returns false both for an item not yet produced and for a name with no entry.
    /// </summary>
    public bool checkIfItemAchieved(string rootPrefab)
    {
        
        foreach (ItemAchievement itemAchievement in itemAchievements)
        {
            if(itemAchievement.prefab == rootPrefab)
            {
                return itemAchievement.produced;
            }
        }
        return false;
    }

    public bool checkIfAnimalAppearedOrPlantSeeded(string rootPrefab)
    {
        // Animals are looked up first, on the wildAnimalSpawner of this same GameObject. A
        // matching animal returns its appearedAlready without any plant being checked.
        foreach(animalToSpawn animalToSpawn in gameObject.GetComponent<wildAnimalSpawner>().animalsToSpawn)
        {
            if(animalToSpawn.animalPrefab.GetComponent<rootPrefabProperties>().prefabName == rootPrefab)
            {
                return animalToSpawn.appearedAlready;
            }
        }

        
        foreach (PlantAchievement plantAchievement in plantAchievements)
        {
            if(plantAchievement.prefab ==  rootPrefab)
            {
                return plantAchievement.seeded;
            }
        }


        return false;
    }

     /// <summary>
     /// Takes a house, not an animal, and answers for the animal named in its
     /// HouseScript.forAnimal. Returns false if no achievement has that name.
     /// </summary>
     public bool checkIfAnimalOfHouseIsSesshaft(GameObject rootPrefab)
    {
        foreach (AnimalAchievement animalAchievement in animalAchievements)
        {
            if(animalAchievement.prefab == rootPrefab.GetComponent<HouseScript>().forAnimal)
            {
              UnityEngine.Debug.Log("checkIfAnimalOfHouseIsSesshaft"+animalAchievement.prefab +rootPrefab.GetComponent<HouseScript>().forAnimal  +animalAchievement.sesshaft.ToString());
                return animalAchievement.sesshaft;
            }
        }
        return false;
    }

    //XP Bar
     private void updateXPBar()
     {
         //is ready to expand?
        if(level < neededXpForNextLevel.Length - 1 && xp >= neededXpForNextLevel[level])
        {
            // Same level check as Update, but without OnLevelChanged or garden expansion.
            level = level + 1;
            
            levelStar.GetComponentInChildren<Text>().text = level.ToString();
        }
       //Xp Bar
       int minXP;
       int maxXP;
       
        if(level != 0){
          minXP = neededXpForNextLevel[level - 1];
       }else{
         minXP = 0; 
       }
       
       maxXP = neededXpForNextLevel[level] - minXP;

       int currentXP = xp - minXP;
      UnityEngine.Debug.Log("minXP>"+minXP+"maxXP"+maxXP+"currentXP" + currentXP);
       float fillAmount = ((float) currentXP / maxXP);
    xpBar.GetComponent<Slider>().value = fillAmount;
    fraction.GetComponent<Text>().text = currentXP.ToString() + "/" + maxXP.ToString();
     }

    //Garden expandtion
    private void expandGardenIfPossible(){
      
         // Every entry whose neededLevel equals the new level is applied in turn. With duplicates
         // the last one sets the bounds, and each shows its own message.
         foreach (GardenExpansion gardenExpansion in gardenExpansions)
        {
            if(level == gardenExpansion.neededLevel)
            {
               timeScript.GardenSizeX1 = gardenExpansion.gardenSizeX1;
               timeScript.GardenSizeX2 = gardenExpansion.gardenSizeX2;
               timeScript.GardenSizeZ1 = gardenExpansion.gardenSizeZ1;
               timeScript.GardenSizeZ2 = gardenExpansion.gardenSizeZ2;
               
               StartCoroutine(letMessageAppear("Garden upgrade", "white"));
               
            }
            
         }
    }
     /// <summary>
     /// Shared by all achievement methods. XP is added when the message is shown, not when it is
     /// queued, so a queued blue message pays out only when Update later replays it.
     /// </summary>
     private IEnumerator letMessageAppear(string text, string color, int gotXP = 0)
           {
            UnityEngine.Debug.Log("Message opend");
               if(messageOpen == false)
               {
                UnityEngine.Debug.Log("Message"); 
                archievementMessageUI.GetComponentInChildren<Text>().text = text;
              
                
                
                  // Color doubles as the reward switch: only blue adds gotXP.
                  if(color == "blue")
                  {
                    
                    xp += gotXP;
                    archievementMessageUI.GetComponent<Image>().color = Color.blue;
                  
                  }else{
                    archievementMessageUI.GetComponent<Image>().color = Color.white;
                  }
                        

                messageOpen = true;
                archievementMessageUI.SetActive(true);
                // The popup shows for two seconds, then a one-second gap passes before the next
                // queued message may open.
                yield return new WaitForSeconds(2);
                archievementMessageUI.SetActive(false);
                yield return new WaitForSeconds(1);
                messageOpen = false;
               }else{
               messageStackText.Add(text);
               messageStackColor.Add(color);
               messageStackXP.Add(gotXP);
               }
               
              

           
           }

    
    
}

/*
 * Extends the wild animal with a death drop and a food search: when lives reach zero it spawns
 * confetti, scatters each spawningItems prefab over its footprint and destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class SourAnimalScript : WildAnimalScript
{
    public string tagEatForDamage;
    public GameObject[] spawningItems;
    // Start is called before the first frame update
    new void Start()
    {
       base.Start();
    }

    // Update is called once per frame
    void Update()
    {
        base.Update();

        if(lives <= 0)
        {
            Instantiate(confettiFX, gameObject.transform.position, Quaternion.Euler(new Vector3(-90, 0,0)));
            float startPosX = gameObject.transform.position.x;
            float posY = gameObject.transform.position.y;
            float startPosZ = gameObject.transform.position.z;

            float scaleX = gameObject.transform.localScale.x;
            float scaleZ = gameObject.transform.localScale.z;

            // Bounds are the object's x and z scale centred on its position; at x 4 with scale 2,
            // items land between 3 and 5.
            float minPosX = startPosX - (scaleX / 2);
            float maxPosX = startPosX + (scaleX / 2);
            float minPosZ = startPosZ - (scaleZ / 2);
            float maxPosZ = startPosZ + (scaleZ / 2);

            foreach(var element in spawningItems)
            {
                Instantiate(element, new Vector3(Random.Range(minPosX, maxPosX), posY, Random.Range(minPosZ, maxPosZ)), Quaternion.identity);
            }
            Destroy(gameObject);
        }
    }

   /// <summary>
   /// Returns the first rootPrefabProperties object tagged tagEatForDamage, skipping animals whose
   /// WildAnimalScript is enabled and flowers not yet grown, or null when none qualifies.
   /// </summary>
   public GameObject eatForDamage()
    {
       var allFlowers = FindObjectsOfType<rootPrefabProperties>();
       foreach(var exempelr in allFlowers)
       {
           if(exempelr.tag == tagEatForDamage)
           {
                if(!(exempelr.tag == "Animal" && exempelr.GetComponent<WildAnimalScript>().enabled))
                {   
                    if(!(exempelr.tag == "Flower" && !exempelr.GetComponent<FlowerScript>().flowerGrown) )
                    {

                        return exempelr.gameObject;
                    }
                }
           }
       }

       return null;
    }
}

/*
 * Holds per-object placement flags, price and health, and removes the object once its lives run
 * out. Two private helpers either copy the lives or decrement them, pushing the value to the
 * Shovel on the object tagged Cursor.
 */
using UnityEngine;

public class ObjectScript : MonoBehaviour
{
    public bool isDamageAble = false;
    public int lives;
    public int Price = 0;
    

    //Area for placing
    public bool ableToDryground = false;
    public bool ableToGround = false;
    public bool ableToGrass = false;
    public bool ableToWater = false;

    //Grid Placement
    public bool gridPlacement = false;
    public int xGridSize;
    public int zGridSize;


    public GameObject juiceFX;
   
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Checked every frame, so any lives value of 0 or below spawns juiceFX, rotated -90
        // degrees about X, and destroys the object.
        if(lives < 1){
            Instantiate(juiceFX, transform.gameObject.transform.position, Quaternion.Euler(new Vector3(-90, 0, 0)));
            Destroy(gameObject);
        }
    }

     private void getLiveOfCollidingObject(){
        GameObject.FindGameObjectWithTag("Cursor").GetComponent<Shovel>().liveOfCollidingObject = this.lives;
        
        GameObject.FindGameObjectWithTag("Cursor").GetComponent<Shovel>().isDamageAble = this.isDamageAble;

     }

     private void damage(){

          // Non-damageable objects keep their lives.
          if(isDamageAble){
              lives--;
               GameObject.FindGameObjectWithTag("Cursor").GetComponent<Shovel>().liveOfCollidingObject = this.lives;
          }
          
     }
}

using UnityEngine;

public class HouseEnteryBoxColliderScript : MonoBehaviour
{
    public GameObject parentHouse;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
      private void OnTriggerEnter(Collider other)
     {
         if(parentHouse.GetComponent<HouseScript>() != null){
          parentHouse.GetComponent<HouseScript>().HouseEnteryOnTriggerEnter(other);
         }

          if(parentHouse.GetComponent<SpecialBuildingScript>() != null){
          parentHouse.GetComponent<SpecialBuildingScript>().HouseEnteryOnTriggerEnter(other);
         }
        
     }
}

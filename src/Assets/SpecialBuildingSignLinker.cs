using UnityEngine;

public class SpecialBuildingSignLinker : MonoBehaviour
{
    public GameObject buildingToLink;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

using UnityEngine;

public class rootPrefabProperties : MonoBehaviour
{
    public string prefabName;
    public int price;
    public bool notSellable;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}

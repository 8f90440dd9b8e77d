/*
 * Turns a fruit, given by its prefab name, into a product. Operate goes through the list, spawns
 * the matching product at productSpawner's position and rotation, and reports it to LevelManager
 * with ItemDroped. For a fruit with no entry, it logs and returns false, and nothing is spawned.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class fruitToProduct
{
    public string fruitPrefabName;
    public GameObject product;
}

public class FruitPressScript : MonoBehaviour
{
    public List<fruitToProduct> fruitsToProducts = new List<fruitToProduct>();
    public GameObject productSpawner;

    public bool Operate(string fruitPrefabName)
    {
        foreach (fruitToProduct fruitToProduct in fruitsToProducts)
        {
            // When two entries share a fruit name, only the first one is used.
            if (fruitToProduct.fruitPrefabName == fruitPrefabName)
            {
                Instantiate(fruitToProduct.product, productSpawner.transform.position, productSpawner.transform.rotation);
                GameObject.FindGameObjectWithTag("MainCamera").GetComponent<LevelManager>().ItemDroped(fruitToProduct.product.GetComponent<rootPrefabProperties>().prefabName);
                return true;
            }
        }
        Debug.Log("The fruit press does not take " + fruitPrefabName);
        return false;
    }
}

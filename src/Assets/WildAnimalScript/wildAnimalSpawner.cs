/*
 * Spawns each listed wild animal prefab once, when the level of the LevelManager on this same
 * object reaches the prefab's neededLevel. The check runs at Start and again on every
 * LevelManager.OnLevelChanged event. Each spawn is reported to LevelManager by prefab name.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class animalToSpawn
{
    public GameObject animalPrefab;
    public int neededLevel;
    public bool appearedAlready;
}

public class wildAnimalSpawner : MonoBehaviour
{
    public List<animalToSpawn> animalsToSpawn = new List<animalToSpawn>();
    public Transform spawnPoint;

    void Start()
    {
        // This catches animals whose level has already been reached, so they spawn without waiting
        // for a level event.
        onLevelChanged();
    }

    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps a disabled or destroyed spawner
        // off the static event.
        LevelManager.OnLevelChanged += onLevelChanged;
    }

    void OnDisable()
    {
        LevelManager.OnLevelChanged -= onLevelChanged;
    }

    void onLevelChanged()
    {
        foreach (animalToSpawn animalToSpawn in animalsToSpawn)
        {
            if (!animalToSpawn.appearedAlready && animalToSpawn.neededLevel <= gameObject.GetComponent<LevelManager>().level)
            {
                Instantiate(animalToSpawn.animalPrefab, spawnPoint.position, spawnPoint.rotation);
                // Setting the flag stops a prefab from spawning again at later levels.
                animalToSpawn.appearedAlready = true;
                gameObject.GetComponent<LevelManager>().AnimalAppeared(animalToSpawn.animalPrefab.GetComponent<rootPrefabProperties>().prefabName);
            }
        }
    }
}

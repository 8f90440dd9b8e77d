/*
 * Picks random points in the garden that keep away from known animals. registPositionOfAnimal
 * stores one position per animal. getRandomPositionWithDistToOtherAnimals first drops animals that
 * have been destroyed, then tries random points inside the TimeScript garden bounds until one is
 * at least minDistance from every stored position.
 */
using System.Collections.Generic;
using UnityEngine;

public class GenerateRandomPosWithDistToOtherLives : MonoBehaviour
{
    public float minDistance = 2f;
    private const int maxTries = 20;

    private Dictionary<GameObject, Vector3> positionsOfAnimals = new Dictionary<GameObject, Vector3>();

    public void registPositionOfAnimal(GameObject animal, Vector3 position)
    {
        // The indexer overwrites, so each animal keeps only its latest position.
        positionsOfAnimals[animal] = position;
    }

    public Vector3 getRandomPositionWithDistToOtherAnimals()
    {
        TimeScript timeScript = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>();
        List<GameObject> destroyedAnimals = new List<GameObject>();
        foreach (GameObject animal in positionsOfAnimals.Keys)
        {
            // A destroyed animal compares equal to null through Unity's overloaded ==. The keys
            // are collected first and removed in a second loop, because removing entries while
            // enumerating Keys throws.
            if (animal == null)
            {
                destroyedAnimals.Add(animal);
            }
        }
        foreach (GameObject animal in destroyedAnimals)
        {
            positionsOfAnimals.Remove(animal);
        }

        Vector3 position = Vector3.zero;
        // After 20 tries with no point far enough, the last candidate is returned anyway. The y
        // value is always 0.
        for (int i = 0; i < maxTries; i++)
        {
            position = new Vector3(Random.Range(timeScript.GardenSizeX1, timeScript.GardenSizeX2), 0, Random.Range(timeScript.GardenSizeZ1, timeScript.GardenSizeZ2));
            bool farEnough = true;
            foreach (Vector3 positionOfAnimal in positionsOfAnimals.Values)
            {
                if (Vector3.Distance(position, positionOfAnimal) < minDistance)
                {
                    farEnough = false;
                    break;
                }
            }
            if (farEnough)
            {
                break;
            }
        }
        return position;
    }
}

/*
 * Serializable requirement records, each holding one name string and two int counts, so lists of
 * them can be edited in the Unity inspector.
 */
using UnityEngine;

[System.Serializable]
public class groundForLove
{
    public string GroundInGarden;
    public int needInGarden;
    public int foundInGarden;
}

[System.Serializable]
public class eatForLove
{
    public string PrefabEat;
    public int countOfEat;
    public int eatedObjects;
}

[System.Serializable]
public class inGardenForLove
{
    public string PrefabInGarden;
    public int countOfInGarden;
    public int foundedObjects;
}

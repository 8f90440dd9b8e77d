/*
 * Serializable data records used as requirement entries: each pairs a name string (a ground, a
 * prefab, or a prefab to eat) with a needed count and a found or eaten count. They hold no logic;
 * [Serializable] lets Unity show and save them as fields of components.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class groundForVisit
{
    public string GroundInGarden;

    public int needInGarden;

    public int foundInGarden;
}
[Serializable]
public class inGardenForVisit
{
    public string PrefabInGarden;

    public int countOfInGarden;

    public int foundedObjects;
}

[Serializable]
public class groundForSesshaft
{
    public string GroundInGarden;

    public int needInGarden;

    public int foundInGarden;
}
[Serializable]
public class inGardenForSesshaft
{
    public string PrefabInGarden;

    public int countOfInGarden;

    public int foundedObjects;
}

[Serializable]
public class eatForSesshaft
{
    public string PrefabEat;

    public int countOfEat;

    public int eatedObjects;
}

/*
 * Serializable pair of a seed GameObject and a required level, editable in the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class DropableSeed
{
    public int neededLevel;
    public GameObject seed;
}

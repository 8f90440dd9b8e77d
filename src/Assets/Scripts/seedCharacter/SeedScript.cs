using UnityEngine;

/// <summary>
/// Data-only component: price, placement flags and plant prefab, with no per-frame logic.
/// </summary>
public class SeedScript : MonoBehaviour {

    public int Price;
    public bool ableToDryground;
    public bool ableToGround;
    public bool ableToGrass;
    public bool ableToWater;
    public GameObject plant;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

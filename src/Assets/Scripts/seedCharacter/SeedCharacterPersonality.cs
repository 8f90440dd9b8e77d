/*
 * Controls a character that hands out seeds. DropSeed spawns a seed prefab at seedSpawnbox, up to
 * countOfSeedsGiveableToday times, and favours seeds whose neededLevel equals the current level.
 * Update sends the character home through CharacterScript.otherReasonGoHome once that count runs
 * out, and on arrival schedules nextVisit 6 to 11 hours later. Static level and hour events,
 * subscribed in OnEnable, refill the count and let the character leave home again.
 */
using UnityEngine;
using System.Collections.Generic;

public class SeedCharacterPersonality : MonoBehaviour {

    [TextArea]
    public string[] standartMonologs;
    public LevelManager levelManager;
    public TimeScript timeScript;
    public DropableSeed[] dropableSeeds;
    public int countOfSeedsGiveableToday;
    public GameObject seedSpawnbox;
    public int nextVisit;
    public bool isHome;
    public bool seedOfLevelGiven = true;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if(countOfSeedsGiveableToday <= 0) {
            gameObject.GetComponent<CharacterScript>().otherReasonGoHome = true;
        }
        // Home means x and z exactly equal homePosition; y is ignored.
        if(gameObject.transform.position.x == gameObject.GetComponent<CharacterScript>().homePosition.x && gameObject.transform.position.z == gameObject.GetComponent<CharacterScript>().homePosition.z) {
            // isHome makes the next visit be scheduled once per arrival rather than every frame.
            if(!isHome) {
                isHome = true;
                // Random.Range with ints excludes the upper bound, so 6 to 11 hours are added;
                // e.g. hour 20 plus 8 gives 28, wrapped to 4.
                nextVisit = timeScript.hours + Random.Range(6, 12);
                if (nextVisit > 24) {
                    nextVisit -= 24;
                }
            }
        }
        else {
            isHome = false;
        }
	}

    void OnEnable() {
        // Static events are unsubscribed in OnDisable so a disabled or destroyed character no
        // longer receives them.
        LevelManager.OnLevelChanged += onLevelChanged;
        TimeScript.OnHourChanged += onHourChanged;
    }

    void OnDisable() {
        LevelManager.OnLevelChanged -= onLevelChanged;
        TimeScript.OnHourChanged -= onHourChanged;
    }

    public void Refresh() {
        countOfSeedsGiveableToday = 3;
    }
    
    public string GetMonolog() {
        return standartMonologs[Random.Range(0, standartMonologs.Length)];
    }

    public void DropSeed() {
        if(countOfSeedsGiveableToday >= 1) {
            countOfSeedsGiveableToday -= 1;
            // RandomRange(1, 3) yields 1 or 2, giving a one-in-two chance, and the chance is
            // forced while the new level's seed is still owed. Array.Exists ensures at least one
            // seed matches the level, so templist is non-empty here.
            if((Random.RandomRange(1, 3) == 1 || !seedOfLevelGiven) && System.Array.Exists(dropableSeeds, ds => ds.neededLevel == levelManager.level)) {
                seedOfLevelGiven = true;
                List<GameObject> templist = new List<GameObject>();
                foreach (DropableSeed ds in dropableSeeds) {
                    if (ds.neededLevel == levelManager.level) {
                        templist.Add(ds.seed);
                    }
                }
                Instantiate(templist[Random.Range(0, templist.Count)], seedSpawnbox.transform.position, Quaternion.identity);
            }

            else {
                List<GameObject> templist = new List<GameObject>();
                foreach (DropableSeed ds in dropableSeeds) {
                    // Otherwise any seed unlocked at or below the current level can be picked.
                    if (ds.neededLevel <= levelManager.level) {
                        templist.Add(ds.seed);
                    }
                }
                Instantiate(templist[Random.Range(0, templist.Count)], seedSpawnbox.transform.position, Quaternion.identity);
            }
        }
    }

    /// <summary>
    /// When the new level has a matching seed, the character is released from home and its count
    /// refilled. If it stands outside the garden, it also gets a new random target.
    /// </summary>
    void onLevelChanged() {
        foreach (DropableSeed ds in dropableSeeds) {
            if (ds.neededLevel == levelManager.level) {
                gameObject.GetComponent<CharacterScript>().otherReasonGoHome = false;
                seedOfLevelGiven = false;
                Refresh();
                if (!timeScript.coordinateInGarden(gameObject.transform.position.x, gameObject.transform.position.z)) {
                    CharacterScript script = gameObject.GetComponent<CharacterScript>();
                    Vector3 newCharacterPosition = script.generateRandomPosScript.getRandomPositionWithDistToOtherAnimals();
                    // The destination is only set while the NavMeshAgent is enabled; the position
                    // is registered either way.
                    if (gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled) {
                        script.SetDestination(newCharacterPosition);
                    }
                    script.generateRandomPosScript.registPositionOfAnimal(gameObject, newCharacterPosition);
                }
            }
        }
    }

    void onHourChanged() {
        // At the scheduled hour the character leaves home again with a refilled count.
        if(timeScript.hours == nextVisit) {
            gameObject.GetComponent<CharacterScript>().otherReasonGoHome = false;
            Refresh();
        }
    }
}

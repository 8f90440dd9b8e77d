/*
 * Supplies dialogue text for a tutorial character. It returns the monolog whose level equals
 * levelManager.level, or otherwise a random standard monolog.
 */
using UnityEngine;
using Random = UnityEngine.Random;
#region TutorialMonolog class
[System.Serializable]
public class TutorialMonolog
{
    public int levelOfMonolog;

    [TextArea]
    public string textOfMonolog;
}
#endregion
public class TutorialCharacterPersonality : MonoBehaviour
{
    public TutorialMonolog[] tutorialMonologs;

    [TextArea]
    public string[] standartMonologs;

    public LevelManager levelManager;
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public string GetMonolog()
    {
        // The first match in array order wins, so later entries with the same level are never
        // returned.
        foreach (TutorialMonolog item in this.tutorialMonologs)
        {
            if(item.levelOfMonolog == levelManager.level)
            {
                return item.textOfMonolog;
            }
        }
        // The integer overload of Random.Range excludes its maximum, so the index runs from 0 to
        // Length - 1.
        return this.standartMonologs[Random.Range(0,this.standartMonologs.Length)];
    }


}

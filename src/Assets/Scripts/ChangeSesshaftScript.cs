/*
 * Switches an animal between its wild form and its sesshaft form by swapping which behaviour
 * script is enabled and which materials its parts use. Start caches AnimalScript, the wild
 * behaviour (SourAnimalScript if present, else WildAnimalScript) and the child Animator. Each
 * Update reads the wild script's sesshaft flag. If it is set, neither eat-for-sesshaft coroutine
 * has run and the animal is not a variant, the animal switches over and reports to LevelManager.
 * Otherwise the wild materials are reapplied. AnimalSwitchVariant is a separate public entry point
 * that applies the variant materials.
 */
using UnityEngine;

[System.Serializable]
public class MaterialObject
{
    public GameObject obj;
    public Material wildMaterial;
    public Material sesshaftMaterial;
    public Material variantMaterial;
}

public class ChangeSesshaftScript : MonoBehaviour
{

    public AnimalScript animalIsSesshaft;
    public WildAnimalScript animalIsWild;

    public bool animalIsWildScript;
    public bool animalIsSesshaftScript;

    public MaterialObject[] materialsForObjects;

    public Animator anim;

    // Start is called before the first frame update
    void Start()
    {
        animalIsSesshaft = this.gameObject.GetComponent<AnimalScript>();

        if (this.gameObject.GetComponent<SourAnimalScript>() != null)
        {
            animalIsWild = this.gameObject.GetComponent<SourAnimalScript>();
        }
        else
        {
            animalIsWild = this.gameObject.GetComponent<WildAnimalScript>();
        }

        anim = this.gameObject.GetComponentInChildren<Animator>();
    }

    // Update is called once per frame
    void Update()
    {

        // If either eat-for-sesshaft coroutine has run, the switch below is blocked this frame.
        bool wildAnimalEatFlowerOrAnimaleForSesshaftCoroutineExecutedBool = this.gameObject.GetComponent<WildAnimalScript>().eatFlowerForSesshaftCoroutineExecuted || this.gameObject.GetComponent<WildAnimalScript>().eatAnimalForSesshaftCoroutineExecuted;
        if (animalIsWild.sesshaft == true && wildAnimalEatFlowerOrAnimaleForSesshaftCoroutineExecutedBool == false && this.gameObject.GetComponent<AnimalScript>().variant == false)
        {
            anim.SetTrigger("lucky");

            // Control passes from the wild behaviour to AnimalScript.
            animalIsWild.enabled = false;
            animalIsSesshaft.enabled = true;

            animalIsWildScript = true;
            animalIsSesshaftScript = false;

            foreach (MaterialObject materialObj in materialsForObjects)
            {
                materialObj.obj.GetComponent<MeshRenderer>().material = materialObj.sesshaftMaterial;
            }
            this.gameObject.GetComponent<rootPrefabProperties>().notSellable = false;

            // Looks up LevelManager on the object tagged MainCamera and passes the prefab name
            // from rootPrefabProperties.
            GameObject.FindGameObjectWithTag("MainCamera").GetComponent<LevelManager>().AnimalSesshaft(this.gameObject.GetComponent<rootPrefabProperties>().prefabName);
        }
        else
        {
            animalIsWildScript = true;
            animalIsSesshaftScript = false;
            foreach (MaterialObject materialObj in materialsForObjects)
            {
                materialObj.obj.GetComponent<MeshRenderer>().material = materialObj.wildMaterial;
            }
        }

    }

    /// <summary>
    /// Reports the variant, plays the lucky trigger and sets the variant materials, without
    /// changing which behaviour script is enabled.
    /// </summary>
    public void AnimalSwitchVariant()
    {
        Debug.Log("switch varriant");
        GameObject.FindGameObjectWithTag("MainCamera").GetComponent<LevelManager>().AnimalVariant(this.gameObject.GetComponent<rootPrefabProperties>().prefabName);
        anim.SetTrigger("lucky");
        foreach (MaterialObject materialObj in materialsForObjects)
        {
            materialObj.obj.GetComponent<MeshRenderer>().material = materialObj.variantMaterial;
        }
    }
}

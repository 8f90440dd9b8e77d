/*
 * Builds an in-game journal UI that lists the plants and animals that LevelManager reports as
 * seeded or appeared, and shows each entry's achievement status and requirements. The list pages
 * rebuild their buttons from LevelManager's achievement arrays every time they open, and each
 * button opens an info page for its own entry. Info pages look up extra data in
 * moreInfosToPrefabs, count matching objects in the scene and pick a success or failure sprite per
 * achievement. The animal info page stores the looked-up prefab in objectShowing, and the four
 * requirement methods read it to fill one shared panel, so that page must be opened before they
 * run. Controller focus moves through EventSystem on each page change, and the B button closes the
 * journal.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class journalScript : MonoBehaviour
{
    /// <summary>
    /// Must carry a LevelManager and, among its children, a PrefabPreviewDB; the list and info
    /// pages read all their entry data from these two components.
    /// </summary>
    public GameObject levelManagerHost;
    /// <summary>
    /// Template cloned once per listed entry. It needs a Button on itself and a Text and a RawImage
    /// on itself or its children.
    /// </summary>
    public GameObject plantOrAnimalButton;
    public GameObject spwanPanelOfPlantsShowBox;
    public GameObject spawnPanelOfAnimalsShowBox;
    public GameObject journalPage1;
    public GameObject journalPagePlants;
    public GameObject journalPagePlantInfo;
    public GameObject journalPageAnimals;
    public GameObject journalPageAnimalInfo;
    /// <summary>
    /// Swapped into each achievement row's successedImage child, depending on the matching
    /// achievement flag.
    /// </summary>
    public Sprite imageSuccessed;
    public Sprite imageNotSuccessed;
    /// <summary>
    /// Prefab of the animal whose info page was opened last, or null when moreInfosToPrefabs had no
    /// entry for it. Each Get...Requirements method reads it and leaves the panel empty when it is
    /// null.
    /// </summary>
    public GameObject objectShowing;
    /// <summary>
    /// Template cloned for each requirement line. The clones live under
    /// spawnPanelOfRequirementsShowBox, which ResetUILayer empties.
    /// </summary>
    public GameObject requirementsShowBox;
    public GameObject spawnPanelOfRequirementsShowBox;
    public OpenPreferenceUICursor openerScript;
    public GameObject moneyUI;

    /// <summary>
    /// These buttons get controller focus when page 1 or the matching info page opens.
    /// </summary>
    public GameObject journalPage1FirstButton;
    public GameObject journalPagePlantInfoFirstButton;
    public GameObject journalPageAnimalInfoFirstButton;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Update runs only while this component's object is active, so B closes the journal only
        // while it is shown.
        if (Input.GetButtonDown("BButton"))
        {
            closeJournal();
        }
    }

    public void openJournalPagePlants()
    {
        // The list is rebuilt from scratch on every open so newly seeded plants appear. Destroy
        // takes effect at the end of the frame, so for the rest of this frame the old and new
        // buttons both sit under the panel.
        PlantAchievement[] plantAchievementList = levelManagerHost.GetComponent<LevelManager>().plantAchievements;
        foreach (Transform child in spwanPanelOfPlantsShowBox.transform)
        {
            Destroy(child.gameObject);
        }
        // i counts only buttons that are actually created, so focus goes to the first listed
        // plant, not to the first achievement. When no plant passes the check, nothing is selected
        // and the panel stays empty.
        int i = 0;
        foreach(PlantAchievement plant in plantAchievementList)
        {
            // Plants that are not yet seeded are left out entirely rather than shown as locked.
            if (levelManagerHost.GetComponent<LevelManager>().checkIfAnimalAppearedOrPlantSeeded(plant.prefab))
            {
                string prefabName = plant.prefab;
                
                GameObject spawnThisButton = Instantiate(
                    plantOrAnimalButton,
                    new Vector3(0.0f, 0.0f, 0.0f),
                    Quaternion.identity);

                // Setting parent keeps the world transform, so the scale is set afterwards. The
                // value 0.625 makes the button 62.5% as wide as the template while its height
                // stays the same.
                spawnThisButton.transform.parent = spwanPanelOfPlantsShowBox.transform;

                spawnThisButton.transform.localScale = new Vector3(0.625f, 1f, 1f);

                // Since C# 5 each foreach iteration has its own plant variable, so each button's
                // listener opens its own entry and not the last one.
                spawnThisButton.GetComponent<Button>().onClick.AddListener(() => { openJournalPagePlantInfo(plant); });

                // When the preview lookup gives null, the template's texture is left as it is.
                if (levelManagerHost.GetComponentInChildren<PrefabPreviewDB>().GetPrefabPreviewPicture(plant.prefab) != null)
                {
                    spawnThisButton.GetComponentInChildren<RawImage>().texture = levelManagerHost.GetComponentInChildren<PrefabPreviewDB>().GetPrefabPreviewPicture(plant.prefab);
                }

                if (i == 0)
                {
                    // Clearing first forces a real change of selection, because EventSystem
                    // ignores a request to select the object that is already selected.
                    EventSystem.current.SetSelectedGameObject(null);
                    EventSystem.current.SetSelectedGameObject(spawnThisButton);
                }

                spawnThisButton.GetComponentInChildren<Text>().text = prefabName;

                i++;
            }
        }

        // Page 1 is hidden only after the list is built.
        journalPage1.SetActive(false);
        journalPagePlants.SetActive(true);
    }

    public void openJournalPageAnimals()
    {
        // Mirrors openJournalPagePlants for animal achievements: it fills the animal panel and
        // opens journalPageAnimals.
        AnimalAchievement[] animalAchievementList = levelManagerHost.GetComponent<LevelManager>().animalAchievements;
        foreach (Transform child in spawnPanelOfAnimalsShowBox.transform)
        {
            Destroy(child.gameObject);
        }
        int i = 0;
        foreach (AnimalAchievement animal in animalAchievementList)
        {
            if (levelManagerHost.GetComponent<LevelManager>().checkIfAnimalAppearedOrPlantSeeded(animal.prefab))
            {
                string prefabName = animal.prefab;

                GameObject spawnThisButton = Instantiate(
                    plantOrAnimalButton,
                    new Vector3(0.0f, 0.0f, 0.0f),
                    Quaternion.identity);

                spawnThisButton.transform.parent = spawnPanelOfAnimalsShowBox.transform;

                spawnThisButton.transform.localScale = new Vector3(0.625f, 1f, 1f);

                spawnThisButton.GetComponent<Button>().onClick.AddListener(() => { openJournalPageAnimalInfo(animal); });

                if (levelManagerHost.GetComponentInChildren<PrefabPreviewDB>().GetPrefabPreviewPicture(animal.prefab) != null)
                {
                    spawnThisButton.GetComponentInChildren<RawImage>().texture = levelManagerHost.GetComponentInChildren<PrefabPreviewDB>().GetPrefabPreviewPicture(animal.prefab);
                }

                if (i == 0)
                {
                    EventSystem.current.SetSelectedGameObject(null);
                    EventSystem.current.SetSelectedGameObject(spawnThisButton);
                }

                spawnThisButton.GetComponentInChildren<Text>().text = prefabName;

                i++;
            }
        }

        journalPage1.SetActive(false);
        journalPageAnimals.SetActive(true);
    }

    /// <summary>
    /// Linear search that returns the first achievement whose prefab equals the given name, or null
    /// when none matches. The string comparison is ordinal and case-sensitive.
    /// </summary>
    public PlantAchievement stringToPlantAchievement(string prefab)
    {
        PlantAchievement[] plantAchievementList = levelManagerHost.GetComponent<LevelManager>().plantAchievements;
        foreach(PlantAchievement plant in plantAchievementList)
        {
            if (plant.prefab == prefab)
            {
                return plant;
            }
        }
        return null;
    }

    /// <summary>
    /// Same lookup over animalAchievements. GetAnimalVariantRequirements uses it to read the
    /// variant flag.
    /// </summary>
    public AnimalAchievement stringToAnimalAchievement(string prefab)
    {
        AnimalAchievement[] animalAchievementList = levelManagerHost.GetComponent<LevelManager>().animalAchievements;
        foreach (AnimalAchievement animal in animalAchievementList)
        {
            if (animal.prefab == prefab)
            {
                return animal;
            }
        }
        return null;
    }

    //Plant Achievemnets
    public void openJournalPagePlantInfo(PlantAchievement plant)
    {
        // Swaps the plant list for the info page and focuses that page's first button before
        // filling the fields.
        journalPagePlants.SetActive(false);
        journalPagePlantInfo.SetActive(true);

        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(journalPagePlantInfoFirstButton);

        MoreInfosToPrefab[] moreInfosToPrefabs = levelManagerHost.GetComponent<LevelManager>().moreInfosToPrefabs;
        MoreInfosToPrefab moreInfoActual = null;
        // The loop does not break, so when several entries share the prefab name the last one
        // wins. With no match, the category shows "-" and the info text is set to null.
        foreach (MoreInfosToPrefab moreInfos in moreInfosToPrefabs)
        {
            if (moreInfos.prefabName == plant.prefab)
            {
                moreInfoActual = moreInfos;
            }
        }
        GameObject prefabGameobject;
        string prefabText;
        if (moreInfoActual != null)
        {
            prefabGameobject = moreInfoActual.prefabGameObject;
            prefabText = moreInfoActual.prefabText;
        }
        else
        {
            prefabGameobject = null;
            prefabText = null;
        }

        // Children are looked up by exact names: headline, achievementInfoGrown,
        // PanelCountInGarden, PanelObjectCategory and infoText. Renaming them in the page
        // hierarchy makes Find return null here.
        journalPagePlantInfo.transform.Find("headline").gameObject.GetComponentInChildren<Text>().text = plant.prefab;

        GameObject achievementGrownInfo = journalPagePlantInfo.transform.Find("achievementInfoGrown").gameObject;

        achievementGrownInfo.GetComponentInChildren<Text>().text = "A " + plant.prefab + " growed";
        if (plant.grown)
        {
            // GetComponent here and GetComponentInChildren in the else branch both find an Image
            // on successedImage itself, because GetComponentInChildren checks the object before
            // its children.
            achievementGrownInfo.transform.Find("successedImage").GetComponent<Image>().sprite = imageSuccessed;
        }
        else
        {
            achievementGrownInfo.transform.Find("successedImage").GetComponentInChildren<Image>().sprite = imageNotSuccessed;
        }

        // FindObjectsOfType returns only components on active objects, so hidden plants are not
        // counted. For example, three active objects whose prefabName matches give "In garden: 3".
        Object[] rootPrefabObjectsInGarden = FindObjectsOfType(typeof(rootPrefabProperties));

        int plantCountInGarden = 0;

        foreach (Object plantInGarden in rootPrefabObjectsInGarden)
        {
            if (GameObject.Find(plantInGarden.name).GetComponent<rootPrefabProperties>().prefabName == plant.prefab)
            {
                plantCountInGarden++;
            }
        }

        journalPagePlantInfo.transform.Find("PanelCountInGarden").gameObject.GetComponentInChildren<Text>().text = "In garden: " + plantCountInGarden.ToString();

        if (prefabGameobject != null)
        {
            // The category shown is the Unity tag of the prefab taken from moreInfosToPrefabs.
            journalPagePlantInfo.transform.Find("PanelObjectCategory").gameObject.GetComponentInChildren<Text>().text = prefabGameobject.tag.ToString();
        }
        else
        {
            journalPagePlantInfo.transform.Find("PanelObjectCategory").gameObject.GetComponentInChildren<Text>().text = "-";
        }
        journalPagePlantInfo.transform.Find("infoText").gameObject.GetComponentInChildren<Text>().text = prefabText;
    }

    //Animal Achievements
    public void openJournalPageAnimalInfo(AnimalAchievement animal)
    {
        // Unlike the plant page, this page stores the looked-up prefab in objectShowing so that
        // its requirement buttons can read it later.
        journalPageAnimals.SetActive(false);
        journalPageAnimalInfo.SetActive(true);

        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(journalPageAnimalInfoFirstButton);

        MoreInfosToPrefab[] moreInfosToPrefabs = levelManagerHost.GetComponent<LevelManager>().moreInfosToPrefabs;
        MoreInfosToPrefab moreInfoActual = null;
        foreach (MoreInfosToPrefab moreInfos in moreInfosToPrefabs)
        {
            if (moreInfos.prefabName == animal.prefab)
            {
                moreInfoActual = moreInfos;
            }
        }
        GameObject prefabGameobject;
        string prefabText;
        if (moreInfoActual != null)
        {
            prefabGameobject = moreInfoActual.prefabGameObject;
            prefabText = moreInfoActual.prefabText;
        }
        else
        {
            prefabGameobject = null;
            prefabText = null;
        }

        // Set before the visit requirements are drawn at the end of this method, which depend on
        // it.
        objectShowing = prefabGameobject;

        journalPageAnimalInfo.transform.Find("headline").gameObject.GetComponentInChildren<Text>().text = animal.prefab;
        // Four achievement rows follow the same pattern: fixed text with the animal name, and a
        // sprite chosen by visit, sesshaft, love and variant in turn.
        GameObject achievementVisitedInfo = journalPageAnimalInfo.transform.Find("achievementInfoVisited").gameObject;

        //Achievement for Visit
        achievementVisitedInfo.GetComponentInChildren<Text>().text = "A " + animal.prefab + " visited garden";
        if (animal.visit)
        {
            achievementVisitedInfo.transform.Find("successedImage").GetComponent<Image>().sprite = imageSuccessed;
        }
        else
        {
            achievementVisitedInfo.transform.Find("successedImage").GetComponentInChildren<Image>().sprite = imageNotSuccessed;
        }

        //Achievement for Sesshaft
        GameObject achievementSesshaftInfo = journalPageAnimalInfo.transform.Find("achievementInfoSesshaft").gameObject;

        achievementSesshaftInfo.GetComponentInChildren<Text>().text = "A " + animal.prefab + " got sesshaft";
        if (animal.sesshaft)
        {
            achievementSesshaftInfo.transform.Find("successedImage").GetComponent<Image>().sprite = imageSuccessed;
        }
        else
        {
            achievementSesshaftInfo.transform.Find("successedImage").GetComponentInChildren<Image>().sprite = imageNotSuccessed;
        }

        //Achievement for Love
        GameObject achievementLoveInfo = journalPageAnimalInfo.transform.Find("achievementInfoLove").gameObject;

        achievementLoveInfo.GetComponentInChildren<Text>().text = "Two " + animal.prefab + " had romance";
        if (animal.love)
        {
            achievementLoveInfo.transform.Find("successedImage").GetComponent<Image>().sprite = imageSuccessed;
        }
        else
        {
            achievementLoveInfo.transform.Find("successedImage").GetComponentInChildren<Image>().sprite = imageNotSuccessed;
        }

        //Achievement for Variant
        GameObject achievementVariantInfo = journalPageAnimalInfo.transform.Find("achievementInfoVariant").gameObject;

        achievementVariantInfo.GetComponentInChildren<Text>().text = "Variant of " + animal.prefab + " founded";
        if (animal.variant)
        {
            achievementVariantInfo.transform.Find("successedImage").GetComponent<Image>().sprite = imageSuccessed;
        }
        else
        {
            achievementVariantInfo.transform.Find("successedImage").GetComponentInChildren<Image>().sprite = imageNotSuccessed;
        }


        //Count Of Animal in Garden
        Object[] rootPrefabObjectsInGarden = FindObjectsOfType(typeof(AnimalScript));

        // Counts AnimalScript objects whose rootPrefabProperties name matches and whose component
        // is active and enabled. The cast is valid because FindObjectsOfType(typeof(AnimalScript))
        // returns only AnimalScript instances.
        int animalCountInGarden = 0;

        foreach (Object animalInGarden in rootPrefabObjectsInGarden)
        {
            if (((AnimalScript)animalInGarden).GetComponent<rootPrefabProperties>().prefabName == animal.prefab
                && ((AnimalScript)animalInGarden).isActiveAndEnabled)
            {
                animalCountInGarden++;
            }
        }

        journalPageAnimalInfo.transform.Find("PanelCountInGarden").gameObject.GetComponentInChildren<Text>().text = "In garden: " + animalCountInGarden.ToString();

        journalPageAnimalInfo.transform.Find("infoText").gameObject.GetComponentInChildren<Text>().text = prefabText;

        Debug.Log("TextA" + prefabText);

        // The visit requirements are shown by default each time an animal page opens.
        GetAnimalVisitRequirements();
    }

    /// <summary>
    /// Lists what a wild animal needs before it visits: one line per ground entry with its area,
    /// then one line per required garden object with its count. For example, GroundInGarden "X"
    /// with needInGarden 4 gives "Have in garden X(4m²)", with no space before the bracket.
    /// </summary>
    public void GetAnimalVisitRequirements()
    {
        // Without prefab info there are no requirements to show: the panel is emptied and the
        // condition label keeps its old text.
        if (objectShowing == null)
        {
            ResetUILayer();
            return;
        }
        // Both arrays are read from the prefab's WildAnimalScript before the panel is cleared, so
        // the prefab must carry that component.
        groundForVisit[] checkGround = objectShowing.GetComponent<WildAnimalScript>().groundVisit;
        inGardenForVisit[] checkGarden = objectShowing.GetComponent<WildAnimalScript>().inGardenVisit;

        //Clears need ui
        ResetUILayer();

        // The panel is cleared just above, so pressing the same button again does not stack a
        // second copy of the list.
        foreach (groundForVisit gv in checkGround)
        {
            string cGround = gv.GroundInGarden;
            int nGround = gv.needInGarden;
            string p = "Have in garden " + cGround + "(" + nGround.ToString() + "m²)";

            GameObject needInfo = Instantiate(
                    requirementsShowBox,
                    new Vector3(0.0f, 0.0f, 0.0f),
                    Quaternion.identity);

            needInfo.transform.parent = spawnPanelOfRequirementsShowBox.transform;

            needInfo.transform.localScale = new Vector3(0.55f, 1f, 1f);

            needInfo.GetComponentInChildren<Text>().text = p;
        }

        foreach (inGardenForVisit gv in checkGarden)
        {
            string cGarden = gv.PrefabInGarden;
            int nGarden = gv.countOfInGarden;
            string p = "Have in garden " + cGarden + "(" + nGarden.ToString() + ")";

            GameObject needInfo = Instantiate(
                    requirementsShowBox,
                    new Vector3(0.0f, 0.0f, 0.0f),
                    Quaternion.identity);

            needInfo.transform.parent = spawnPanelOfRequirementsShowBox.transform;

            needInfo.transform.localScale = new Vector3(0.55f, 1f, 1f);

            needInfo.GetComponentInChildren<Text>().text = p;
        }

        // This label tells which of the four requirement sets is on display.
        journalPageAnimalInfo.transform.Find("currentOpenCondition").gameObject.GetComponentInChildren<Text>().text = "Needed for visit";
    }

    /// <summary>
    /// Resident requirements: the same ground and garden lines as for a visit, plus "Has eaten"
    /// lines from eatSesshaft, all read from WildAnimalScript.
    /// </summary>
    public void GetAnimalSesshaftRequirements()
    {
        if (objectShowing == null)
        {
            ResetUILayer();
            return;
        }
        groundForSesshaft[] checkGround = objectShowing.GetComponent<WildAnimalScript>().groundSesshaft;
        inGardenForSesshaft[] checkGarden = objectShowing.GetComponent<WildAnimalScript>().inGardenSesshaft;
        eatForSesshaft[] checkEat = objectShowing.GetComponent<WildAnimalScript>().eatSesshaft;

        //Clears need ui
        ResetUILayer();

        foreach (groundForSesshaft gv in checkGround)
        {
            string cGround = gv.GroundInGarden;
            int nGround = gv.needInGarden;
            string p = "Have in garden " + cGround + "(" + nGround.ToString() + "m²)";

            GameObject needInfo = Instantiate(
                    requirementsShowBox,
                    new Vector3(0.0f, 0.0f, 0.0f),
                    Quaternion.identity);

            needInfo.transform.parent = spawnPanelOfRequirementsShowBox.transform;

            needInfo.transform.localScale = new Vector3(0.55f, 1f, 1f);

            needInfo.GetComponentInChildren<Text>().text = p;
        }

        foreach (inGardenForSesshaft gv in checkGarden)
        {
            string cGarden = gv.PrefabInGarden;
            int nGarden = gv.countOfInGarden;
            string p = "Have in garden " + cGarden + "(" + nGarden.ToString() + ")";

            GameObject needInfo = Instantiate(
                    requirementsShowBox,
                    new Vector3(0.0f, 0.0f, 0.0f),
                    Quaternion.identity);

            needInfo.transform.parent = spawnPanelOfRequirementsShowBox.transform;

            needInfo.transform.localScale = new Vector3(0.55f, 1f, 1f);

            needInfo.GetComponentInChildren<Text>().text = p;
        }

        foreach (eatForSesshaft ef in checkEat)
        {
            string cEat = ef.PrefabEat;
            int nEat = ef.countOfEat;
            // For example, PrefabEat "Y" with countOfEat 2 gives "Has eaten Y(2)".
            string p = "Has eaten " + cEat + "(" + nEat.ToString() + ")";

            GameObject needInfo = Instantiate(
                    requirementsShowBox,
                    new Vector3(0.0f, 0.0f, 0.0f),
                    Quaternion.identity);

            needInfo.transform.parent = spawnPanelOfRequirementsShowBox.transform;

            needInfo.transform.localScale = new Vector3(0.55f, 1f, 1f);

            needInfo.GetComponentInChildren<Text>().text = p;
        }

        journalPageAnimalInfo.transform.Find("currentOpenCondition").gameObject.GetComponentInChildren<Text>().text = "Needed for resident";
    }

    /// <summary>
    /// Romance requirements come from AnimalScript rather than WildAnimalScript, so the prefab
    /// needs that component as well.
    /// </summary>
    public void GetAnimalLoveRequirements()
    {
        if (objectShowing == null)
        {
            ResetUILayer();
            return;
        }
        groundForLove[] checkGround = objectShowing.GetComponent<AnimalScript>().groundLove;
        inGardenForLove[] checkGarden = objectShowing.GetComponent<AnimalScript>().inGardenLove;
        eatForLove[] checkEat = objectShowing.GetComponent<AnimalScript>().eatLove;
        bool checkHouseInGarden = objectShowing.GetComponent<AnimalScript>().houseInGarden;

        //Clears need ui
        ResetUILayer();

        foreach (groundForLove gv in checkGround)
        {
            string cGround = gv.GroundInGarden;
            int nGround = gv.needInGarden;
            string p = "Have in garden " + cGround + "(" + nGround.ToString() + "m²)";

            GameObject needInfo = Instantiate(
                    requirementsShowBox,
                    new Vector3(0.0f, 0.0f, 0.0f),
                    Quaternion.identity);

            needInfo.transform.parent = spawnPanelOfRequirementsShowBox.transform;

            needInfo.transform.localScale = new Vector3(0.55f, 1f, 1f);

            needInfo.GetComponentInChildren<Text>().text = p;
        }

        foreach (inGardenForLove gv in checkGarden)
        {
            string cGarden = gv.PrefabInGarden;
            int nGarden = gv.countOfInGarden;
            string p = "Have in garden " + cGarden + "(" + nGarden.ToString() + ")";

            GameObject needInfo = Instantiate(
                    requirementsShowBox,
                    new Vector3(0.0f, 0.0f, 0.0f),
                    Quaternion.identity);

            needInfo.transform.parent = spawnPanelOfRequirementsShowBox.transform;

            needInfo.transform.localScale = new Vector3(0.55f, 1f, 1f);

            needInfo.GetComponentInChildren<Text>().text = p;
        }

        foreach (eatForLove ef in checkEat)
        {
            string cEat = ef.PrefabEat;
            int nEat = ef.countOfEat;
            string p = "Has eaten " + cEat + "(" + nEat.ToString() + ")";

            GameObject needInfo = Instantiate(
                    requirementsShowBox,
                    new Vector3(0.0f, 0.0f, 0.0f),
                    Quaternion.identity);

            needInfo.transform.parent = spawnPanelOfRequirementsShowBox.transform;

            needInfo.transform.localScale = new Vector3(0.55f, 1f, 1f);

            needInfo.GetComponentInChildren<Text>().text = p;
        }

        // A house line is appended after the three lists whenever a prefab is present. It is named
        // from the prefab's rootPrefabProperties.
        string animalName = objectShowing.GetComponent<rootPrefabProperties>().prefabName;

        string needHouseText = "Have a " + animalName + " house in garden";

        GameObject needHouseInfo = Instantiate(
                    requirementsShowBox,
                    new Vector3(0.0f, 0.0f, 0.0f),
                    Quaternion.identity);

        needHouseInfo.transform.parent = spawnPanelOfRequirementsShowBox.transform;

        needHouseInfo.transform.localScale = new Vector3(0.55f, 1f, 1f);

        needHouseInfo.GetComponentInChildren<Text>().text = needHouseText;

        journalPageAnimalInfo.transform.Find("currentOpenCondition").gameObject.GetComponentInChildren<Text>().text = "Needed for romance";
    }

    public void GetAnimalVariantRequirements()
    {
        // Here the panel is cleared before the null check, which gives the same result on null as
        // in the other three methods.
        ResetUILayer();
        if (objectShowing == null)
        {
            return;
        }
        string animalPrefab = objectShowing.GetComponent<rootPrefabProperties>().prefabName;
        string animalVariantNeeded = objectShowing.GetComponent<AnimalScript>().eatVariant;

        string VariantText;

        // The variant food is shown only once the variant achievement is true; before that the
        // line reads "????". The lookup matches the prefab's own prefabName against
        // animalAchievements.
        if (stringToAnimalAchievement(objectShowing.GetComponent<rootPrefabProperties>().prefabName).variant)
        {
            VariantText = "Eat a " + animalVariantNeeded;
        }
        else
        {
            VariantText = "????";
        }


        GameObject needInfo = Instantiate(
                    requirementsShowBox,
                    new Vector3(0.0f, 0.0f, 0.0f),
                    Quaternion.identity);

        needInfo.transform.parent = spawnPanelOfRequirementsShowBox.transform;

        needInfo.transform.localScale = new Vector3(0.55f, 1f, 1f);

        needInfo.GetComponentInChildren<Text>().text = VariantText;

        journalPageAnimalInfo.transform.Find("currentOpenCondition").gameObject.GetComponentInChildren<Text>().text = "Needed to change variant";
    }

    /// <summary>
    /// Removal happens at the end of the frame, so a child count taken right after this call still
    /// includes the old lines.
    /// </summary>
    private void ResetUILayer()
    {
        foreach (Transform child in spawnPanelOfRequirementsShowBox.transform)
        {
            Destroy(child.gameObject);
        }
    }

    //Go to start / back to plants / back to animals
    public void goToStart()
    {
        // Returns to page 1 from any subpage by hiding all four subpages, then moves focus to page
        // 1's first button.
        journalPagePlants.SetActive(false);
        journalPagePlantInfo.SetActive(false);
        journalPageAnimals.SetActive(false);
        journalPageAnimalInfo.SetActive(false);
        journalPage1.SetActive(true);

        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(journalPage1FirstButton);
    }

    /// <summary>
    /// Deactivates the journal and resets it to page 1 so the next opening starts there. It also
    /// re-shows the money display and clears the opener's aRootUIOpen flag.
    /// </summary>
    public void closeJournal()
    {
        gameObject.SetActive(false);
        journalPage1.SetActive(true);
        journalPagePlants.SetActive(false);
        journalPagePlantInfo.SetActive(false);
        journalPageAnimals.SetActive(false);
        journalPageAnimalInfo.SetActive(false);
        moneyUI.SetActive(true);

        openerScript.aRootUIOpen = false;
    }
}

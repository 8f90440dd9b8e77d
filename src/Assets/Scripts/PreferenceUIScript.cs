/*
 * Shows a details panel for the garden object passed to buildUI and fills it from that object's
 * components. buildUI picks a layout by the object's tag. Animals get a list of visit or love
 * requirement rows. Flowers, plants and trees get an age and growth view. Every row is a copy of
 * one prefab placed under a shared panel. ResetUILayer empties that panel and hides the growth
 * view before each refill, so old rows never mix with new ones. The requirement methods and the
 * information button all read the object stored by buildUI, so buildUI must run first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PreferenceUIScript : MonoBehaviour
{
    /// <summary>
    /// The object currently displayed. buildUI sets it and the other methods read it without a null
    /// check, so calling them before buildUI throws a NullReferenceException.
    /// </summary>
    public GameObject objectShowing;

    /// <summary>
    /// Row prefab cloned once per requirement. It must contain a RawImage, a Text and a direct
    /// child named Image carrying an Image component, or the row setup throws.
    /// </summary>
    public GameObject requirementsShowBox;
    /// <summary>
    /// Parent for the cloned rows. ResetUILayer destroys all of its children, so nothing else
    /// should be placed under it.
    /// </summary>
    public GameObject spawnPanelOfRequirementsShowBox;
    /// <summary>
    /// Marker sprites set on a row's Image child: trueImage when the requirement is met, falseImage
    /// when it is not.
    /// </summary>
    public Sprite trueImage;
    public Sprite falseImage;

    public Text TextObjectName;
    public Text TextObjectCategory;
    /// <summary>
    /// buildUI activates exactly one of these three status boxes and deactivates the other two. The
    /// choice depends on the tag and on whether the animal's AnimalScript is enabled.
    /// </summary>
    public GameObject statusShowBoxAnimalWild;
    public GameObject statusShowBoxAnimalSesshaft;
    public GameObject statusShowBoxPlant;
    /// <summary>
    /// Growth view. ResetUILayer hides it and only GetImportantInfos shows it again.
    /// </summary>
    public GameObject ViewPlant;
    public Text TextPlantAge;
    public Text TextPlantIsGrown;
    public Text TextProcessBar;
    public Slider GrowProcessBar;
    /// <summary>
    /// Copied from the shown plant's component on each GetImportantInfos call, so any Inspector
    /// values are overwritten at runtime.
    /// </summary>
    public int neededHours;
    public int finishedTime;
    public int ageDayInHour;

    /// <summary>
    /// Used by InformationButtonPressed to hide the journal's first page and open the entry for the
    /// shown object.
    /// </summary>
    public journalScript journalScript;
    public GameObject journalUI;

    public OpenPreferenceUICursor openerScript;
    public GameObject moneyUI;

    /// <summary>
    /// These buttons get controller focus when their status box opens, so gamepad navigation starts
    /// inside the visible box.
    /// </summary>
    public GameObject showBoxAnimalWildFirstButton;
    public GameObject showBoxAnimalSesshaftFirstButton;
    public GameObject statusShowBoxPlantFirstButton;

    /// <summary>
    /// Must have a PrefabPreviewDB on itself or on a child. Every row looks up its preview picture
    /// there by name.
    /// </summary>
    public GameObject camera;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Update runs only while this panel's GameObject is active, so B closes the panel only
        // while it is shown. GetButtonDown fires once per press.
        if (Input.GetButtonDown("BButton"))
        {
            closePreferenceUI();
        }
    }

    /// <summary>
    /// Entry point: clears old rows, stores the object, then fills name, category, status box and
    /// content by tag. A tag other than Animal, Flower, Plant or Tree leaves the texts and boxes as
    /// they were, with the panel already emptied.
    /// </summary>
    public void buildUI(GameObject objectShowingPriv){
        // Runs before objectShowing is replaced, so rows from the previous object are removed even
        // when the new tag matches no branch.
        ResetUILayer();
        this.objectShowing = objectShowingPriv;
        Debug.Log("build UI");

        if(objectShowing.tag == "Animal"){
            // Animals use their own GameObject name as title and the prefab name as category. The
            // plant branches do the reverse.
            TextObjectName.text = objectShowing.name;
            TextObjectCategory.text = objectShowing.GetComponent<rootPrefabProperties>().prefabName;
            // A disabled AnimalScript selects the wild layout with visit requirements. An enabled
            // one selects the settled layout with love requirements. A missing AnimalScript throws
            // here.
            if(objectShowing.GetComponent<AnimalScript>().enabled == false){
                statusShowBoxAnimalWild.SetActive(true);
                statusShowBoxAnimalSesshaft.SetActive(false);
                statusShowBoxPlant.SetActive(false);
                // Selection is cleared first because EventSystem ignores a request to select the
                // object that is already selected. This way the button's highlight is always
                // refreshed.
                EventSystem.current.SetSelectedGameObject(null);
                EventSystem.current.SetSelectedGameObject(showBoxAnimalWildFirstButton);
                GetAnimalVisitRequirements();
            }else{
                statusShowBoxAnimalSesshaft.SetActive(true);
                statusShowBoxAnimalWild.SetActive(false);
                statusShowBoxPlant.SetActive(false);
                EventSystem.current.SetSelectedGameObject(null);
                EventSystem.current.SetSelectedGameObject(showBoxAnimalSesshaftFirstButton);
                GetAnimalLoveRequirements();
            } 
        }else if(objectShowing.tag == "Flower"){
             // The Flower, Plant and Tree branches are identical: prefab name as title, tag as
             // category, plant status box, then the growth view via GetImportantInfos.
             TextObjectName.text = objectShowing.GetComponent<rootPrefabProperties>().prefabName;
             TextObjectCategory.text = objectShowing.tag.ToString();
             statusShowBoxPlant.SetActive(true);
             statusShowBoxAnimalWild.SetActive(false);
             statusShowBoxAnimalSesshaft.SetActive(false);
             EventSystem.current.SetSelectedGameObject(null);
             EventSystem.current.SetSelectedGameObject(statusShowBoxPlantFirstButton);
             GetImportantInfos();
        }else if(objectShowing.tag == "Plant"){
            TextObjectName.text = objectShowing.GetComponent<rootPrefabProperties>().prefabName;
            TextObjectCategory.text = objectShowing.tag.ToString();
            statusShowBoxPlant.SetActive(true);
            statusShowBoxAnimalWild.SetActive(false);
            statusShowBoxAnimalSesshaft.SetActive(false);
            EventSystem.current.SetSelectedGameObject(null);
            EventSystem.current.SetSelectedGameObject(statusShowBoxPlantFirstButton);
            GetImportantInfos();
        }else if(objectShowing.tag == "Tree"){
            TextObjectName.text = objectShowing.GetComponent<rootPrefabProperties>().prefabName;
            TextObjectCategory.text = objectShowing.tag.ToString();
            statusShowBoxPlant.SetActive(true);
            statusShowBoxAnimalWild.SetActive(false);
            statusShowBoxAnimalSesshaft.SetActive(false);
            EventSystem.current.SetSelectedGameObject(null);
            EventSystem.current.SetSelectedGameObject(statusShowBoxPlantFirstButton);
            GetImportantInfos();
        }
    }

    /// <summary>
    /// Rebuilds the row list from the WildAnimalScript's ground and in-garden visit arrays, one row
    /// per entry, with ground rows first. Without a WildAnimalScript no rows are created.
    /// </summary>
    public void GetAnimalVisitRequirements(){
        Debug.Log("show animalVisitRequirements");
        if(objectShowing.GetComponent<WildAnimalScript>() != null){
            groundForVisit[] groundForVisit = objectShowing.GetComponent<WildAnimalScript>().groundVisit;
            inGardenForVisit[] inGardenForVisit = objectShowing.GetComponent<WildAnimalScript>().inGardenVisit;
            // Called after the arrays are read and before any row is cloned. The destroy loop only
            // covers existing children, so the rows created below survive.
            ResetUILayer();

            foreach(groundForVisit gv in groundForVisit){
                string groundInGarden = gv.GroundInGarden;
                int needInGarden = gv.needInGarden;
                int foundInGarden = gv.foundInGarden;
                // Clamps the found count to the needed count so the label never shows more than
                // required: found 5, need 3 gives (3/3). After clamping, success means found has
                // reached need. A need of 0 always counts as met and shows (0/0).
                if(foundInGarden > needInGarden){
                    foundInGarden = needInGarden;
                }
                bool isSuccesed;
                if(needInGarden <= foundInGarden){
                    isSuccesed = true;
                }else{
                    isSuccesed = false;
                }
                string text = "Have in garden " + groundInGarden + "(" + foundInGarden.ToString() + "/" + needInGarden.ToString() + ")";
                Debug.Log(groundInGarden + "(" + foundInGarden.ToString() + "/" + needInGarden.ToString() + ") isSuccesed: " + isSuccesed.ToString());

                GameObject instance = GameObject.Instantiate(requirementsShowBox, new Vector3(0, 0, 0), Quaternion.identity);
                    // Setting transform.parent keeps the world transform, so the next line resets
                    // local scale to 1. Otherwise a row under a scaled canvas would get a
                    // compensating scale.
                    instance.transform.parent = spawnPanelOfRequirementsShowBox.transform;
                    instance.transform.localScale = new Vector3(1, 1, 1);
                    // If no preview exists under this name, the RawImage keeps the texture from
                    // the prefab.
                    if(camera.GetComponentInChildren<PrefabPreviewDB>().GetPrefabPreviewPicture(gv.GroundInGarden) != null){
                        instance.GetComponentInChildren<RawImage>().texture = camera.GetComponentInChildren<PrefabPreviewDB>().GetPrefabPreviewPicture(gv.GroundInGarden);
                    }
                    instance.GetComponentInChildren<Text>().text = text;
                    if(isSuccesed){
                        // transform.Find searches only direct children by name, so the marker must
                        // sit directly under the row root.
                        instance.transform.Find("Image").GetComponent<Image>().sprite = trueImage;
                    }else{
                        instance.transform.Find("Image").GetComponent<Image>().sprite = falseImage;
                    }
            }

            // Same row build for placed objects. The PrefabInGarden name serves as both label and
            // preview key.
            foreach(inGardenForVisit iv in inGardenForVisit){
                string inGarden = iv.PrefabInGarden;
                int countOfInGarden = iv.countOfInGarden;
                int foundedObjects = iv.foundedObjects;
                if(foundedObjects > countOfInGarden){
                    foundedObjects = countOfInGarden;
                }
                bool isSuccesed;
                if(countOfInGarden <= foundedObjects){
                    isSuccesed = true;
                }else{
                    isSuccesed = false;
                }
                string text = "Have in garden " + inGarden + "(" + foundedObjects.ToString() + "/" + countOfInGarden.ToString() + ")";
                Debug.Log(inGarden + "(" + foundedObjects.ToString() + "/" + countOfInGarden.ToString() + ") isSuccesed: " + isSuccesed.ToString());

                GameObject instance = GameObject.Instantiate(requirementsShowBox, new Vector3(0, 0, 0), Quaternion.identity);
                    instance.transform.parent = spawnPanelOfRequirementsShowBox.transform;
                    instance.transform.localScale = new Vector3(1, 1, 1);
                    if(camera.GetComponentInChildren<PrefabPreviewDB>().GetPrefabPreviewPicture(iv.PrefabInGarden) != null){
                        instance.GetComponentInChildren<RawImage>().texture = camera.GetComponentInChildren<PrefabPreviewDB>().GetPrefabPreviewPicture(iv.PrefabInGarden);
                    }
                    instance.GetComponentInChildren<Text>().text = text;
                    if(isSuccesed){
                        instance.transform.Find("Image").GetComponent<Image>().sprite = trueImage;
                    }else{
                        instance.transform.Find("Image").GetComponent<Image>().sprite = falseImage;
                    }
            }
        }
    }

    /// <summary>
    /// Same row pattern as GetAnimalVisitRequirements, fed from the WildAnimalScript's Sesshaft
    /// arrays, plus a third group of eating rows labelled Has eaten. buildUI does not call it. Each
    /// call clears and rebuilds the panel.
    /// </summary>
    public void GetAnimalSesshaftRequirements(){
        if(objectShowing.GetComponent<WildAnimalScript>() != null){
            groundForSesshaft[] groundForSesshaft = objectShowing.GetComponent<WildAnimalScript>().groundSesshaft;
            inGardenForSesshaft[] inGardenForSesshaft = objectShowing.GetComponent<WildAnimalScript>().inGardenSesshaft;
            eatForSesshaft[] eatForSesshaft = objectShowing.GetComponent<WildAnimalScript>().eatSesshaft;
            ResetUILayer();

            foreach(groundForSesshaft gs in groundForSesshaft){
                string groundInGarden = gs.GroundInGarden;
                int needInGarden = gs.needInGarden;
                int foundInGarden = gs.foundInGarden;
                if(foundInGarden > needInGarden){
                    foundInGarden = needInGarden;
                }
                bool isSuccesed;
                if(needInGarden <= foundInGarden){
                    isSuccesed = true;
                }else{
                    isSuccesed = false;
                }
                string text = "Have in garden " + groundInGarden + "(" + foundInGarden.ToString() + "/" + needInGarden.ToString() + ")";
                Debug.Log(groundInGarden + "(" + foundInGarden.ToString() + "/" + needInGarden.ToString() + ") isSuccesed: " + isSuccesed.ToString());
                
                GameObject instance = GameObject.Instantiate(requirementsShowBox, new Vector3(0, 0, 0), Quaternion.identity);
                    instance.transform.parent = spawnPanelOfRequirementsShowBox.transform;
                    instance.transform.localScale = new Vector3(1, 1, 1);
                    if(camera.GetComponentInChildren<PrefabPreviewDB>().GetPrefabPreviewPicture(gs.GroundInGarden) != null){
                        instance.GetComponentInChildren<RawImage>().texture = camera.GetComponentInChildren<PrefabPreviewDB>().GetPrefabPreviewPicture(gs.GroundInGarden);
                    }
                    instance.GetComponentInChildren<Text>().text = text;
                    if(isSuccesed){
                        instance.transform.Find("Image").GetComponent<Image>().sprite = trueImage;
                    }else{
                        instance.transform.Find("Image").GetComponent<Image>().sprite = falseImage;
                    }
            }

            // Sesshaft in-garden rows mirror the visit version: label Have in garden, showing the
            // clamped found count over the required count.
            foreach(inGardenForSesshaft ig in inGardenForSesshaft){
                string inGarden = ig.PrefabInGarden;
                int countOfInGarden = ig.countOfInGarden;
                int foundedObjects = ig.foundedObjects;
                if(foundedObjects > countOfInGarden){
                    foundedObjects = countOfInGarden;
                }
                bool isSuccesed;
                if(countOfInGarden <= foundedObjects){
                    isSuccesed = true;
                }else{
                    isSuccesed = false;
                }
                string text = "Have in garden " + inGarden + "(" + foundedObjects.ToString() + "/" + countOfInGarden.ToString() + ")";
                Debug.Log(inGarden + "(" + foundedObjects.ToString() + "/" + countOfInGarden.ToString() + ") isSuccesed: " + isSuccesed.ToString());

                GameObject instance = GameObject.Instantiate(requirementsShowBox, new Vector3(0, 0, 0), Quaternion.identity);
                    instance.transform.parent = spawnPanelOfRequirementsShowBox.transform;
                    instance.transform.localScale = new Vector3(1, 1, 1);
                    if(camera.GetComponentInChildren<PrefabPreviewDB>().GetPrefabPreviewPicture(ig.PrefabInGarden) != null){
                        instance.GetComponentInChildren<RawImage>().texture = camera.GetComponentInChildren<PrefabPreviewDB>().GetPrefabPreviewPicture(ig.PrefabInGarden);
                    }
                    instance.GetComponentInChildren<Text>().text = text;
                    if(isSuccesed){
                        instance.transform.Find("Image").GetComponent<Image>().sprite = trueImage;
                    }else{
                        instance.transform.Find("Image").GetComponent<Image>().sprite = falseImage;
                    }
            }

            foreach(eatForSesshaft es in eatForSesshaft){
                string eat = es.PrefabEat;
                int countOfEat = es.countOfEat;
                int eatedObjects = es.eatedObjects;
                // Eaten counts are clamped like the other groups: eaten 7 of 4 shows (4/4) and
                // counts as met.
                if(eatedObjects > countOfEat){
                    eatedObjects = countOfEat;
                }
                bool isSuccesed;
                if(countOfEat <= eatedObjects){
                    isSuccesed = true;
                }else{
                    isSuccesed = false;
                }
                string text = "Has eaten " + eat + "(" + eatedObjects.ToString() + "/" + countOfEat.ToString() + ")";
                Debug.Log(eat + "(" + eatedObjects.ToString() + "/" + countOfEat.ToString() + ") isSuccesed: " + isSuccesed.ToString());
                
                GameObject instance = GameObject.Instantiate(requirementsShowBox, new Vector3(0, 0, 0), Quaternion.identity);
                    instance.transform.parent = spawnPanelOfRequirementsShowBox.transform;
                    instance.transform.localScale = new Vector3(1, 1, 1);
                    if(camera.GetComponentInChildren<PrefabPreviewDB>().GetPrefabPreviewPicture(es.PrefabEat) != null){
                        instance.GetComponentInChildren<RawImage>().texture = camera.GetComponentInChildren<PrefabPreviewDB>().GetPrefabPreviewPicture(es.PrefabEat);
                    }
                    instance.GetComponentInChildren<Text>().text = text;
                    if(isSuccesed){
                        instance.transform.Find("Image").GetComponent<Image>().sprite = trueImage;
                    }else{
                        instance.transform.Find("Image").GetComponent<Image>().sprite = falseImage;
                    }
            }
        }
    }

    /// <summary>
    /// Builds the settled animal's rows from AnimalScript: ground, in-garden and eating groups in
    /// that order, then one final house row. Does nothing if objectShowing has no AnimalScript.
    /// </summary>
    public void GetAnimalLoveRequirements(){
        if(objectShowing.GetComponent<AnimalScript>() != null){
            groundForLove[] groundForLove = objectShowing.GetComponent<AnimalScript>().groundLove;
            inGardenForLove[] inGardenForLove = objectShowing.GetComponent<AnimalScript>().inGardenLove;
            eatForLove[] eatForLove = objectShowing.GetComponent<AnimalScript>().eatLove;
            // Read together with the arrays. The house row below is always appended, whether this
            // flag is true or false.
            bool houseInGarden = objectShowing.GetComponent<AnimalScript>().houseInGarden;
            ResetUILayer();

            foreach(groundForLove gl in groundForLove){
                string groundInGarden = gl.GroundInGarden;
                int needInGarden = gl.needInGarden;
                int foundInGarden = gl.foundInGarden;
                if(foundInGarden > needInGarden){
                    foundInGarden = needInGarden;
                }
                bool isSuccesed;
                if(needInGarden <= foundInGarden){
                    isSuccesed = true;
                }else{
                    isSuccesed = false;
                }
                string text = "Have in garden " + groundInGarden + "(" + foundInGarden.ToString() + "/" + needInGarden.ToString() + ")";
                Debug.Log(groundInGarden + "(" + foundInGarden.ToString() + "/" + needInGarden.ToString() + ") isSuccesed: " + isSuccesed.ToString());
                
                GameObject instance = GameObject.Instantiate(requirementsShowBox, new Vector3(0, 0, 0), Quaternion.identity);
                    instance.transform.parent = spawnPanelOfRequirementsShowBox.transform;
                    instance.transform.localScale = new Vector3(1, 1, 1);
                    if(camera.GetComponentInChildren<PrefabPreviewDB>().GetPrefabPreviewPicture(gl.GroundInGarden) != null){
                        instance.GetComponentInChildren<RawImage>().texture = camera.GetComponentInChildren<PrefabPreviewDB>().GetPrefabPreviewPicture(gl.GroundInGarden);
                    }
                    instance.GetComponentInChildren<Text>().text = text;
                    if(isSuccesed){
                        instance.transform.Find("Image").GetComponent<Image>().sprite = trueImage;
                    }else{
                        instance.transform.Find("Image").GetComponent<Image>().sprite = falseImage;
                    }
            }

            foreach(inGardenForLove il in inGardenForLove){
                string inGarden = il.PrefabInGarden;
                int countOfInGarden = il.countOfInGarden;
                int foundedObjects = il.foundedObjects;
                if(foundedObjects > countOfInGarden){
                    foundedObjects = countOfInGarden;
                }
                bool isSuccesed;
                if(countOfInGarden <= foundedObjects){
                    isSuccesed = true;
                }else{
                    isSuccesed = false;
                }
                string text = "Have in garden " + inGarden + "(" + foundedObjects.ToString() + "/" + countOfInGarden.ToString() + ")";
                Debug.Log(inGarden + "(" + foundedObjects.ToString() + "/" + countOfInGarden.ToString() + ") isSuccesed: " + isSuccesed.ToString());

                GameObject instance = GameObject.Instantiate(requirementsShowBox, new Vector3(0, 0, 0), Quaternion.identity);
                    instance.transform.parent = spawnPanelOfRequirementsShowBox.transform;
                    instance.transform.localScale = new Vector3(1, 1, 1);
                    if(camera.GetComponentInChildren<PrefabPreviewDB>().GetPrefabPreviewPicture(il.PrefabInGarden) != null){
                        instance.GetComponentInChildren<RawImage>().texture = camera.GetComponentInChildren<PrefabPreviewDB>().GetPrefabPreviewPicture(il.PrefabInGarden);
                    }
                    instance.GetComponentInChildren<Text>().text = text;
                    if(isSuccesed){
                        instance.transform.Find("Image").GetComponent<Image>().sprite = trueImage;
                    }else{
                        instance.transform.Find("Image").GetComponent<Image>().sprite = falseImage;
                    }
            }

            // Love eating rows use the same clamp and Has eaten label as the Sesshaft version.
            foreach(eatForLove el in eatForLove){
                string eat = el.PrefabEat;
                int countOfEat = el.countOfEat;
                int eatedObjects = el.eatedObjects;
                if(eatedObjects > countOfEat){
                    eatedObjects = countOfEat;
                }
                bool isSuccesed;
                if(countOfEat <= eatedObjects){
                    isSuccesed = true;
                }else{
                    isSuccesed = false;
                }
                string text = "Has eaten " + eat + "(" + eatedObjects.ToString() + "/" + countOfEat.ToString() + ")";
                Debug.Log(eat + "(" + eatedObjects.ToString() + "/" + countOfEat.ToString() + ") isSuccesed: " + isSuccesed.ToString());

                GameObject instance = GameObject.Instantiate(requirementsShowBox, new Vector3(0, 0, 0), Quaternion.identity);
                    instance.transform.parent = spawnPanelOfRequirementsShowBox.transform;
                    instance.transform.localScale = new Vector3(1, 1, 1);
                    if(camera.GetComponentInChildren<PrefabPreviewDB>().GetPrefabPreviewPicture(el.PrefabEat) != null){
                        instance.GetComponentInChildren<RawImage>().texture = camera.GetComponentInChildren<PrefabPreviewDB>().GetPrefabPreviewPicture(el.PrefabEat);
                    }
                    instance.GetComponentInChildren<Text>().text = text;
                    if(isSuccesed){
                        instance.transform.Find("Image").GetComponent<Image>().sprite = trueImage;
                    }else{
                        instance.transform.Find("Image").GetComponent<Image>().sprite = falseImage;
                    }
            }

            // The house row has no count. Its marker simply follows houseInGarden.
            bool houseSuccesed;
            if(houseInGarden == true){
                 houseSuccesed = true;
                }else{
                  houseSuccesed = false;
                }

                // The house row's label and preview both come from the prefab name: a prefab named
                // Bird looks up the preview Bird_house.
                string myPrefabName = objectShowing.GetComponent<rootPrefabProperties>().prefabName;
                string houseText = "Have a " + myPrefabName + " house in garden";

                GameObject instance1 = GameObject.Instantiate(requirementsShowBox, new Vector3(0, 0, 0), Quaternion.identity);
                    instance1.transform.parent = spawnPanelOfRequirementsShowBox.transform;
                    instance1.transform.localScale = new Vector3(1, 1, 1);
                    if(camera.GetComponentInChildren<PrefabPreviewDB>().GetPrefabPreviewPicture(myPrefabName + "_house") != null){
                        instance1.GetComponentInChildren<RawImage>().texture = camera.GetComponentInChildren<PrefabPreviewDB>().GetPrefabPreviewPicture(myPrefabName + "_house");
                    }
                    instance1.GetComponentInChildren<Text>().text = houseText;
                    if(houseSuccesed){
                        instance1.transform.Find("Image").GetComponent<Image>().sprite = trueImage;
                    }else{
                        instance1.transform.Find("Image").GetComponent<Image>().sprite = falseImage;
                    }
        }
    }

    /// <summary>
    /// Fills the growth view from the component that matches the tag: FlowerScript,
    /// DeploymentPlantScript or TreeScript. Age in days is the MainCamera TimeScript day count
    /// minus the birth day.
    /// </summary>
    public void GetImportantInfos(){
        int birthDay = 0;
        bool grown = false;
        // The three tag checks are independent. A tag matching none leaves birthDay 0, grown
        // false, and the previous neededHours, finishedTime and ageDayInHour.
        if(objectShowing.tag == "Flower"){
            birthDay = objectShowing.GetComponent<FlowerScript>().birthDay;
            grown = objectShowing.GetComponent<FlowerScript>().flowerGrown;
            neededHours = objectShowing.GetComponent<FlowerScript>().neededHours;
            finishedTime = objectShowing.GetComponent<FlowerScript>().finishedTime;
            ageDayInHour = objectShowing.GetComponent<FlowerScript>().ageDayInHour;
        }
        if(objectShowing.tag == "Plant"){
            birthDay = objectShowing.GetComponent<DeploymentPlantScript>().birthDay;
            grown = objectShowing.GetComponent<DeploymentPlantScript>().plantGrown;
            neededHours = objectShowing.GetComponent<DeploymentPlantScript>().neededHours;
            finishedTime = objectShowing.GetComponent<DeploymentPlantScript>().finishedTime;
            ageDayInHour = objectShowing.GetComponent<DeploymentPlantScript>().ageDayInHour;
        }
        if(objectShowing.tag == "Tree"){
            birthDay = objectShowing.GetComponent<TreeScript>().birthDay;
            grown = objectShowing.GetComponent<TreeScript>().treeGrown;
            neededHours = objectShowing.GetComponent<TreeScript>().neededHours;
            finishedTime = objectShowing.GetComponent<TreeScript>().finishedTime;
            ageDayInHour = objectShowing.GetComponent<TreeScript>().ageDayInHour;
        }
        // Must run before ViewPlant is activated, because ResetUILayer hides it. It also removes
        // any leftover requirement rows.
        ResetUILayer();
        int age;
        age = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TimeScript>().days - birthDay;
        ViewPlant.SetActive(true);
        TextPlantAge.text = "Age: " + age.ToString() + " Days";
        TextPlantIsGrown.text = "Has grown: " + grown.ToString();
        // finishedTime minus neededHours is the hour growth started, so elapsed equals
        // ageDayInHour minus that start. Example: neededHours 24, finishedTime 100, ageDayInHour
        // 88 gives start 76, elapsed 12 and label 12h/24h. The label is not clamped, so it can
        // exceed the total or go below zero.
        TextProcessBar.text = (ageDayInHour - (finishedTime - neededHours)).ToString() + "h/" + neededHours.ToString() + "h";
        // The cast applies to the elapsed value and forces float division; integer division would
        // show 0 until growth finished. Here 12 of 24 gives 0.5. The Slider clamps out-of-range
        // values, and a neededHours of 0 yields infinity or NaN rather than an exception.
        GrowProcessBar.value = (float)(ageDayInHour - (finishedTime - neededHours)) / neededHours;
    }

    /// <summary>
    /// Empties the row panel and hides the growth view. Every fill path calls it before adding
    /// content.
    /// </summary>
    private void ResetUILayer(){
        foreach(Transform child in spawnPanelOfRequirementsShowBox.transform){
            // Destroy is deferred to the end of the frame, so destroying children while iterating
            // the transform is allowed. Only the children present when the loop starts are
            // affected.
            Destroy(child.gameObject);
        }
        ViewPlant.SetActive(false);
    }

    /// <summary>
    /// Swaps this panel for the journal: hides itself and the journal's first page, shows the
    /// journal, then opens the plant or animal entry for the prefab name. Any other tag shows the
    /// journal without opening an entry.
    /// </summary>
    public void InformationButtonPressed(){
        this.gameObject.SetActive(false);
        journalScript.journalPage1.SetActive(false);
        journalUI.gameObject.SetActive(true);

        string objectName = objectShowing.GetComponent<rootPrefabProperties>().prefabName;
        if(objectShowing.tag == "Flower" || objectShowing.tag == "Plant" || objectShowing.tag == "Tree"){
            journalScript.openJournalPagePlantInfo(journalScript.stringToPlantAchievement(objectName));
        }
        if(objectShowing.tag == "Animal"){
            journalScript.openJournalPageAnimalInfo(journalScript.stringToAnimalAchievement(objectName));
        }
    }

    /// <summary>
    /// Also reached from Update on the B button. Hiding the GameObject stops Update, so B is not
    /// handled again until the panel is reopened.
    /// </summary>
    public void closePreferenceUI(){
        this.gameObject.SetActive(false);
        moneyUI.SetActive(true);
        openerScript.aRootUIOpen = false;
    }
}

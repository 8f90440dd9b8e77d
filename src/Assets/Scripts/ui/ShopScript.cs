/*
 * Builds the shop's product buttons per category and starts the buying flow. OpenWindow swaps the
 * category page for the product page, destroys the old buttons and creates one per product that
 * passes its level and achievement checks. One-of-a-kind products already present in the scene are
 * marked sold out. A button click runs place, which checks money and sold-out state, hides the
 * shop and hands a new instance to the hand or building cursor, while handleBuyProcess deducts the
 * price and may repeat the placement.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;


/// <summary>
/// Serializable so the product arrays can be filled in the Inspector.
/// </summary>
[System.Serializable]
public class Product
{
    public string productName;
    public int price; // price of the object
    public int neededLevel; // needed level of the game
    /// <summary>
    /// When set, the product is only listed once LevelManager reports it achieved.
    /// </summary>
    public bool onlySellIfAchieved;
    /// <summary>
    /// When set, the product counts as sold out while any object with the same prefabName exists in
    /// the scene.
    /// </summary>
    public bool onlyOneSellable;
    public bool building; // if building to go in build mode to place it in the garden
    /// <summary>
    /// When set, a successful buy immediately starts another placement if money still covers the
    /// price.
    /// </summary>
    public bool repeatedPlacement;
    public GameObject prefab;
    public bool soledOut; //if the thing is placeable with current already placed object in the garden, true means not placeable
}

public class ShopScript : MonoBehaviour {

    public GameObject shopPage1;
    public GameObject spawnPannelOfProducts;
    public GameObject productButton;

    public Product[] seeds;
    public Product[] fruits;
    public Product[] products;
    public Product[] buildings;

    public GameObject levelManager;
    public GameObject cursor;
    public Product selectedObject;
    public OpenPreferenceUICursor openerScript;
    public GameObject moneyUI;
    public GameObject shopPage1FirstButton;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Update only runs while the shop object is active, so B closes an open shop.
        if (Input.GetButtonDown("BButton")) {
            closeShop();
        }
	}

    /// <summary>
    /// category must exactly match "Seeds", "Fruits", "Products" or "Buildings".
    /// </summary>
    public void OpenWindow(string category) {

        gameObject.transform.Find("selectCategory").gameObject.SetActive(false);
        gameObject.transform.Find("jornalPageCategory").gameObject.SetActive(true);
        gameObject.transform.Find("jornalPageCategory").gameObject.transform.Find("headline").gameObject.GetComponentInChildren<Text>().text = category;

        Product[] chosenProducts = null;
        if(category == "Seeds") {
            chosenProducts = seeds;
        }
        if(category == "Fruits") {
            chosenProducts = fruits;
        }
        if(category == "Products") {
            chosenProducts = products;
        }
        if(category == "Buildings") {
            chosenProducts = buildings;
        }

        //destroy old pannels

        foreach (Transform childTransform in spawnPannelOfProducts.transform) {
            // Destroy is deferred to the end of the frame, so the children can be destroyed while
            // they are being iterated.
            Destroy(childTransform.gameObject);
        }
        int index = 0;
        bool achieved;
        foreach (Product p in chosenProducts) {
            if(p.onlySellIfAchieved) {
                // Houses are checked through their animal's state, other products through their
                // prefabName.
                if(p.prefab.GetComponent<HouseScript>() == null) {
                    achieved = levelManager.GetComponent<LevelManager>().checkIfItemAchieved(p.prefab.GetComponent<rootPrefabProperties>().prefabName);
                }
                else {
                    achieved = levelManager.GetComponent<LevelManager>().checkIfAnimalOfHouseIsSesshaft(p.prefab);
                }
            }
            else {
                achieved = true;
            }

            if (levelManager.GetComponent<LevelManager>().level >= p.neededLevel) {
                if(achieved) {
                    string buyThisPre = p.productName;
                    int priceThinPre = p.price;
                    bool isProduct = true;
                    if(p.onlyOneSellable) {
                        // Scans every active rootPrefabProperties in the scene for a matching
                        // prefabName.
                        rootPrefabProperties[] newAreas = FindObjectsOfType<rootPrefabProperties>();
                        string prefabNameForThisPre = p.prefab.GetComponent<rootPrefabProperties>().prefabName;
                        foreach(rootPrefabProperties rpp in newAreas) {
                            if(rpp.prefabName == prefabNameForThisPre) {
                                isProduct = false;
                            }
                        }
                    }

                    GameObject productButtonPrefab = Instantiate(productButton, new Vector3(0, 0, 0), Quaternion.identity);
                    productButtonPrefab.transform.parent = spawnPannelOfProducts.transform;
                    productButtonPrefab.transform.localScale = new Vector3(0.625f, 1f, 1f);
                    // Each loop iteration has its own p, so each button places its own product.
                    productButtonPrefab.GetComponent<Button>().onClick.AddListener(() => {
                        place(p);
                    });
                    if(levelManager.GetComponentInChildren<PrefabPreviewDB>().GetPrefabPreviewPicture(p.prefab.GetComponent<rootPrefabProperties>().prefabName) != null) {
                        productButtonPrefab.GetComponentInChildren<RawImage>().texture = levelManager.GetComponentInChildren<PrefabPreviewDB>().GetPrefabPreviewPicture(p.prefab.GetComponent<rootPrefabProperties>().prefabName);
                    }
                    // Selection is cleared, then set to the first created button so gamepad
                    // navigation starts there.
                    if (index == 0) {
                        EventSystem.current.SetSelectedGameObject(null);
                        EventSystem.current.SetSelectedGameObject(productButtonPrefab);
                    }
                    if (isProduct) {
                        productButtonPrefab.GetComponentInChildren<Text>().text = buyThisPre + "    " + priceThinPre.ToString();
                        // soledOut is recomputed on every open and is what place checks.
                        p.soledOut = false;
                    }
                    else {
                        productButtonPrefab.GetComponent<Image>().color = Color.red;
                        productButtonPrefab.GetComponentInChildren<Text>().text = buyThisPre + "    " + "soledOut";
                        p.soledOut = true;
                    }
                    index += 1;
                }
            } 
        }
    }

    public void place(Product product) {
        // Money must cover the price, e.g. money 50 and price 60 give -10 and the purchase is
        // refused.
        if (levelManager.GetComponent<TimeScript>().money - product.price >= 0 && !product.soledOut) {
            moneyUI.SetActive(true);
            selectedObject = product;
            // The shop hides itself while the chosen cursor places the new instance.
            gameObject.SetActive(false);
            GameObject buyObject = Instantiate(product.prefab);
            if (!product.building) {
                cursor.GetComponent<Cursor>().selectTool = Tools.hand;
                cursor.GetComponent<HandCursor>().placeInBuyMode(buyObject);
            }

            else {
                cursor.GetComponent<Cursor>().selectTool = Tools.builder;
                cursor.GetComponent<BuildingCursor>().placeInBuyMode(buyObject);
            }
        }

        else {
            Debug.Log("not placeable");
        }
    }

    /// <summary>
    /// Cancelling returns to the hand tool and marks the root UI as closed without reopening the
    /// shop.
    /// </summary>
    public void handlecancelBoughtProcess() {
        cursor.GetComponent<Cursor>().selectTool = Tools.hand;
        moneyUI.SetActive(true);
        openerScript.aRootUIOpen = false;
    }

    public void handleBuyProcess() {
        print("buy");
        // The price is only deducted here, not in place.
        levelManager.GetComponent<TimeScript>().money -= selectedObject.price;
        // E.g. money 100 and price 40 leave 60 after deduction, and 60 - 40 ≥ 0 places again; from
        // 70, 30 - 40 < 0 ends the flow.
        if (selectedObject.repeatedPlacement && levelManager.GetComponent<TimeScript>().money - selectedObject.price >= 0) {
            place(selectedObject);
        }
        else {
            cursor.GetComponent<Cursor>().selectTool = Tools.hand;
            moneyUI.SetActive(true);
            openerScript.aRootUIOpen = false;
        }
    }

    /// <summary>
    /// Returns to category selection and focuses its first button.
    /// </summary>
    public void goToStart() {
        gameObject.transform.Find("jornalPageCategory").gameObject.SetActive(false);
        gameObject.transform.Find("selectCategory").gameObject.SetActive(true);
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(shopPage1FirstButton);
    }

    public void closeShop() {
        gameObject.SetActive(false);
        // Resets the pages so the next open starts at category selection.
        gameObject.transform.Find("selectCategory").gameObject.SetActive(true);
        gameObject.transform.Find("jornalPageCategory").gameObject.SetActive(false);
        moneyUI.SetActive(true);
        openerScript.aRootUIOpen = false;
    }

}

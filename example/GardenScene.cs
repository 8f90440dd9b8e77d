/*
 * Builds a complete Unity garden scene in code. Build first fills an inactive "Prefabs" holder
 * with template objects: effects, items, seeds, plants, buildings, animals and UI rows. It then
 * makes the scene roots (terrain, canvas menus, the camera with the game-wide scripts, characters
 * and cursor) and wires their public fields and button listeners to each other. Every root and
 * every placed instance starts inactive and is recorded in roots, and only the closing loop
 * activates them, so components wake with their references already set. The static prefabs and
 * roots fields are reset by each Build and read by the helpers, so helpers that use them only work
 * during or after a Build call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The garden scene as the Unity editor scene would hold it, built in code: the objects the scripts
// find by name or tag, the public fields the jobs read, the buttons wired to their methods, and the
// prefabs under an inactive root. Sprites, materials and textures are blank named placeholders.
public static class GardenScene
{
    /// <summary>
    /// Holder for every template. Because it stays inactive, its children never become active in
    /// the hierarchy. Thing looks up "juiceFX" under it by name.
    /// </summary>
    static GameObject prefabs;
    /// <summary>
    /// Scene roots and placed instances in creation order. The closing loop of Build activates them
    /// in this same order.
    /// </summary>
    static List<GameObject> roots;

    public static void Build()
    {
        Host.Clear();
        // Seeds UnityEngine.Random with a fixed value, so random draws made through it after this
        // point repeat the same sequence on every Build.
        UnityEngine.Random.InitState(1);
        roots = new List<GameObject>();
        prefabs = new GameObject("Prefabs");
        // An inactive parent keeps every template asleep. Instances made from it by Place live at
        // the scene root and get their own activation.
        prefabs.SetActive(false);

        // ---------- prefabs: effects and UI rows ----------
        GameObject juiceFX = Effect("juiceFX");
        GameObject confettiFX = Effect("confettiFX");
        GameObject groundFX = Effect("groundFX");
        GameObject poofFX = Effect("poofFX");

        // The bar image starts on the level-1 sprite. WaterBar later hands this same prefab, plus
        // four level sprites, to each plant that uses it.
        GameObject waterBar = Obj("waterBar", prefabs);
        Add<Image>(waterBar).sprite = Named<Sprite>("waterBarLevel1");
        GameObject sellImage = Obj("sellImage", prefabs);
        Add<Image>(sellImage).sprite = Named<Sprite>("sellMarker");
        // These two row templates go to shop.productButton and journal.plantOrAnimalButton further
        // down. RowButton gives them no click listener.
        GameObject productButton = RowButton("product");
        GameObject plantOrAnimalButton = RowButton("entry");
        // This single box template is shared by the journal and the info panel, which both get it
        // as requirementsShowBox.
        GameObject requirementsShowBox = Obj("requirement", prefabs);
        Add<Text>(requirementsShowBox);
        Add<RawImage>(requirementsShowBox);
        Add<Image>(Obj("Image", requirementsShowBox));

        GameObject animalCursorPrefab = Obj("animalCursor", prefabs);
        Add<AnimalCursorPrefab>(animalCursorPrefab);
        // The animal cursor template carries a child named "default" that starts hidden.
        Obj("default", animalCursorPrefab).SetActive(false);

        // ---------- prefabs: items, seeds, plants ----------
        GameObject carrot = Thing("carrot", "Item", 4);
        // Thing's third argument is the price stored in rootPrefabProperties. For example, wool
        // costs 12 and gold wool 30.
        GameObject wool = Thing("wool", "Item", 12);
        GameObject goldWool = Thing("goldWool", "Item", 30);
        GameObject appleJuice = Thing("appleJuice", "Item", 30);
        GameObject daisyBlossom = Thing("daisyBlossom", "Item", 2);
        GameObject lifeCandy = Thing("lifeCandy", "Item", 5);
        GameObject sourBonbon = Thing("sourBonbon", "Item", 5);
        GameObject medicine = Thing("medicine", "Item", 10);
        GameObject apple = Thing("apple", "Item", 8);
        Obj("default", apple);
        GameObject bench = Thing("bench", "Object", 15);
        // Thing allows all three surfaces, so clearing these two leaves the bench placeable only
        // where ableToGrass holds.
        bench.GetComponent<ObjectScript>().ableToGround = false;
        bench.GetComponent<ObjectScript>().ableToDryground = false;
        bench.GetComponent<ObjectScript>().isDamageAble = true;
        // Overrides the single life Thing gives every object, so the bench takes two.
        bench.GetComponent<ObjectScript>().lives = 2;

        GameObject carrotPlant = Thing("carrotPlant", "Plant", 0);
        // The growth script sits beside the ObjectScript from Thing, and the plant prefab itself
        // is priced 0. Its spawn field points at the carrot item template.
        DeploymentPlantScript carrotGrowth = Add<DeploymentPlantScript>(carrotPlant);
        carrotGrowth.neededHours = 2;
        carrotGrowth.lives = 2;
        carrotGrowth.isDamageAble = true;
        carrotGrowth.spawn = carrot;
        WaterBar(carrotGrowth, waterBar);
        // Model adds a child named "model" with an Animator, and the plant's anim is taken from
        // that child.
        carrotGrowth.anim = Model(carrotPlant).GetComponent<Animator>();

        GameObject appleTree = Thing("appleTree", "Tree", 0);
        TreeScript treeGrowth = Add<TreeScript>(appleTree);
        treeGrowth.neededHours = 24;
        treeGrowth.lives = 3;
        treeGrowth.isDamageAble = true;
        treeGrowth.fruitStartGrowPeriodInHour = 1;
        treeGrowth.fruitSpawnPeriodInHour = 1;
        treeGrowth.fruit = apple;
        // Four spawn boxes are created as children of the tree. Traced: i=0 gives local (-1,-1),
        // i=1 gives (1,-1), i=2 gives (-1,1) and i=3 gives (1,1), the corners of a 2x2 square
        // around the trunk.
        treeGrowth.fruitSpawnboxes = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            treeGrowth.fruitSpawnboxes[i] = Obj("fruitSpawnbox" + i, appleTree, "Untagged", i % 2 == 0 ? -1f : 1f, i < 2 ? -1f : 1f);
        }
        WaterBar(treeGrowth, waterBar);
        treeGrowth.anim = Model(appleTree).GetComponent<Animator>();

        GameObject daisy = Thing("daisy", "Flower", 0);
        FlowerScript flowerGrowth = Add<FlowerScript>(daisy);
        flowerGrowth.neededHours = 1;
        flowerGrowth.lives = 1;
        flowerGrowth.isDamageAble = true;
        // The daisy gets no water bar and no animator. Its blossom template is the daisyBlossom
        // item.
        flowerGrowth.spawnBlossom = daisyBlossom;

        // Each seed names the plant template it turns into. Seed fixes every seed's price at 5.
        GameObject carrotSeed = Seed("carrotSeed", carrotPlant);
        GameObject appleSeed = Seed("appleSeed", appleTree);
        GameObject daisySeed = Seed("daisySeed", daisy);

        // ---------- prefabs: buildings and animals ----------
        GameObject fence = Thing("fence", "Building", 10);
        // The fence snaps to a 2 by 2 grid. Its collider footprint is widened to the same 2x2
        // area, replacing the default unit box.
        fence.GetComponent<ObjectScript>().gridPlacement = true;
        fence.GetComponent<ObjectScript>().xGridSize = 2;
        fence.GetComponent<ObjectScript>().zGridSize = 2;
        fence.GetComponent<BoxCollider>().size = new Vector3(2, 1, 2);

        // Animal builds the shared body with its AnimalScript disabled. WildDefaults then fills
        // the wild script's own copies of agent, model, lives and effects.
        GameObject rabbit = Animal("rabbit", juiceFX, confettiFX, lifeCandy);
        WildAnimalScript wildRabbit = Add<WildAnimalScript>(rabbit);
        WildDefaults(wildRabbit, rabbit, juiceFX, confettiFX);
        // These strings use names given elsewhere in Build. "daisy" and "carrot" equal the
        // prefabName set by Thing, and "grass" is the name used for terrain layer 0.
        wildRabbit.groundVisit = new[] { new groundForVisit { GroundInGarden = "grass", needInGarden = 100 } };
        wildRabbit.inGardenVisit = new[] { new inGardenForVisit { PrefabInGarden = "daisy", countOfInGarden = 1 } };
        wildRabbit.eatSesshaft = new[] { new eatForSesshaft { PrefabEat = "carrot", countOfEat = 1 }, new eatForSesshaft { PrefabEat = "daisy", countOfEat = 1 } };
        AnimalScript rabbitLife = rabbit.GetComponent<AnimalScript>();
        rabbitLife.eatLove = new[] { new eatForLove { PrefabEat = "carrot", countOfEat = 1 } };
        rabbitLife.eatVariant = "apple";
        // Eating carrots counts toward production, and spawningItems holds the wool template.
        rabbitLife.prefabEatForProducing = new[] { "carrot" };
        rabbitLife.spawningItems = new[] { wool };
        // Skins reads the prefabName "rabbit" to name the three materials. The animator comes from
        // the "model" child made by Animal.
        Add<ChangeSesshaftScript>(rabbit).materialsForObjects = Skins(rabbit);
        rabbit.GetComponent<ChangeSesshaftScript>().anim = rabbitLife.model.GetComponent<Animator>();

        GameObject fox = Animal("fox", juiceFX, confettiFX, lifeCandy);
        // SourAnimalScript is passed to WildDefaults, which takes a WildAnimalScript, so the fox's
        // wild behaviour runs through that subtype.
        SourAnimalScript sourFox = Add<SourAnimalScript>(fox);
        WildDefaults(sourFox, fox, juiceFX, confettiFX);
        sourFox.tagEatForDamage = "Flower";
        // The fox's resident condition names the rabbit prefab as its food.
        sourFox.eatSesshaft = new[] { new eatForSesshaft { PrefabEat = "rabbit", countOfEat = 1 } };
        Add<ChangeSesshaftScript>(fox).materialsForObjects = Skins(fox);

        GameObject bird = Animal("bird", juiceFX, confettiFX, lifeCandy);
        WildDefaults(Add<WildAnimalScript>(bird), bird, juiceFX, confettiFX);
        AnimalScript birdLife = bird.GetComponent<AnimalScript>();
        // Only the bird is marked as flying. The four distances and altitudes configure its
        // flight.
        birdLife.isFlyAnimal = true;
        birdLife.minDistanceAnimalFly = 6;
        birdLife.minDistanceAnimalLand = 1;
        birdLife.cruisingAltitude = 3;
        birdLife.houseReachingAltitude = 1;

        // The egg is an item priced 0. It hatches the rabbit template after hoursEggNeed hours.
        GameObject egg = Thing("rabbitEgg", "Item", 0);
        EggScript hatching = Add<EggScript>(egg);
        hatching.spawningAnimal = rabbit;
        hatching.hoursEggNeed = 2;

        GameObject rabbitHouse = Thing("rabbit_house", "Building", 40);
        rabbitHouse.GetComponent<BoxCollider>().size = new Vector3(2, 1, 2);
        HouseScript house = Add<HouseScript>(rabbitHouse);
        house.forAnimal = "rabbit";
        house.eggOfAnimals = egg;
        house.TimeSpendAnimalInHouseForLove = 2;
        // The entry sits 1.5 units in front of the house on local z. Its trigger collider points
        // back at the house through parentHouse. The egg spawner sits at (1.5, -1.5), beside the
        // entry.
        house.entery = Obj("entery", rabbitHouse, "Untagged", 0, -1.5f);
        Add<BoxCollider>(house.entery).isTrigger = true;
        Add<HouseEnteryBoxColliderScript>(house.entery).parentHouse = rabbitHouse;
        house.eggSpawner = Obj("eggSpawner", rabbitHouse, "Untagged", 1.5f, -1.5f);

        GameObject rabbitHutch = Thing("rabbit_hutch", "Building", 60);
        rabbitHutch.GetComponent<BoxCollider>().size = new Vector3(2, 1, 2);
        SpecialBuildingScript hutch = Add<SpecialBuildingScript>(rabbitHutch);
        hutch.forAnimal = "rabbit";
        hutch.productOfAnimal = wool;
        hutch.productOfAnimalVariant = goldWool;
        hutch.TimeSpendAnimalInHouseForProduct = 1;
        hutch.productSpawner = Obj("productSpawner", rabbitHutch, "Untagged", 2f, -2f);
        // The hutch entry stays at the building's centre. Its 6x1x6 trigger reaches 3 units out
        // from the centre against the body's 1, so animals register 2 units before touching the
        // hutch on every side.
        GameObject hutchEntery = Obj("entery", rabbitHutch);
        BoxCollider hutchDoor = Add<BoxCollider>(hutchEntery);
        hutchDoor.isTrigger = true;
        hutchDoor.size = new Vector3(6, 1, 6);
        Add<HouseEnteryBoxColliderScript>(hutchEntery).parentHouse = rabbitHutch;

        GameObject fruitPress = Thing("fruitPress", "Building", 50);
        // The press script lives on the tagged entry child, 1.5 units to the left, not on the
        // press root. The product spawner is another child of the root, 2 units forward.
        GameObject pressEntery = Obj("pressEntery", fruitPress, "ProductEntery", -1.5f, 0);
        Add<BoxCollider>(pressEntery).isTrigger = true;
        FruitPressScript press = Add<FruitPressScript>(pressEntery);
        // This appends to fruitsToProducts without creating the list, relying on the list already
        // being present after Add. The press maps the prefab name "apple" to the appleJuice
        // template.
        press.fruitsToProducts.Add(new fruitToProduct { fruitPrefabName = "apple", product = appleJuice });
        press.productSpawner = Obj("productSpawner", fruitPress, "Untagged", 0, -2f);

        // ---------- the ground ----------
        GameObject ground = Root("Ground", "Ground");
        // Root puts the terrain at the origin. A size of 100x10x100 with a 100-cell alphamap gives
        // one alphamap cell per world unit, so a cell at (x, z) covers world x..x+1 and z..z+1.
        Terrain terrain = Add<Terrain>(ground);
        terrain.terrainData = new TerrainData();
        terrain.terrainData.heightmapResolution = 101;
        terrain.terrainData.alphamapResolution = 100;
        terrain.terrainData.size = new Vector3(100, 10, 100);
        // Three layers per cell. Each cell gets weight 1 on exactly one layer and 0 on the others,
        // so the weights of every cell sum to 1.
        float[,,] map = new float[100, 100, 3];
        for (int z = 0; z < 100; z++)
        {
            for (int x = 0; x < 100; x++)
            {
                // layers: [0] grass, [1] dry ground (sand), [2] ground (soil)
                int layer = x >= 30 && x < 35 && z >= 30 && z < 35 ? 2 : x >= 46 && x < 51 && z >= 26 && z < 31 ? 1 : 0;
                // The map is indexed [z, x, layer], the order SetAlphamaps expects. Traced: soil
                // covers cells x 30..34 and z 30..34, sand covers x 46..50 and z 26..30, and grass
                // covers all other cells.
                map[z, x, layer] = 1f;
            }
        }
        terrain.terrainData.SetAlphamaps(0, 0, map);
        TerrainScript terrainScript = Add<TerrainScript>(ground);
        terrainScript.grassSplashMapMaterial = Named<Material>("grassSplashMap");
        // The property name the terrain script uses on the splash map material.
        terrainScript.texturePropertyName = "_SplashMap";

        GameObject navMesh = Root("NavMesh");
        Add<GenerateRandomPosWithDistToOtherLives>(navMesh);

        GameObject eventSystem = Root("EventSystem");
        // UI button selection and navigation go through this EventSystem.
        Add<EventSystem>(eventSystem);

        // ---------- the canvas ----------
        GameObject canvas = Root("MainCanvas", "MainCanvas");
        // The Money text is handed to the opener, shop, journal, info panel, pi menus and
        // TimeScript as moneyUI.
        GameObject money = Obj("Money", canvas);
        Add<Text>(money);
        GameObject clock = Obj("Clock", canvas);
        Add<Text>(clock);
        // The clock's timeScript is assigned once the camera and its TimeScript exist further
        // down.
        ClockUI clockUI = Add<ClockUI>(clock);
        GameObject levelStar = Obj("LevelStar", canvas);
        // The level label starts at "0" and the fraction at "0/10". The 10 equals the first entry
        // of neededXpForNextLevel.
        Label("Level", levelStar, "0");
        GameObject xpBar = Obj("XpBar", canvas);
        Add<Slider>(xpBar);
        GameObject fraction = Label("Fraction", canvas, "0/10");
        GameObject message = Obj("AchievementMessage", canvas);
        Add<Image>(message).sprite = Named<Sprite>("messageBox");
        Label("Text", message);
        // The achievement message starts hidden and is handed to the LevelManager as
        // archievementMessageUI.
        message.SetActive(false);

        GameObject explainer = Obj("ButtonExplainer", canvas);
        // One empty label per controller button, each named after the button, all under one
        // explainer panel.
        foreach (string button in new[] { "AButton", "BButton", "XButton", "YButton", "SelectButton", "StartButton" })
        {
            Label(button, explainer);
        }

        GameObject liveBar = Obj("LiveBar", canvas);
        // The shovel gets this Image as its live bar, along with the sprites lives0 to lives4.
        Image liveBarImage = Add<Image>(liveBar);

        // This single bubble is shared by both characters and by CursorMove.
        GameObject speechBubble = Obj("SpeechBubble", canvas);
        Label("Text", speechBubble);
        speechBubble.SetActive(false);

        GameObject builderMenu = Obj("BuilderMenu", canvas);
        Label("object", builderMenu);
        Label("objectCost", builderMenu);
        builderMenu.SetActive(false);

        GameObject sellerMenu = Obj("SellerMenu", canvas);
        Label("item", sellerMenu);
        Label("itemCost", sellerMenu);
        Label("total", sellerMenu);
        sellerMenu.SetActive(false);

        GameObject piMenuTools = Obj("ToolMenu", canvas);
        // Both pi menus use the same component. The specials menu is marked with piMenuTools2, and
        // their tools and shared references are set once the cursor exists.
        piMenuControll toolMenu = Add<piMenuControll>(piMenuTools);
        toolMenu.arrowSprite = Obj("Arrow", piMenuTools);
        piMenuTools.SetActive(false);
        GameObject piMenuTools2 = Obj("SpecialsMenu", canvas);
        piMenuControll specialsMenu = Add<piMenuControll>(piMenuTools2);
        specialsMenu.arrowSprite = Obj("Arrow", piMenuTools2);
        specialsMenu.piMenuTools2 = true;
        piMenuTools2.SetActive(false);

        // shop
        GameObject shopUI = Obj("Shop", canvas);
        ShopScript shop = Add<ShopScript>(shopUI);
        GameObject selectCategory = Obj("selectCategory", shopUI);
        foreach (string category in new[] { "Seeds", "Fruits", "Products", "Buildings" })
        {
            // Each foreach iteration has its own category variable, so every lambda opens its own
            // category: "Fruits" opens Fruits, not the last category.
            Button(category, selectCategory, () => shop.OpenWindow(category));
        }
        GameObject productPage = Obj("jornalPageCategory", shopUI);
        Label("headline", productPage);
        GameObject productList = Obj("products", productPage);
        // The back button calls shop.goToStart directly, as a method group converted to
        // UnityAction.
        Button("back", productPage, shop.goToStart);
        productPage.SetActive(false);
        shop.shopPage1 = selectCategory;
        shop.spawnPannelOfProducts = productList;
        shop.productButton = productButton;
        // The first button is found by the name "Seeds", so this line must follow the category
        // loop that created it.
        shop.shopPage1FirstButton = selectCategory.transform.Find("Seeds").gameObject;
        // Product defaults neededLevel to 0. Only apple seeds and the rabbit hutch need level 1.
        shop.seeds = new[] { Product("carrot seeds", 5, carrotSeed), Product("daisy seeds", 5, daisySeed), Product("apple seeds", 20, appleSeed, 1) };
        shop.fruits = new[] { Product("apple", 8, apple) };
        shop.products = new[] { Product("bench", 15, bench), Product("sour bonbon", 5, sourBonbon), Product("medicine", 10, medicine), Product("apple juice", 30, appleJuice) };
        // Index 3 is apple juice, the only product held back until achieved.
        shop.products[3].onlySellIfAchieved = true;
        // Index 0 is the fence, which alone repeats placement. Index 1 is the rabbit house, which
        // alone may be sold once. Index 2 is the hutch. All three are marked as buildings.
        shop.buildings = new[] { Product("fence", 10, fence), Product("rabbit house", 40, rabbitHouse), Product("rabbit hutch", 60, rabbitHutch, 1) };
        shop.buildings[0].building = true;
        shop.buildings[0].repeatedPlacement = true;
        shop.buildings[1].building = true;
        shop.buildings[1].onlyOneSellable = true;
        shop.buildings[2].building = true;
        shopUI.SetActive(false);

        // journal
        GameObject journalUI = Obj("Journal", canvas);
        journalScript journal = Add<journalScript>(journalUI);
        journal.journalPage1 = Obj("page1", journalUI);
        journal.journalPagePlants = Obj("pagePlants", journalUI);
        journal.spwanPanelOfPlantsShowBox = Obj("list", journal.journalPagePlants);
        journal.journalPagePlantInfo = Obj("pagePlantInfo", journalUI);
        journal.journalPageAnimals = Obj("pageAnimals", journalUI);
        journal.spawnPanelOfAnimalsShowBox = Obj("list", journal.journalPageAnimals);
        journal.journalPageAnimalInfo = Obj("pageAnimalInfo", journalUI);
        // The plants button is the journal's first button, and the pi menus copy it as
        // jornalFirstButton later on.
        journal.journalPage1FirstButton = Button("plants", journal.journalPage1, journal.openJournalPagePlants);
        Button("animals", journal.journalPage1, journal.openJournalPageAnimals);
        Button("back", journal.journalPagePlants, journal.goToStart);
        Button("back", journal.journalPageAnimals, journal.goToStart);
        // Both info pages get the same four labels, so the journal can fill either by the same
        // names.
        foreach (GameObject page in new[] { journal.journalPagePlantInfo, journal.journalPageAnimalInfo })
        {
            Label("headline", page);
            Label("PanelCountInGarden", page);
            Label("PanelObjectCategory", page);
            Label("infoText", page);
        }
        // Achievement adds a label plus a "successedImage" child image. Plants get one row, and
        // animals get four.
        Achievement("achievementInfoGrown", journal.journalPagePlantInfo);
        journal.journalPagePlantInfoFirstButton = Button("back", journal.journalPagePlantInfo, journal.goToStart);
        foreach (string achievement in new[] { "achievementInfoVisited", "achievementInfoSesshaft", "achievementInfoLove", "achievementInfoVariant" })
        {
            Achievement(achievement, journal.journalPageAnimalInfo);
        }
        Label("currentOpenCondition", journal.journalPageAnimalInfo);
        journal.spawnPanelOfRequirementsShowBox = Obj("requirements", journal.journalPageAnimalInfo);
        journal.journalPageAnimalInfoFirstButton = Button("visit", journal.journalPageAnimalInfo, journal.GetAnimalVisitRequirements);
        Button("resident", journal.journalPageAnimalInfo, journal.GetAnimalSesshaftRequirements);
        Button("romance", journal.journalPageAnimalInfo, journal.GetAnimalLoveRequirements);
        Button("variant", journal.journalPageAnimalInfo, journal.GetAnimalVariantRequirements);
        Button("back", journal.journalPageAnimalInfo, journal.goToStart);
        // Only page1 stays visible inside the journal, and the whole journal is then hidden.
        journal.journalPagePlants.SetActive(false);
        journal.journalPagePlantInfo.SetActive(false);
        journal.journalPageAnimals.SetActive(false);
        journal.journalPageAnimalInfo.SetActive(false);
        journal.plantOrAnimalButton = plantOrAnimalButton;
        journal.requirementsShowBox = requirementsShowBox;
        journal.imageSuccessed = Named<Sprite>("achieved");
        journal.imageNotSuccessed = Named<Sprite>("notAchieved");
        journalUI.SetActive(false);

        // info panel
        GameObject preferenceUI = Obj("InfoPanel", canvas);
        PreferenceUIScript info = Add<PreferenceUIScript>(preferenceUI);
        // Label returns the GameObject, so the Text is fetched from it to fill the panel's typed
        // fields.
        info.TextObjectName = Label("ObjectName", preferenceUI).GetComponent<Text>();
        info.TextObjectCategory = Label("ObjectCategory", preferenceUI).GetComponent<Text>();
        info.statusShowBoxAnimalWild = Obj("AnimalWild", preferenceUI);
        info.showBoxAnimalWildFirstButton = Button("visitNeeds", info.statusShowBoxAnimalWild, info.GetAnimalVisitRequirements);
        Button("residentNeeds", info.statusShowBoxAnimalWild, info.GetAnimalSesshaftRequirements);
        Button("info", info.statusShowBoxAnimalWild, info.InformationButtonPressed);
        info.statusShowBoxAnimalSesshaft = Obj("AnimalResident", preferenceUI);
        info.showBoxAnimalSesshaftFirstButton = Button("loveNeeds", info.statusShowBoxAnimalSesshaft, info.GetAnimalLoveRequirements);
        Button("info", info.statusShowBoxAnimalSesshaft, info.InformationButtonPressed);
        info.statusShowBoxPlant = Obj("PlantStatus", preferenceUI);
        info.statusShowBoxPlantFirstButton = Button("info", info.statusShowBoxPlant, info.InformationButtonPressed);
        info.ViewPlant = Obj("PlantView", preferenceUI);
        info.TextPlantAge = Label("Age", info.ViewPlant).GetComponent<Text>();
        info.TextPlantIsGrown = Label("Grown", info.ViewPlant).GetComponent<Text>();
        info.TextProcessBar = Label("Progress", info.ViewPlant).GetComponent<Text>();
        // The grow bar is a Slider on its own child of the plant view.
        info.GrowProcessBar = Add<Slider>(Obj("GrowBar", info.ViewPlant));
        info.spawnPanelOfRequirementsShowBox = Obj("requirements", preferenceUI);
        // The same requirements box template the journal uses.
        info.requirementsShowBox = requirementsShowBox;
        info.trueImage = Named<Sprite>("met");
        info.falseImage = Named<Sprite>("notMet");
        // The info panel holds both the journal script and its UI root.
        info.journalScript = journal;
        info.journalUI = journalUI;
        preferenceUI.SetActive(false);

        // pause menu
        GameObject pauseUI = Obj("PauseMenu", canvas);
        PauseMenuScript pause = Add<PauseMenuScript>(pauseUI);
        pause.startPage1FirstButton = Button("continue", pauseUI, pause.continueGame);
        Button("settings", pauseUI, pause.openSettings);
        Button("exit", pauseUI, pause.exitGame);
        pauseUI.SetActive(false);

        // ---------- the camera, the clock, the levels ----------
        GameObject mainCamera = Root("MainCamera", "MainCamera");
        // The camera root also carries the game-wide scripts: time, levels, the spawner, the
        // explainer, previews and the follow camera. Shop and journal get this GameObject itself,
        // not a component, as their level manager host.
        Add<Camera>(mainCamera);
        TimeScript time = Add<TimeScript>(mainCamera);
        time.timeScale = 60;
        time.hours = 8;
        time.beginnOfDay = 6;
        time.beginnOfNight = 20;
        // The garden spans x and z 20..60, inside a complete area of 5..95, and both lie within
        // the 0..100 terrain.
        time.GardenSizeX1 = 20;
        time.GardenSizeX2 = 60;
        time.GardenSizeZ1 = 20;
        time.GardenSizeZ2 = 60;
        time.CompleteAreaSizeX1 = 5;
        time.CompleteAreaSizeX2 = 95;
        time.CompleteAreaSizeZ1 = 5;
        time.CompleteAreaSizeZ2 = 95;
        time.money = 100;
        time.terrain = terrain;
        time.moneyUI = money;
        clockUI.timeScript = time;

        // Plant helpers give each plant its own XP. The animal helper gives every animal 10 for a
        // visit, 20 as a resident, 20 for love and 15 for a variant.
        LevelManager levels = Add<LevelManager>(mainCamera);
        levels.plantAchievements = new[] { Plant("carrotPlant", 10), Plant("appleTree", 20), Plant("daisy", 5) };
        levels.animalAchievements = new[] { Animal("rabbit"), Animal("fox"), Animal("bird") };
        levels.itemAchievements = new[] { new ItemAchievement { prefab = "appleJuice" }, new ItemAchievement { prefab = "wool" }, new ItemAchievement { prefab = "carrot" } };
        levels.moreInfosToPrefabs = new[]
        {
            MoreInfo("carrotPlant", carrotPlant, "Carrots grow on soil."), MoreInfo("appleTree", appleTree, "Apple trees drop apples."),
            MoreInfo("daisy", daisy, "Daisies give blossoms."), MoreInfo("rabbit", rabbit, "Rabbits love carrots."),
            MoreInfo("fox", fox, "Foxes are sour."), MoreInfo("bird", bird, "Birds fly."),
        };
        // Ten thresholds, each larger than the one before.
        levels.neededXpForNextLevel = new[] { 10, 30, 60, 100, 150, 210, 280, 360, 450, 1000000 };
        // At level 1 the garden grows from 20..60 to 15..65, which is 5 units more on each side.
        levels.gardenExpansions = new[] { new GardenExpansion { neededLevel = 1, gardenSizeX1 = 15, gardenSizeX2 = 65, gardenSizeZ1 = 15, gardenSizeZ2 = 65 } };
        levels.archievementMessageUI = message;
        levels.levelStar = levelStar;
        levels.xpBar = xpBar;
        levels.fraction = fraction;
        levels.timeScript = time;

        wildAnimalSpawner spawner = Add<wildAnimalSpawner>(mainCamera);
        // The spawner's list is appended to as it comes from Add. Foxes need level 1, the same
        // level as apple seeds and the garden expansion.
        spawner.animalsToSpawn.Add(new animalToSpawn { animalPrefab = rabbit, neededLevel = 0 });
        spawner.animalsToSpawn.Add(new animalToSpawn { animalPrefab = fox, neededLevel = 1 });
        spawner.spawnPoint = Root("WildAnimalSpawnPoint").transform;
        // The spawn point at (10, 10) lies outside the 20..60 garden but inside the 5..95 area.
        spawner.spawnPoint.position = new Vector3(10, 0, 10);

        ButtonExplainer buttonExplainer = Add<ButtonExplainer>(mainCamera);
        buttonExplainer.controllerOn = true;
        buttonExplainer.preferenceMenuUI = preferenceUI;
        buttonExplainer.jornalUI = journalUI;
        buttonExplainer.shopUI = shopUI;
        buttonExplainer.buttonExplainerUI = explainer;

        PrefabPreviewDB previews = Add<PrefabPreviewDB>(mainCamera);
        // The only preview entry, for carrotPlant. Named makes its texture 1x1.
        previews.prefabPreviewItems.Add(new PrefabPreviewItem { prefabName = "carrotPlant", prefabImage = Named<Texture2D>("carrotPlantPreview") });

        // The camera's cursor is assigned once the cursor exists.
        MainCamera follow = Add<MainCamera>(mainCamera);

        GameObject sun = Root("Sun");
        DayNightCircleScript dayNight = Add<DayNightCircleScript>(sun);
        dayNight.timeScript = time;
        // The moon is its own root carrying a Light. Its maximum intensity is half the sun's.
        dayNight.moonLight = Root("Moon");
        Add<Light>(dayNight.moonLight);
        dayNight.maxSunLightIntensity = 1;
        dayNight.maxMoonLightIntensity = 0.5f;
        // A straight line from (-1, 0) to (1, 1). Traced: an input of 0 evaluates to 0.5.
        dayNight.lightChangeCurve = AnimationCurve.Linear(-1, 0, 1, 1);
        dayNight.nightAmbientLight = new Color(0.1f, 0.1f, 0.3f, 1f);
        dayNight.dayAmbientLight = new Color(1f, 1f, 0.9f, 1f);

        // ---------- the characters (before the cursor: a bubble opened by AButton closes on the next AButton) ----------
        GameObject tutorialCharacter = Character("TutorialCharacter", new Vector3(12, 0, 40), speechBubble);
        TutorialCharacterPersonality tutor = Add<TutorialCharacterPersonality>(tutorialCharacter);
        tutor.levelManager = levels;
        tutor.tutorialMonologs = new[]
        {
            new TutorialMonolog { levelOfMonolog = 0, textOfMonolog = "Welcome! Carry the seed to the soil and plant it with B." },
            new TutorialMonolog { levelOfMonolog = 1, textOfMonolog = "Your garden grew. Animals will visit when they like it." },
        };
        tutor.standartMonologs = new[] { "What a nice garden." };

        // Both characters stand at x 12, left of the 20..60 garden. The seed giver is at z 30 and
        // the tutor at z 40.
        GameObject seedCharacter = Character("SeedCharacter", new Vector3(12, 0, 30), speechBubble);
        SeedCharacterPersonality seedGiver = Add<SeedCharacterPersonality>(seedCharacter);
        seedGiver.standartMonologs = new[] { "Here, take a seed!" };
        seedGiver.levelManager = levels;
        seedGiver.timeScript = time;
        seedGiver.dropableSeeds = new[]
        {
            new DropableSeed { neededLevel = 0, seed = carrotSeed }, new DropableSeed { neededLevel = 0, seed = daisySeed },
            new DropableSeed { neededLevel = 1, seed = appleSeed },
        };
        // Three seeds a day. Carrot and daisy seeds are available from level 0, and apple seeds
        // from level 1.
        seedGiver.countOfSeedsGiveableToday = 3;
        // Seeds appear 1.5 units in front of the character on local z.
        seedGiver.seedSpawnbox = Obj("seedSpawnbox", seedCharacter, "Untagged", 0, 1.5f);

        // ---------- the cursor ----------
        GameObject cursor = Root("Cursor", "Cursor");
        // The cursor starts at (40, 40), the middle of the 20..60 garden.
        cursor.transform.position = new Vector3(40, 0, 40);
        Cursor tools = Add<Cursor>(cursor);
        HandCursor hand = Add<HandCursor>(cursor);
        wateringDevice water = Add<wateringDevice>(cursor);
        Shovel shovel = Add<Shovel>(cursor);
        TerrainPackCursor pack = Add<TerrainPackCursor>(cursor);
        BuildingCursor builder = Add<BuildingCursor>(cursor);
        SellCursor seller = Add<SellCursor>(cursor);
        OpenPreferenceUICursor opener = Add<OpenPreferenceUICursor>(cursor);
        CursorMove move = Add<CursorMove>(cursor);
        CursorColorChange colors = Add<CursorColorChange>(cursor);
        // A thin trigger box of 0.25 by 0.25 marks what the cursor touches. Unity reports trigger
        // contacts only when a Rigidbody is involved, so one is added, with gravity off so the
        // cursor stays at its height.
        BoxCollider cursorCollider = Add<BoxCollider>(cursor);
        cursorCollider.isTrigger = true;
        cursorCollider.size = new Vector3(0.25f, 1, 0.25f);
        Add<Rigidbody>(cursor).useGravity = false;
        Add<Halo>(cursor).enabled = false;
        GameObject placeable = Obj("checkIfPlaceableCollider", cursor);
        BoxCollider placeableCollider = Add<BoxCollider>(placeable);
        placeableCollider.isTrigger = true;
        // The placement test collider starts disabled.
        placeableCollider.enabled = false;
        GameObject cursorModel = Obj("CursorModel", cursor);
        Add<MeshRenderer>(cursorModel).materials = new[] { Named<Material>("handCursorMain"), Named<Material>("handCursorSub") };

        // Each tool model is a cursor child with ToolsFollowCursor. The shovel and terrain pack
        // also get their own Animators.
        tools.watheringCanObject = Obj("WateringCan", cursor);
        Add<ToolsFollowCursor>(tools.watheringCanObject);
        tools.shovelObject = Obj("ShovelModel", cursor);
        Add<ToolsFollowCursor>(tools.shovelObject);
        shovel.anim = Add<Animator>(tools.shovelObject);
        tools.terrainPackObject = Obj("TerrainPack", cursor);
        Add<ToolsFollowCursor>(tools.terrainPackObject);
        pack.anim = Add<Animator>(tools.terrainPackObject);
        pack.cover1 = Obj("cover1", tools.terrainPackObject);
        Add<MeshRenderer>(pack.cover1);
        pack.cover2 = Obj("cover2", tools.terrainPackObject);
        Add<MeshRenderer>(pack.cover2);
        pack.fxObject = Obj("powder", tools.terrainPackObject);
        Add<ParticleSystem>(pack.fxObject);
        Add<ParticleSystemRenderer>(pack.fxObject);
        pack.fxObject.SetActive(false);
        foreach (string kind in new[] { "grass", "ground", "sand" })
        {
            // The field names are built from the kind. Traced: "sand" sets sandMaterial to a
            // material named "sand" and sandPowder to one named "sandPowder". A field missing
            // under that name makes GetField return null, and Build throws here.
            typeof(TerrainPackCursor).GetField(kind + "Material").SetValue(pack, Named<Material>(kind));
            typeof(TerrainPackCursor).GetField(kind + "Powder").SetValue(pack, Named<Material>(kind + "Powder"));
        }
        tools.toolLeftFX = Obj("ToolLeftFX", cursor);
        Add<ParticleSystem>(tools.toolLeftFX);
        tools.builderMenuUI = builderMenu;
        tools.sellerMenuUI = sellerMenu;

        hand.animalCursorPrefab = animalCursorPrefab;
        hand.groundFX = groundFX;
        hand.shop = shop;
        builder.builderMenuUI = builderMenu;
        builder.poofFX = poofFX;
        builder.shop = shop;
        seller.sellImagePrefab = sellImage;
        seller.sellerMenuUI = sellerMenu;
        seller.poofFX = poofFX;
        shovel.liveBar = liveBarImage;
        // Five sprites, for i from 0 to 4. Field liveBar{i} receives the sprite named lives{i}.
        for (int i = 0; i <= 4; i++)
        {
            typeof(Shovel).GetField("liveBar" + i).SetValue(shovel, Named<Sprite>("lives" + i));
        }
        opener.preferenceMenuUI = preferenceUI;
        opener.shopUI = shopUI;
        opener.jornalUI = journalUI;
        opener.moneyUI = money;
        opener.piMenuTools = piMenuTools;
        opener.piMenuTools2 = piMenuTools2;
        opener.pauseMenu = pauseUI;
        move.speechBubble = speechBubble;
        move.timeScript = time;
        move.cursor = tools;
        colors.cursorModel = cursorModel;
        // Every public Material field of CursorColorChange gets a blank material named exactly
        // like the field.
        foreach (FieldInfo field in typeof(CursorColorChange).GetFields())
        {
            if (field.FieldType == typeof(Material))
            {
                field.SetValue(colors, Named<Material>(field.Name));
            }
        }

        foreach (piMenuControll menu in new[] { toolMenu, specialsMenu })
        {
            menu.cursor = cursor;
            menu.openerScript = opener;
            menu.shop = shopUI;
            menu.jornal = journalUI;
            menu.moneyUI = money;
            // Both values are read from the shop and journal, which set them above, so this loop
            // must stay after those pages are built.
            menu.shopFirstButton = shop.shopPage1FirstButton;
            menu.jornalFirstButton = journal.journalPage1FirstButton;
        }
        // The tool menu offers water, shovel, terrain pack and builder. The specials menu offers
        // seller and hand, and its other slots stay as Add left them.
        toolMenu.tool1 = Tools.water;
        toolMenu.tool2 = Tools.shovel;
        toolMenu.tool3 = Tools.terrainPack;
        toolMenu.tool4 = Tools.builder;
        specialsMenu.tool1 = Tools.seller;
        specialsMenu.tool2 = Tools.hand;

        // The shop receives the camera GameObject, which carries the LevelManager.
        shop.levelManager = mainCamera;
        shop.cursor = cursor;
        shop.openerScript = opener;
        shop.moneyUI = money;
        journal.levelManagerHost = mainCamera;
        journal.openerScript = opener;
        journal.moneyUI = money;
        info.openerScript = opener;
        info.moneyUI = money;
        info.camera = mainCamera;
        pause.openPreferenceUICursor = opener;
        buttonExplainer.cursor = cursor;
        follow.cursor = cursor;
        // CharacterScript is added by Character itself. The personality scripts are separate
        // components on the same root.
        foreach (GameObject character in new[] { tutorialCharacter, seedCharacter })
        {
            character.GetComponent<CharacterScript>().cursor = cursor;
        }

        // ---------- the garden's things ----------
        Place(bench, "Bench", 44, 40);
        // The stone is created as a template and placed in one step, and only the placed copy is
        // marked unsellable.
        GameObject stone = Place(Thing("stone", "Object", 0), "Stone", 36, 40);
        stone.GetComponent<rootPrefabProperties>().notSellable = true;
        Place(carrotSeed, "CarrotSeed", 40, 44);
        Place(appleSeed, "AppleSeed", 44, 46);
        Place(apple, "Apple", 40, 36);
        Place(carrot, "Carrot", 48, 34);
        // One carrot template placed twice. Only the instance names differ.
        Place(carrot, "Carrot 2", 52, 34);
        Place(daisy, "Daisy", 36, 46);
        Place(rabbitHouse, "RabbitHouse", 26, 54);
        // The sign links to the placed hutch instance, not to the template. Its own prefabName of
        // "hutchSign" and its unsellable flag are set on the sign.
        GameObject hutchInGarden = Place(rabbitHutch, "RabbitHutch", 54, 54);
        GameObject sign = Root("HutchSign", "SpecialBuildingSign");
        sign.transform.position = new Vector3(54, 0, 50);
        Add<BoxCollider>(sign);
        Add<SpecialBuildingSignLinker>(sign).buildingToLink = hutchInGarden;
        rootPrefabProperties signProperties = Add<rootPrefabProperties>(sign);
        signProperties.prefabName = "hutchSign";
        signProperties.notSellable = true;
        Place(fruitPress, "FruitPress", 52, 40);

        // The gate sits at z 58, just inside the garden's upper edge at 60. Its NavMeshObstacle
        // and Animator are handed to WallGateScript.
        GameObject gate = Root("Gate", "SpecialOperationElement");
        gate.transform.position = new Vector3(40, 0, 58);
        Add<BoxCollider>(gate);
        WallGateScript gateScript = Add<WallGateScript>(gate);
        gateScript.anim = Add<Animator>(gate);
        gateScript.obstacle = Add<NavMeshObstacle>(gate);

        // Placed copies start with AnimalScript disabled, like their templates. The loop below
        // switches these three to their resident script and makes them sellable, against the
        // template's notSellable of true.
        GameObject rabbit1 = Place(rabbit, "Rabbit", 48, 48);
        GameObject rabbit2 = Place(rabbit, "Rabbit 2", 52, 48);
        GameObject resident = Place(bird, "Bird", 30, 46);
        foreach (GameObject animal in new[] { rabbit1, rabbit2, resident })
        {
            animal.GetComponent<WildAnimalScript>().enabled = false;
            animal.GetComponent<AnimalScript>().enabled = true;
            animal.GetComponent<rootPrefabProperties>().notSellable = false;
        }

        // the scene is loaded: every object wakes in the order it was made
        foreach (GameObject root in roots)
        {
            // The Prefabs holder is never in this list, so templates stay asleep and only their
            // instances run.
            root.SetActive(true);
        }
    }

    // ---------- the editor's part: make, add, serialize ----------

    static GameObject Root(string name, string tag = "Untagged")
    {
        // A scene root: no parent, at the origin, tagged, inactive, and queued for the closing
        // activation loop.
        GameObject root = new GameObject(name);
        root.SetActive(false);
        root.tag = tag;
        roots.Add(root);
        return root;
    }

    static GameObject Obj(string name, GameObject parent, string tag = "Untagged", float x = 0, float z = 0)
    {
        GameObject obj = new GameObject(name);
        // The parent is set first so the offset is local to the parent. Traced: the rabbit house
        // entry at (0, -1.5) sits 1.5 units in front of whatever position the house takes. Height
        // is always 0.
        obj.transform.parent = parent.transform;
        obj.transform.localPosition = new Vector3(x, 0, z);
        obj.tag = tag;
        return obj;
    }

    // A scene instance of a prefab, inactive until the scene is loaded.
    static GameObject Place(GameObject prefab, string name, float x, float z)
    {
        // Deactivating the template first makes the clone, which Instantiate puts at the scene
        // root, start inactive, so none of its Awake or OnEnable calls run early. The template's
        // own flag is restored so later copies made from it by game scripts come out active.
        prefab.SetActive(false);
        GameObject obj = UnityEngine.Object.Instantiate(prefab, new Vector3(x, 0, z), Quaternion.identity);
        prefab.SetActive(true);
        obj.SetActive(false);
        obj.name = name;
        roots.Add(obj);
        return obj;
    }

    // Adds a component with its serialized fields as the editor leaves them: strings empty, arrays and lists empty,
    // serializable classes made.
    static T Add<T>(GameObject obj) where T : Component
    {
        T component = obj.AddComponent<T>();
        // Only fields of T and what reflection returns from its bases are visited. Private fields
        // of base classes are not returned, so they keep whatever AddComponent left them.
        foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
        {
            // Fields already non-null are skipped, including every value type since its boxed
            // value is never null. Also skipped are private fields without SerializeField and
            // NonSerialized fields.
            if (field.GetValue(component) != null || (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null) || field.IsNotSerialized)
            {
                continue;
            }
            Type type = field.FieldType;
            if (type == typeof(string))
            {
                field.SetValue(component, "");
            }
            else if (type.IsArray)
            {
                field.SetValue(component, Array.CreateInstance(type.GetElementType(), 0));
            }
            else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                field.SetValue(component, Activator.CreateInstance(type));
            }
            else if (type.IsClass && type.IsSerializable && !typeof(Delegate).IsAssignableFrom(type) && !typeof(UnityEngine.Object).IsAssignableFrom(type))
            {
                field.SetValue(component, Activator.CreateInstance(type));
            }
        }
        return component;
    }

    static T Named<T>(string name) where T : UnityEngine.Object
    {
        // Texture2D is built through its 1x1 constructor. Any other type goes through its
        // parameterless constructor, and a type without one makes this throw.
        T asset = typeof(T) == typeof(Texture2D) ? (T)(UnityEngine.Object)new Texture2D(1, 1) : (T)Activator.CreateInstance(typeof(T));
        asset.name = name;
        return asset;
    }

    static GameObject Label(string name, GameObject parent, string text = "")
    {
        GameObject label = Obj(name, parent);
        // Label returns the GameObject and sets its Text to the given string, empty by default.
        Add<Text>(label).text = text;
        return label;
    }

    // A scene button wired to its method, as the editor's OnClick list would hold it.
    static GameObject Button(string name, GameObject parent, UnityAction onClick)
    {
        GameObject button = Obj(name, parent);
        Add<Image>(button);
        // AddListener registers a runtime listener on onClick. The child label shows the button's
        // own name.
        Add<Button>(button).onClick.AddListener(onClick);
        Label("Text", button, name);
        return button;
    }

    static GameObject RowButton(string name)
    {
        // Row templates get no listener and an empty label. A "Preview" child holds a RawImage.
        GameObject row = Obj(name, prefabs);
        Add<Image>(row);
        Add<Button>(row);
        Label("Text", row);
        Add<RawImage>(Obj("Preview", row));
        return row;
    }

    static void Achievement(string name, GameObject page)
    {
        GameObject achievement = Label(name, page);
        // An achievement row is a label with a child image named "successedImage".
        Add<Image>(Obj("successedImage", achievement));
    }

    static GameObject Effect(string name)
    {
        GameObject effect = Obj(name, prefabs);
        Add<ParticleSystem>(effect);
        // Each effect template carries a particle system and EffectAutoDelete.
        Add<EffectAutoDelete>(effect);
        return effect;
    }

    static GameObject Model(GameObject owner)
    {
        // WildDefaults and Skins find this child by the name "model", and Transform.Find returns
        // the first child with that name.
        GameObject model = Obj("model", owner);
        Add<Animator>(model);
        Add<MeshRenderer>(model);
        return model;
    }

    // A thing of the garden: tag, collider, body, obstacle, placing rules and its prefab name.
    static GameObject Thing(string name, string tag, int price)
    {
        // Defaults shared by every thing: allowed on grass, soil and dry ground, one life, and
        // juiceFX. Callers override these afterwards.
        GameObject thing = Obj(name, prefabs, tag);
        Add<BoxCollider>(thing);
        Add<Rigidbody>(thing);
        Add<NavMeshObstacle>(thing);
        ObjectScript placing = Add<ObjectScript>(thing);
        placing.ableToGrass = true;
        placing.ableToGround = true;
        placing.ableToDryground = true;
        placing.lives = 1;
        // The lookup needs Effect("juiceFX") to have run first. Without it Find returns null and
        // reading gameObject throws.
        placing.juiceFX = prefabs.transform.Find("juiceFX").gameObject;
        rootPrefabProperties properties = Add<rootPrefabProperties>(thing);
        properties.prefabName = name;
        properties.price = price;
        return thing;
    }

    static GameObject Seed(string name, GameObject plant)
    {
        // Every seed costs 5, tagged "Seed". SeedScript carries its own ableToGround flag and the
        // plant template.
        GameObject seed = Thing(name, "Seed", 5);
        SeedScript sowing = Add<SeedScript>(seed);
        sowing.ableToGround = true;
        sowing.plant = plant;
        return seed;
    }

    // The water bar of a plant or a tree: both scripts name its fields alike.
    static void WaterBar(MonoBehaviour plant, GameObject waterBar)
    {
        // GetType() gives the runtime type, so DeploymentPlantScript and TreeScript both work if
        // each declares public waterBarPrefab and waterBarLevel1..4 fields. A missing one makes
        // SetValue throw on a null FieldInfo.
        plant.GetType().GetField("waterBarPrefab").SetValue(plant, waterBar);
        for (int level = 1; level <= 4; level++)
        {
            plant.GetType().GetField("waterBarLevel" + level).SetValue(plant, Named<Sprite>("waterBarLevel" + level));
        }
    }

    // An animal: wild at first (its WildAnimalScript), resident once its AnimalScript runs.
    static GameObject Animal(string name, GameObject juiceFX, GameObject confettiFX, GameObject lifeCandy)
    {
        // Every animal is tagged "Animal", priced 20, marked unsellable, and moved by a
        // NavMeshAgent.
        GameObject animal = Obj(name, prefabs, "Animal");
        Add<BoxCollider>(animal);
        Add<Rigidbody>(animal);
        NavMeshAgent agent = Add<NavMeshAgent>(animal);
        rootPrefabProperties properties = Add<rootPrefabProperties>(animal);
        properties.prefabName = name;
        properties.price = 20;
        properties.notSellable = true;
        GameObject model = Model(animal);
        AnimalScript life = Add<AnimalScript>(animal);
        // AnimalScript starts disabled, so the wild script added after Animal runs first. Build
        // re-enables AnimalScript only on the three placed residents.
        life.enabled = false;
        life.agent = agent;
        life.model = model;
        life.lives = 2;
        life.isDamageAble = true;
        life.distanceToFood = 0.5f;
        life.sleepHour = 0;
        life.standUpHour = 6;
        life.spawnLiveCandy = lifeCandy;
        life.juiceFX = juiceFX;
        life.confettiFX = confettiFX;
        life.heart = Named<Sprite>("heart");
        life.eatForProducingBar0 = Named<Sprite>("produce0");
        life.eatForProducingBar1 = Named<Sprite>("produce1");
        life.eatForProducingBar2 = Named<Sprite>("produce2");
        life.eatForProducingBar3 = Named<Sprite>("produce3");
        life.eatForProducingBarAndHeart = Named<Sprite>("produceAndHeart");
        life.readyForLoveHeart = Obj("heart", animal);
        Add<Image>(Obj("Image", life.readyForLoveHeart)).sprite = life.heart;
        // The love heart shows the "heart" sprite and starts hidden, as does the sick effect.
        life.readyForLoveHeart.SetActive(false);
        life.sickFX = Obj("sickFX", animal);
        life.sickFX.SetActive(false);
        return animal;
    }

    static void WildDefaults(WildAnimalScript wild, GameObject animal, GameObject juiceFX, GameObject confettiFX)
    {
        // These values mirror Animal's own AnimalScript settings. Model is found by the name that
        // Model gives.
        wild.agent = animal.GetComponent<NavMeshAgent>();
        wild.model = animal.transform.Find("model").gameObject;
        wild.lives = 2;
        wild.isDamageAble = true;
        wild.distanceToFood = 0.5f;
        wild.juiceFX = juiceFX;
        wild.confettiFX = confettiFX;
    }

    static MaterialObject[] Skins(GameObject animal)
    {
        // Material names come from prefabName. Traced: "rabbit" gives rabbitWild, rabbitResident
        // and rabbitVariant, all applied to the single "model" child.
        string name = animal.GetComponent<rootPrefabProperties>().prefabName;
        return new[]
        {
            new MaterialObject
            {
                obj = animal.transform.Find("model").gameObject, wildMaterial = Named<Material>(name + "Wild"),
                sesshaftMaterial = Named<Material>(name + "Resident"), variantMaterial = Named<Material>(name + "Variant"),
            },
        };
    }

    static GameObject Character(string name, Vector3 home, GameObject speechBubble)
    {
        // Characters are scene roots tagged "Character" that remember their home. They sleep at 20
        // and rise at 6, the same hours as the night and day begin values on TimeScript.
        GameObject character = Root(name, "Character");
        character.transform.position = home;
        Add<BoxCollider>(character);
        Add<Rigidbody>(character);
        NavMeshAgent agent = Add<NavMeshAgent>(character);
        Model(character);
        CharacterScript script = Add<CharacterScript>(character);
        script.agent = agent;
        script.homePosition = home;
        script.speakBubble = speechBubble;
        script.sleepHour = 20;
        script.standUpHour = 6;
        return character;
    }

    static Product Product(string name, int price, GameObject prefab, int neededLevel = 0)
    {
        // Packs one shop entry. neededLevel defaults to 0.
        return new Product { productName = name, price = price, prefab = prefab, neededLevel = neededLevel };
    }

    static PlantAchievement Plant(string prefab, int xp)
    {
        return new PlantAchievement { prefab = prefab, xpIfGrown = xp };
    }

    static AnimalAchievement Animal(string prefab)
    {
        // Overloads the prefab-building Animal by argument count: one string returns an
        // achievement record with fixed XP, not a GameObject.
        return new AnimalAchievement { prefab = prefab, xpIfVisit = 10, xpIfSesshaft = 20, xpIfLove = 20, xpIfVariant = 15 };
    }

    static MoreInfosToPrefab MoreInfo(string prefab, GameObject obj, string text)
    {
        // Links a prefab name to its template and the journal text shown for it.
        return new MoreInfosToPrefab { prefabName = prefab, prefabGameObject = obj, prefabText = text };
    }
}

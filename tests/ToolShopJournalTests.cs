/*
 * Plays the remaining tools, the shop, the seller and the journal through command strings that the
 * helpers build and join. Pick opens a menu and picks by direction, Move steers the cursor and
 * lets it settle, and SowCarrot plants a seed. Each test starts a fresh game, passes the joined
 * string to Game.Play, and checks the returned screen text along with fields on TimeScript,
 * LevelManager and the tool components. Some tests change such fields partway through to reach a
 * case the scene does not start in.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

// The other tools, the shop and the journal (J14..J20), driven through the example's scene.
public class ToolShopJournalTests
{
    // Opens the tool menu (XButton) or the specials menu (Select) and picks the item in that direction.
    static string Pick(string menu, string axis, int direction)
    {
        // Two frames of waiting come first. The axis is held for one frame and released before
        // AButton picks.
        return $"wait 2\npress {menu}\naxis {axis} {direction}\nwait 1\naxis {axis} 0\npress AButton\nwait 1\n";
    }

    // Moves the cursor for some frames, then lets it settle on what is under it.
    static string Move(int x, int z, int frames, int settle = 8)
    {
        // The settle frames run with both axes at 0. A settle of 0 or 1 lets the next move follow
        // almost at once.
        return $"axis Horizontal {x}\naxis Vertical {z}\nwait {frames}\naxis Horizontal 0\naxis Vertical 0\nwait {settle}\n";
    }

    static string Tool(string axis, int direction) => Pick("XButton", axis, direction);

    internal static string Special(string axis, int direction) => Pick("Select", axis, direction);

    // The README's first steps: carry the carrot seed onto the soil and plant it at (32, 32).
    const string SowCarrot = "wait 2\n" + "axis Vertical 1\nwait 8\naxis Vertical 0\nwait 8\npress AButton\n"
        + "axis Horizontal -1\nwait 16\naxis Horizontal 0\naxis Vertical -1\nwait 24\naxis Vertical 0\npress BButton\n";

    static int Money() => Game.Find<TimeScript>("MainCamera").money;

    static Button Row(string text)
    {
        // Finds the product button whose label begins with the given text; First throws when no
        // row matches.
        return GameObject.Find("products").GetComponentsInChildren<Button>().First(b => b.GetComponentInChildren<Text>().text.StartsWith(text));
    }

    [Fact]
    public void J14_WateringCanWatersTheGrowingPlantUnderTheCursor()
    {
        Game.Start();
        // After sowing, 6 frames to the right with a settle of 1 and the tool menu's up slot, the
        // watering can, leave the cursor near the new carrot plant.
        Game.Play(SowCarrot + Move(1, 0, 6, 1) + Tool("Vertical", 1));
        DeploymentPlantScript plant = Game.Find<DeploymentPlantScript>("carrotPlant(Clone)");

        string screen = Game.Play("press AButton\nwait 1\nscreen");
        // The first press already takes the water level to 2 without showing a bar.
        Assert.Equal(2, plant.watherLevel);
        Assert.DoesNotContain("waterBar", screen);

        screen = Game.Play(Move(-1, 0, 4, 2) + "press AButton\nwait 1\nscreen");
        Assert.Equal(3, plant.watherLevel);
        // Back over the plant, the next press gives level 3 and shows the matching bar image,
        // which is gone again within 25 frames.
        Assert.Contains("MainCanvas/waterBar(Clone): [waterBarLevel3]", screen);
        Assert.DoesNotContain("waterBar", Game.Play("wait 25\nscreen"));
    }

    [Fact]
    public void J15_ShovelDamagesUntilThingsBurst()
    {
        Game.Start();
        string screen = Game.Play(Tool("Horizontal", 1) + Move(1, 1, 15, 0) + Move(1, 0, 24) + "screen");
        // Right in the tool menu is the shovel. 15 frames diagonally and 24 to the right stop the
        // cursor on the rabbit, whose bar shows 2 lives.
        Assert.Contains("cursor at 59.6 47.3", screen);
        Assert.Contains("MainCanvas/LiveBar: [lives2]", screen);
        Assert.Contains("MainCanvas/LiveBar: [lives1]", Game.Play("press AButton\nwait 1\nscreen"));

        screen = Game.Play("press AButton\nwait 1\nscreen");
        // The second hit takes the last life: the rabbit is removed and leaves wool, a life candy
        // and confetti.
        Assert.DoesNotContain("Rabbit (Animal)", screen);
        Assert.Contains("wool(Clone) (Item)", screen);
        Assert.Contains("lifeCandy(Clone) (Item)", screen);
        Assert.NotNull(GameObject.Find("confettiFX(Clone)"));

        screen = Game.Play(Move(-1, -1, 15, 0) + Move(-1, 0, 16) + "screen");
        Assert.Contains("MainCanvas/LiveBar: [lives2]", screen);
        // The bench also shows 2 lives, and after two hits it goes, leaving a juice effect.
        screen = Game.Play("press AButton\nwait 1\npress AButton\nwait 1\nscreen");
        Assert.DoesNotContain("Bench", screen);
        Assert.NotNull(GameObject.Find("juiceFX(Clone)"));
    }

    [Fact]
    public void J16_TerrainPackPaintsTheChosenGround()
    {
        Game.Start();
        TerrainScript ground = Game.Find<TerrainScript>("Ground");
        TerrainPackCursor pack = Game.Find<TerrainPackCursor>("Cursor");
        Texture2D Splash() => (Texture2D)ground.grassSplashMapMaterial.GetTexture("_SplashMap");
        Game.Play(Tool("Vertical", -1));
        // Down in the tool menu is the terrain pack; pixel (40, 59) of the splash map starts
        // white.
        Assert.Equal(Color.white, Splash().GetPixel(40, 59));
        Texture2D unpainted = Splash();

        // RButton then 3 frames of AButton paint ground at (40, 40) and blacken that pixel.
        Game.Play("press RButton\nhold AButton\nwait 3\nrelease AButton\nwait 1");
        Assert.Equal("ground", ground.checkTerrain(40, 40));
        Assert.Equal("ground", pack.cover1.GetComponent<MeshRenderer>().material.name);
        Assert.Equal(Color.black, Splash().GetPixel(40, 59));
        // Unity's == reports a destroyed object as null, so this holds only once the old map has
        // been destroyed.
        Assert.True(unpainted == null); // the replaced splash map is released

        Game.Play("press YButton\nhold AButton\nwait 2\nrelease AButton\nwait 1");
        // YButton switches to dry ground, whose particles use the sandPowder material.
        Assert.Equal("dryGround", ground.checkTerrain(40, 40));
        Assert.Equal("sandPowder", pack.fxObject.GetComponent<ParticleSystemRenderer>().material.name);

        Game.Play("press LButton\npress LButton\nhold AButton\nwait 2\nrelease AButton\nwait 1");
        // Two LButton presses choose grass, which whitens the pixel again.
        Assert.Equal("grass", ground.checkTerrain(40, 40));
        Assert.Equal("grass", pack.cover2.GetComponent<MeshRenderer>().material.name);
        Assert.Equal(Color.white, Splash().GetPixel(40, 59));
    }

    [Fact]
    public void J17_BuilderMovesTurnsPlacesAndSellsABuilding()
    {
        Game.Start();
        GameObject press = GameObject.Find("FruitPress");
        string screen = Game.Play(Tool("Horizontal", -1) + Move(1, 0, 24) + "screen");
        // Left in the tool menu is the builder. Moving right stops it over the fruit press, shown
        // with its cost of 50.
        Assert.Contains("MainCanvas/BuilderMenu/object: \"object: fruitPress\"", screen);
        Assert.Contains("MainCanvas/BuilderMenu/objectCost: \"obj cost: 50\"", screen);

        screen = Game.Play("press AButton\n" + Move(0, 1, 6, 0) + "press YButton\npress AButton\nwait 2\nscreen");
        Assert.Contains("FruitPress (Building) fruitPress at 52.0 43.0", screen);
        // Taken, moved up, turned once by YButton and placed, the press stands at (52, 43) with a
        // yaw of 90 and no parent.
        Assert.Equal(90, press.transform.eulerAngles.y, 1);
        Assert.Null(press.transform.parent);

        // taken again, it may not stand with its middle on grass and a corner on sand
        press.GetComponent<ObjectScript>().ableToDryground = false;
        Game.Play("press AButton\nwait 1");
        HandToolTests.MoveTo(51.3f, 31.3f);
        // At (51.3, 31.3) the press is not put down, so it stays parented under the cursor.
        Assert.DoesNotContain("FruitPress (Building)", Game.Play("press AButton\nwait 2\nscreen"));
        Assert.NotNull(press.transform.parent);

        screen = Game.Play("press AButton\nwait 1\npress BButton\nwait 1\nscreen");
        // The A and B presses end with the press sold for its cost: 100 + 50 = $150.
        Assert.Contains("MainCanvas/Money: \"$150\"", screen);
        Assert.DoesNotContain("FruitPress", screen);
    }

    [Fact]
    public void J18_SellerSellsTheSelectedThingsForTheirTotal()
    {
        Game.Start();
        string screen = Game.Play(Special("Vertical", 1) + Move(1, 0, 8) + "press AButton\nwait 1\nscreen");
        // Up in the specials menu is the seller. AButton on the bench marks it and adds its price
        // of 15.
        Assert.Contains("MainCanvas/sellImage(Clone): [sellMarker]", screen);
        Assert.Contains("MainCanvas/SellerMenu/item: \"item: bench\"", screen);
        Assert.Contains("MainCanvas/SellerMenu/total: \"total: 15\"", screen);

        screen = Game.Play("press AButton\nwait 1\nscreen");
        Assert.DoesNotContain("sellImage", screen);
        Assert.Null(GameObject.Find("sellImage(Clone)"));
        // A second press on the same thing unmarks it: the marker is destroyed and the total drops
        // to 0.
        Assert.Contains("MainCanvas/SellerMenu/total: \"total: 0\"", screen);

        screen = Game.Play("press AButton\n" + Move(-1, -1, 12) + "press AButton\nwait 1\nscreen");
        Assert.Contains("MainCanvas/SellerMenu/item: \"item: apple\"", screen);
        // The bench marked again plus the apple make 23, so the apple counts for 8.
        Assert.Contains("MainCanvas/SellerMenu/total: \"total: 23\"", screen);

        screen = Game.Play("press YButton\nwait 1\nscreen");
        // YButton sells both things: 100 + 23 = $123, and the things and their markers are gone.
        Assert.Contains("MainCanvas/Money: \"$123\"", screen);
        Assert.DoesNotContain("Bench", screen);
        Assert.DoesNotContain("Apple (Item)", screen);
        Assert.DoesNotContain("sellImage", screen);
        Assert.Null(GameObject.Find("sellImage(Clone)"));
    }

    [Fact]
    public void J19_ShopListsTheLevelsProductsAndPaysOnPlacing()
    {
        Game.Start();
        string screen = Game.Play(Special("Horizontal", -1) + "click Seeds\nscreen");
        // At level 0 only the carrot and daisy seeds are listed, each at 5.
        Assert.Contains("products/product(Clone)/Text: \"carrot seeds    5\"", screen);
        Assert.Contains("products/product(Clone)/Text: \"daisy seeds    5\"", screen);
        Assert.DoesNotContain("apple seeds", screen);

        screen = Game.Play("click product(Clone) 2\nwait 1\nscreen");
        Assert.Contains("carries daisySeed(Clone)", screen);
        // Clicking the second row hands over a daisy seed, and nothing is paid until it is
        // planted.
        Assert.Contains("MainCanvas/Money: \"$100\"", screen);

        screen = Game.Play(Move(-1, -1, 16, 1) + "press BButton\nwait 2\nscreen");
        Assert.Contains("daisy(Clone) (Flower) daisy at 32.0 32.0", screen);
        // Planted at (32, 32), the daisy is paid for with its 5: $95.
        Assert.Contains("MainCanvas/Money: \"$95\"", screen);

        screen = Game.Play(Special("Horizontal", -1) + "click Buildings\nclick product(Clone)\nwait 1\nscreen");
        Assert.Contains("tool builder", screen);
        // XButton drops the carried building unplaced and returns to the hand, and nothing is
        // charged.
        screen = Game.Play("press XButton\nwait 1\nscreen");
        Assert.Contains("tool hand", screen);
        Assert.DoesNotContain("fence", screen);
        Assert.Equal(95, Money());

        // from level 1 (P counts the ground, so the wild rabbit visits) the rabbit hutch is offered;
        // XButton first closes the tool menu that the cancelling XButton opened
        screen = Game.Play("press XButton\nkey P\nwait 100\n" + Special("Horizontal", -1) + "click Buildings\nscreen");
        Assert.Contains("MainCanvas/LevelStar/Level: \"1\"", screen);
        Assert.Contains("Text: \"rabbit hutch    60\"", screen);
    }

    [Fact]
    public void J20_JournalShowsSeededPlantsAndAppearedAnimals()
    {
        Game.Start();
        string screen = Game.Play(SowCarrot + "wait 200\n" + Special("Vertical", -1) + "click plants\nscreen");
        // 200 frames after sowing, the plants page lists carrotPlant and then daisy, and no
        // appleTree.
        Assert.Contains("pagePlants/list/entry(Clone)/Text: \"carrotPlant\"\nMainCanvas/Journal/pagePlants/list/entry(Clone): []\n"
            + "MainCanvas/Journal/pagePlants/list/entry(Clone)/Text: \"daisy\"", screen);
        Assert.DoesNotContain("appleTree", screen);

        screen = Game.Play("click entry(Clone) 2\nscreen");
        Assert.Contains("pagePlantInfo/achievementInfoGrown: \"A daisy growed\"", screen);
        Assert.Contains("pagePlantInfo/PanelCountInGarden: \"In garden: 1\"", screen);
        Assert.Contains("pagePlantInfo/PanelObjectCategory: \"Flower\"", screen);
        Assert.Contains("pagePlantInfo/infoText: \"Daisies give blossoms.\"", screen);

        screen = Game.Play("click back\nclick animals\nclick entry(Clone)\nscreen");
        Assert.Contains("pageAnimalInfo/headline: \"rabbit\"", screen);
        // The rabbit page counts 2 in the garden and lists its daisy requirement.
        Assert.Contains("pageAnimalInfo/PanelCountInGarden: \"In garden: 2\"", screen);
        Assert.Contains("requirement(Clone): \"Have in garden daisy(1)\"", screen);

        screen = Game.Play("click back\nclick animals\nclick entry(Clone) 2\nscreen");
        Assert.Contains("pageAnimalInfo/headline: \"fox\"", screen);
        foreach (string line in new[] { "fox visited garden", "got sesshaft", "had romance\"", "Variant of fox" })
        {
            Assert.Contains(line, screen);
        }
        // Each fox tab lists its own requirement, and the variant tab shows question marks in
        // place of one.
        Assert.Contains("requirement(Clone): \"Has eaten rabbit(1)\"", Game.Play("click resident\nscreen"));
        Assert.Contains("requirement(Clone): \"Have a fox house in garden\"", Game.Play("click romance\nscreen"));
        Assert.Contains("requirement(Clone): \"????\"", Game.Play("click variant\nscreen"));

        // an animal without a more-info entry: its page opens and lists no requirements
        LevelManager levels = Game.Find<LevelManager>("MainCamera");
        // With the fox's moreInfosToPrefabs entry removed, its page and its tabs still open, with
        // no requirement rows.
        levels.moreInfosToPrefabs = levels.moreInfosToPrefabs.Where(info => info.prefabName != "fox").ToArray();
        screen = Game.Play("click back\nclick animals\nclick entry(Clone) 2\nscreen");
        Assert.Contains("pageAnimalInfo/headline: \"fox\"", screen);
        Assert.DoesNotContain("requirement(Clone)", screen);
        Assert.DoesNotContain("requirement(Clone)", Game.Play("click romance\nscreen"));

        screen = Game.Play("press BButton\nscreen");
        Assert.DoesNotContain("Journal", screen);
        // BButton closes the journal, and the money label returns at $100.
        Assert.Contains("MainCanvas/Money: \"$100\"", screen);
    }

    [Fact]
    public void ShopBuysOnlyWhileMoneyLasts()
    {
        Game.Start();
        TimeScript time = Game.Find<TimeScript>("MainCamera");
        time.money = 3;
        string screen = Game.Play(Special("Horizontal", -1) + "click Seeds\nclick product(Clone)\nwait 1\nscreen");
        // With $3 and seeds at 5, the click gives nothing to carry and the Seeds page stays open.
        Assert.Contains("carries -", screen);
        Assert.Contains("headline: \"Seeds\"", screen);
        Assert.Null(GameObject.Find("carrotSeed(Clone)"));

        // fences repeat while the money pays for the next one: 25 -> 15 -> 5, then back to the hand
        time.money = 25;
        // One frame to the right moves the cursor 2 units, so the second fence stands at (42, 40).
        screen = Game.Play("click back\nclick Buildings\nclick product(Clone)\nwait 1\npress AButton\n" + Move(1, 0, 1, 1) + "press AButton\nwait 1\nscreen");
        Assert.Equal(5, time.money);
        Assert.Contains("fence(Clone) (Building) fence at 40.0 40.0", screen);
        Assert.Contains("fence(Clone) (Building) fence at 42.0 40.0", screen);
        Assert.Contains("tool hand", screen);
        Assert.Equal(2, Object.FindObjectsOfType<ObjectScript>().Count(o => o.name == "fence(Clone)"));
    }

    [Fact]
    public void ShopMarksSoldOutAndHidesUnachievedProducts()
    {
        Game.Start();
        string screen = Game.Play(Special("Horizontal", -1) + "click Buildings\nscreen");
        // A sold out product is red and labelled soledOut, and clicking it changes neither the
        // page nor the money.
        Assert.Equal(Color.red, Row("rabbit house").GetComponent<Image>().color);
        Assert.Contains("Text: \"rabbit house    soledOut\"", screen);
        Assert.DoesNotContain("rabbit hutch", screen);
        Row("rabbit house").onClick.Invoke();
        Assert.Contains("headline: \"Buildings\"", Game.Play("wait 1\nscreen"));
        Assert.Equal(100, Money());

        // the first product is one of level 1: the first listed one is selected for the controller
        Game.Find<ShopScript>("Shop").products[0].neededLevel = 1;
        Assert.DoesNotContain("apple juice", Game.Play("click back\nclick Products\nscreen"));
        Assert.Equal(Row("sour bonbon").gameObject, UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject);
        // ItemDroped for appleJuice brings the product back at 30, while its neededLevel is still
        // 1.
        Game.Find<LevelManager>("MainCamera").ItemDroped("appleJuice");
        Assert.Contains("Text: \"apple juice    30\"", Game.Play("click back\nclick Products\nscreen"));
    }

    [Fact]
    public void SellerLeavesNotSellableThingsAndWildAnimals()
    {
        Game.Start();
        string screen = Game.Play(Special("Vertical", 1) + Move(-1, 0, 8) + "press AButton\nwait 1\nscreen");
        // Moving left reaches the stone, which the seller does not take: no item and a total of 0.
        Assert.Contains("MainCanvas/SellerMenu/item: \"item: -\"", screen);
        Assert.Contains("MainCanvas/SellerMenu/total: \"total: 0\"", screen);

        // a wild rabbit that would be sellable by its properties, held under the cursor
        GameObject wild = GameObject.Find("rabbit(Clone)");
        wild.GetComponent<rootPrefabProperties>().notSellable = false;
        // With its agent disabled, the rabbit stays where it is put under the cursor.
        wild.GetComponent<NavMeshAgent>().enabled = false;
        wild.transform.position = new Vector3(40, 0, 40);
        screen = Game.Play(Move(1, 0, 8) + "press AButton\nwait 1\nscreen");
        Assert.Contains("rabbit(Clone) (Animal) rabbit at 40.0 40.0 wild", screen);
        // Still wild, the rabbit is not marked and the total stays 0.
        Assert.Contains("MainCanvas/SellerMenu/total: \"total: 0\"", screen);

        // BButton drops the selection: no marker, no total, names back
        screen = Game.Play(Move(1, 0, 8) + "press AButton\nwait 1\npress BButton\nwait 1\nscreen");
        Assert.Contains("Bench (Object) bench at 44.0 40.0", screen);
        Assert.DoesNotContain("sellImage", screen);
        Assert.Null(GameObject.Find("sellImage(Clone)"));
        Assert.Equal(0, Game.Find<SellCursor>("Cursor").sumOfSelling);
        Assert.Equal(100, Money());
    }

    [Fact]
    public void ShovelLeavesNotDamageableThings()
    {
        Game.Start();
        string screen = Game.Play(Tool("Horizontal", 1) + Move(-1, 0, 8) + "screen");
        Assert.Contains("MainCanvas/LiveBar: [lives0]", screen);
        screen = Game.Play("press AButton\nwait 1\npress AButton\nwait 1\nscreen");
        Assert.Contains("Stone (Object) stone at 36.0 40.0", screen);
        // Two hits leave the stone standing with its lives at 1.
        Assert.Equal(1, Game.Find<ObjectScript>("Stone").lives);
    }

    [Fact]
    public void BuilderLeavesAHouseWithAnimalsInside()
    {
        Game.Start();
        HouseScript house = Game.Find<HouseScript>("RabbitHouse");
        Game.Play(Tool("Horizontal", -1) + "wait 1020");
        // 1020 frames with the builder out are enough for both rabbits to sleep in the house.
        Assert.Equal(2, house.sleepAnimalsInTheHouse.Count);

        string screen = Game.Play(Move(-1, 1, 28) + "screen");
        Assert.Contains("MainCanvas/BuilderMenu/object: \"object: rabbit_house\"", screen);
        screen = Game.Play("press AButton\nwait 1\n" + Move(1, 0, 6, 1) + "screen");
        Assert.Contains("RabbitHouse (Building) rabbit_house at 26.0 54.0", screen);
        // AButton over the occupied house takes nothing: it stays at (26, 54) and the builder
        // holds no object.
        Assert.False(Game.Find<BuildingCursor>("Cursor").objectTaken);
    }
}

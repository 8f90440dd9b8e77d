using System;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class HandToolTests
{
    static Transform Cursor => GameObject.Find("Cursor").transform;
    static HandCursor Hand => Game.Find<HandCursor>("Cursor");
    static bool Halo => ((Behaviour)Cursor.GetComponent("Halo")).enabled;

    // Steers the cursor with the axes until it is within reach of a point, as a player watching the screen would,
    // then lets go of the stick.
    static void MoveTo(Func<Vector3> target, float reach)
    {
        // Capped at 300 steps. A target out of reach ends the loop, and the test's asserts then
        // fail.
        for (int i = 0; i < 300; i++)
        {
            Vector3 d = target() - Cursor.position;
            // Only x and z are compared, so height differences never stop the approach.
            if (Math.Abs(d.x) < reach && Math.Abs(d.z) < reach)
            {
                break;
            }
            Game.Play("axis Horizontal " + Axis(d.x) + "\naxis Vertical " + Axis(d.z) + "\nwait 1");
        }
        // The sticks are released and the cursor gets 8 frames to come to rest before the next
        // command.
        Game.Play("axis Horizontal 0\naxis Vertical 0\nwait 8");
    }

    internal static void MoveTo(float x, float z) => MoveTo(() => new Vector3(x, 0, z), 0.1f);

    // Onto a thing, till its box overlaps the cursor (onto the middle of one that walks): the cursor then follows it.
    internal static void MoveTo(string name, float reach = 0.6f) => MoveTo(() => GameObject.Find(name).transform.position, reach);

    /// <summary>
    /// Full stick at 0.5 or more away, proportional when closer: 0.25 gives 0.5, -2 gives -1.
    /// Invariant culture keeps "0.5" from printing as "0,5".
    /// </summary>
    internal static string Axis(float distance) => Math.Clamp(distance / 0.5f, -1f, 1f).ToString(CultureInfo.InvariantCulture);

    [Fact]
    public void J07_CarryPlacesOnAllowedGroundOnly()
    {
        Game.Start();
        MoveTo("Bench");
        // The cursor follows the bench but carries nothing until AButton.
        Assert.Contains("follows Bench carries -", Game.Play("screen"));
        Assert.Contains("carries Bench", Game.Play("press AButton\nscreen"));

        MoveTo(32, 32); // soil: the bench may not stand there
        Game.Play("press AButton");
        // A refused drop keeps the halo lit and the bench carried.
        Assert.True(Halo);
        Assert.Contains("carries Bench", Game.Play("wait 5\nscreen"));

        MoveTo("Stone"); // over another object
        Assert.True(Halo);
        Assert.Contains("carries Bench", Game.Play("press AButton\nwait 5\nscreen"));

        MoveTo(36, 43); // grass
        string screen = Game.Play("press AButton\nwait 5\nscreen");
        Assert.Contains("Bench (Object) bench at 36.0 43.0", screen);
        Assert.Contains("carries -", screen);
        Assert.False(Halo);
    }

    [Fact]
    public void J08_SownSeedsGrowDeployAndDropFruits()
    {
        Game.Start();
        LevelManager levels = Game.Find<LevelManager>("MainCamera");
        Sow("CarrotSeed", 32, 32);
        Assert.Contains("carrotPlant(Clone) (Plant) carrotPlant at 32.0 32.0", Game.Play("screen"));
        Sow("AppleSeed", 34, 32);
        Assert.Contains("appleTree(Clone) (Tree) appleTree at 34.0 32.0", Game.Play("screen"));
        Assert.True(levels.plantAchievements[0].seeded && levels.plantAchievements[1].seeded);

        // the tree grows for a day, through two day/night turns: watered once, it keeps water
        TreeScript tree = Game.Find<TreeScript>("appleTree(Clone)");
        Game.Play("press XButton\naxis Vertical 1\nwait 1\naxis Vertical 0\npress Mouse0\nwait 1\npress AButton\nwait 1");
        Assert.Equal(3, tree.watherLevel);

        string screen = Game.Play("wait 1620\nscreen");
        Assert.DoesNotContain("carrotPlant(Clone)", screen);
        Assert.Contains("carrot(Clone) (Item) carrot at 32.0 32.0", screen);
        Assert.Contains("appleTree(Clone) (Tree)", screen);
        Assert.Contains("apple(Clone) (Item) apple at 33.0 31.0", screen);
        Assert.Contains("apple(Clone) (Item) apple at 35.0 31.0", screen);
        Assert.True(levels.plantAchievements[0].grown && levels.plantAchievements[1].grown && levels.plantAchievements[2].grown);
        Assert.True(levels.itemAchievements[2].produced);
    }

    [Fact]
    public void J08_UnwateredTreeDiesDry()
    {
        Game.Start();
        Sow("AppleSeed", 32, 32);
        Assert.Contains("MainCanvas/waterBar(Clone): [waterBarLevel1]", Game.Play("wait 700\nscreen")); // night: water 1 of 2
        string screen = Game.Play("wait 600\nscreen"); // day: water 0
        Assert.DoesNotContain("appleTree(Clone)", screen);
        Assert.DoesNotContain("waterBar", screen);
    }

    [Fact]
    public void J09_LedAnimalEatsAndGoesIntoItsBuilding()
    {
        Game.Start();
        AnimalScript rabbit = Game.Find<AnimalScript>("Rabbit");
        rabbit.countOfEatForProducing = 2; // two produce meals eaten before
        LeadTo("Rabbit", "HutchSign"); // not ready to produce: it turns away at the sign
        Game.Play("wait 40");
        Vector3 atSign = rabbit.transform.position;
        // Turned away at the sign, the rabbit has no goal left and plays its sad state.
        Assert.True(rabbit.goalObject == null && rabbit.anim.GetCurrentAnimatorStateInfo(0).IsName("sad"));
        Game.Play("wait 60"); // and walks on at its next walk
        Assert.True(Vector3.Distance(atSign, rabbit.transform.position) > 2);

        // Reach 0.1 lands the cursor on the middle of the walking rabbit, so AButton selects the
        // rabbit.
        MoveTo("Rabbit", 0.1f);
        Game.Play("press AButton");
        Transform mark = GameObject.Find("animalCursor(Clone)").transform;
        Assert.True(mark.Find("default").gameObject.activeSelf);
        Assert.Equal(rabbit.transform.position, mark.position);

        MoveTo("Carrot 2");
        string screen = Game.Play("press AButton\nwait 80\nscreen");
        Assert.DoesNotContain("Carrot 2", screen);
        Assert.Equal(1, rabbit.eatLove[0].eatedObjects);
        Assert.True(rabbit.readyForProducing);
        // A destroyed Unity object compares equal to null with ==, although the reference itself
        // is not null. That is why this is not Assert.Null.
        Assert.True(mark == null);

        MoveTo("Rabbit", 0.1f);
        Game.Play("press AButton");
        MoveTo("HutchSign");
        Game.Play("press AButton\nwait 60");
        Assert.False(rabbit.gameObject.activeSelf);
        Assert.Contains("wool(Clone) (Item) wool at 56.0 52.0", Game.Play("wait 60\nscreen"));
    }

    [Fact]
    public void J10_AButtonOpensAndClosesTheGate()
    {
        Game.Start();
        WallGateScript gate = Game.Find<WallGateScript>("Gate");
        MoveTo("Gate");
        Game.Play("press AButton");
        Assert.True(gate.doorOpen);
        Assert.False(gate.obstacle.enabled);
        Game.Play("press AButton");
        Assert.False(gate.doorOpen);
        Assert.True(gate.obstacle.enabled);
    }

    [Fact]
    public void J11_CharactersTalkAndTheSeedCharacterDropsASeed()
    {
        Game.Start();
        Game.Play("wait 30");
        MoveTo("TutorialCharacter", 0.1f);
        string screen = Game.Play("press AButton\nscreen");
        Assert.Contains("MainCanvas/SpeechBubble/Text: \"Welcome! Carry the seed to the soil and plant it with B.\"", screen);
        // The second AButton closes the bubble. Two frames let it go away.
        Assert.DoesNotContain("SpeechBubble", Game.Play("press AButton\nwait 2\nscreen"));

        MoveTo("SeedCharacter", 0.1f);
        Assert.Contains("MainCanvas/SpeechBubble/Text: \"Here, take a seed!\"", Game.Play("press AButton\nscreen"));
        screen = Game.Play("press AButton\nwait 2\nscreen");
        Assert.DoesNotContain("SpeechBubble", screen);
        Assert.Matches("(carrot|daisy)Seed\\(Clone\\) \\(Seed\\)", screen);

        // level 2 reached before level 1's seed was given: no seed is for level 2 alone, one up to it drops
        Game.Find<LevelManager>("MainCamera").level = 2;
        // Cleared so the character drops again at the new level.
        Game.Find<SeedCharacterPersonality>("SeedCharacter").seedOfLevelGiven = false;
        MoveTo("SeedCharacter", 0.1f);
        screen = Game.Play("press AButton\npress AButton\nwait 2\nscreen");
        // This counts the first drop plus this one. The scene's own seeds are not clones, so the
        // pattern misses them.
        Assert.Equal(2, Regex.Matches(screen, "(carrot|daisy|apple)Seed\\(Clone\\) \\(Seed\\)").Count);
    }

    [Fact]
    public void J12_FruitPressTakesAFruitAndGivesItsProduct()
    {
        Game.Start();
        CarryToPress("Apple");
        string screen = Game.Play("press AButton\nwait 2\nscreen");
        Assert.Null(GameObject.Find("Apple"));
        Assert.Contains("appleJuice(Clone) (Item) appleJuice at 52.0 38.0", screen);
        Assert.Contains("carries -", screen);
        Assert.True(Game.Find<LevelManager>("MainCamera").itemAchievements[0].produced);

        CarryToPress("Carrot");
        screen = Game.Play("press AButton\nwait 2\nscreen");
        Assert.Contains("carries Carrot", screen);
        // The carrot is refused, so still only one juice exists.
        Assert.Single(GameObject.FindObjectsOfType<rootPrefabProperties>(), thing => thing.prefabName == "appleJuice");
    }

    [Fact]
    public void J13_InfoPanelShowsPlantsAndAnimals()
    {
        Game.Start();
        MoveTo("Daisy");
        string screen = Game.Play("press YButton\nscreen");
        Assert.Contains("MainCanvas/InfoPanel/ObjectName: \"daisy\"\nMainCanvas/InfoPanel/ObjectCategory: \"Flower\"", screen);
        Assert.Contains("MainCanvas/InfoPanel/PlantView/Grown: \"Has grown: False\"\nMainCanvas/InfoPanel/PlantView/Progress: \"0h/1h\"", screen);
        screen = Game.Play("press BButton\nscreen");
        Assert.DoesNotContain("InfoPanel", screen);
        Assert.Contains("MainCanvas/Money: \"$100\"", screen);

        MoveTo("Rabbit", 0.1f);
        screen = Game.Play("press YButton\nscreen");
        Assert.Contains("MainCanvas/InfoPanel/ObjectName: \"Rabbit\"\nMainCanvas/InfoPanel/ObjectCategory: \"rabbit\"", screen);
        Assert.Contains("requirement(Clone): \"Has eaten carrot(0/1)\"\nMainCanvas/InfoPanel/requirements/requirement(Clone)/Image: [notMet]", screen);
        Assert.Contains("requirement(Clone): \"Have a rabbit house in garden\"\nMainCanvas/InfoPanel/requirements/requirement(Clone)/Image: [met]", screen);
        screen = Game.Play("click info\nscreen");
        Assert.DoesNotContain("InfoPanel", screen);
        Assert.Contains("MainCanvas/Journal/pageAnimalInfo/headline: \"rabbit\"", screen);
    }

    // checkAble2Ground: AButton puts down by the thing's ObjectScript rules, BButton sows by its SeedScript rules;
    // the middle and the four corners of the thing's box must all be allowed ground.
    [Theory]
    [InlineData("Bench", 48, 28, "AButton", false)] // sand
    [InlineData("Bench", 32, 35.3f, "AButton", false)] // middle on grass, lower corners on soil
    [InlineData("CarrotSeed", 36, 43, "AButton", true)] // a seed put down: its object rules allow grass
    [InlineData("CarrotSeed", 36, 43, "BButton", false)] // sown: its seed rules do not
    [InlineData("CarrotSeed", 48, 28, "BButton", false)] // nor sand
    [InlineData("CarrotSeed", 30.3f, 32, "BButton", false)] // middle on soil, left corners on grass
    public void GroundRulesForPlacingAndSowing(string thing, float x, float z, string button, bool allowed)
    {
        Game.Start();
        MoveTo(thing);
        // The thing is picked up first, so the button at the target decides between putting it
        // down and sowing it.
        Game.Play("press AButton");
        MoveTo(x, z);
        string screen = Game.Play("press " + button + "\nwait 5\nscreen");
        Assert.Contains(allowed ? "carries -" : "carries " + thing, screen);
    }

    // FruitPressScript.Operate gives the product of the entry matching the fruit, whichever its place in the list,
    // and refuses what none matches; the hand offers it carried items only, not seeds.
    [Fact]
    public void FruitPressTakesOnlyTheFruitsItKnows()
    {
        Game.Start();
        FruitPressScript press = Game.Find<FruitPressScript>("pressEntery");
        LevelManager levels = Game.Find<LevelManager>("MainCamera");
        GameObject wool = GameObject.Find("RabbitHutch").GetComponent<SpecialBuildingScript>().productOfAnimal;
        // The entry sits at index 0, so a press that took the first entry regardless of match
        // would give wool.
        press.fruitsToProducts.Insert(0, new fruitToProduct { fruitPrefabName = "carrot", product = wool });

        // No entry matches, so the press returns false and nothing spawns.
        Assert.False(press.Operate("daisyBlossom"));
        Assert.DoesNotContain("(Item) wool", Game.Play("wait 1\nscreen"));
        Assert.False(levels.itemAchievements[1].produced);

        CarryToPress("Apple");
        Game.Play("press AButton\nwait 2");
        // A seed stays in hand. Had it been offered and matched as carrot, wool would appear.
        CarryToPress("CarrotSeed");
        string screen = Game.Play("press AButton\nwait 2\nscreen");
        Assert.Contains("carries CarrotSeed", screen);
        Assert.Single(GameObject.FindObjectsOfType<rootPrefabProperties>(), thing => thing.prefabName == "appleJuice");
        Assert.DoesNotContain("(Item) wool", screen);
    }

    static void CarryToPress(string item)
    {
        MoveTo(item);
        Game.Play("press AButton");
        MoveTo("pressEntery");
    }

    // AButton on the animal, then AButton on its target: the animal is led there.
    internal static void LeadTo(string animal, string target)
    {
        MoveTo(animal, 0.1f);
        Game.Play("press AButton");
        MoveTo(target);
        Game.Play("press AButton");
    }

    static void Sow(string seed, float x, float z)
    {
        MoveTo(seed);
        Game.Play("press AButton");
        MoveTo(x, z);
        // BButton sows where the cursor stands.
        Game.Play("press BButton\nwait 2");
    }
}

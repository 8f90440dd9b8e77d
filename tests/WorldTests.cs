using System;
using System.Linq;
using UnityEngine;
using UnityEngine.VFX;
using Xunit;

// J22-J26: the ground count, wild and resident animals, characters and effects, as the scene runs them.
public class WorldTests
{
    static TimeScript Clock => Game.Find<TimeScript>("MainCamera");
    static LevelManager Levels => Game.Find<LevelManager>("MainCamera");
    static TerrainScript Ground => Game.Find<TerrainScript>("Ground");

    // Runs frames until the condition holds, at most the given number; returns whether it holds.
    static bool WaitFor(Func<bool> condition, int frames)
    {
        // The condition is checked before each frame; with 0 frames it is checked only once and no
        // frame runs.
        for (int i = 0; i < frames && !condition(); i++)
        {
            Game.Play("wait 1");
        }
        // The return is checked once more after the last frame.
        return condition();
    }

    // Starts the garden and presses P so the ground of the garden is counted.
    static void StartCounted()
    {
        Game.Start();
        Game.Play("wait 2\nkey P");
        // Counting takes some frames after P; up to 50 are allowed.
        Assert.True(WaitFor(() => Ground.countOfGround > 0, 50));
    }

    // What the hand cursor sends when the player leads an animal to a target.
    static void Lead(GameObject animal, GameObject target)
    {
        animal.SendMessage("animalGoTo", new object[] { target, null });
    }

    static AnimalScript Life(string name) => Game.Find<AnimalScript>(name);

    /// <summary>
    /// FindObjectsOfType leaves out inactive objects, so a hidden egg or an animal inside a house
    /// does not count.
    /// </summary>
    static bool Exists(string prefabName) =>
        UnityEngine.Object.FindObjectsOfType<rootPrefabProperties>().Any(p => p.prefabName == prefabName);

    /// <summary>
    /// The trailing space keeps "rabbit(Clone)" from matching a longer name; First throws if no
    /// line matches.
    /// </summary>
    static string ScreenLine(string name) => Game.Play("screen").Split('\n').First(l => l.StartsWith(name + " "));

    [Fact]
    public void J22_KeyPDrawsTheBorderAndCountsTheGround()
    {
        Game.Start();
        Game.Play("wait 1");
        Assert.Equal("grass", Ground.checkTerrain(19, 40));
        Assert.Equal(0, Ground.countOfGrass);

        StartCounted();
        Assert.Equal("dryGround", Ground.checkTerrain(19, 40));
        Assert.Equal("dryGround", Ground.checkTerrain(40, 61));
        Assert.Equal("grass", Ground.checkTerrain(40, 40));
        // 41 x 41 cells: soil 5 x 5, sand 5 x 5 plus the 160 border cells on the garden's edge, the rest grass
        Assert.Equal((1471, 185, 25), (Ground.countOfGrass, Ground.countOfDryGround, Ground.countOfGround));
    }

    [Fact]
    public void J23_WildAnimalsAppearVisitSettleAndHunt()
    {
        Game.Start();
        string screen = Game.Play("wait 2\nscreen");
        Assert.Contains("MainCanvas/AchievementMessage/Text: \"A rabbit appeared\"", screen);
        Assert.Contains("rabbit(Clone) (Animal) rabbit at 10.0 10.0 wild", screen);

        // it eats a carrot and the blossom that it harvests from the grown daisy
        WildAnimalScript wild = Game.Find<WildAnimalScript>("rabbit(Clone)");
        Game.Play("key P");
        // Up to 300 frames for the visit, the meals and settling.
        Assert.True(WaitFor(() => Levels.animalAchievements[0].sesshaft, 300));
        Assert.True(Levels.animalAchievements[0].visit);
        Assert.True(GameObject.Find("Carrot") == null);
        Assert.Equal(1, wild.eatSesshaft[1].eatedObjects);
        Assert.False(Exists("daisyBlossom"));
        Assert.NotNull(GameObject.Find("Daisy"));
        Assert.EndsWith("resident", ScreenLine("rabbit(Clone)"));

        // the fox (level 1) eats a rabbit through its life candy, then settles
        Assert.True(Levels.level >= 1);
        // Up to 900 more frames for the fox to appear, hunt and settle.
        Assert.True(WaitFor(() => Levels.animalAchievements[1].sesshaft, 900));
        Assert.True(GameObject.Find("Rabbit") == null);
        Assert.True(Exists("wool"));
        Assert.False(Exists("lifeCandy"));
        Assert.EndsWith("resident", ScreenLine("fox(Clone)"));
    }

    [Fact]
    public void J24_ResidentsWalkApartLoveLayAnEggAndSleepInTheirHouse()
    {
        Game.Start();
        Game.Find<wildAnimalSpawner>("MainCamera").animalsToSpawn[1].appearedAlready = true; // no fox to hunt them
        AnimalScript first = Life("Rabbit"), second = Life("Rabbit 2");
        Assert.True(WaitFor(() => first.agent.hasPath && second.agent.hasPath, 30));
        // The two residents head for destinations at least 2 apart.
        Assert.True(Vector3.Distance(first.agent.destination, second.agent.destination) >= 2);
        Assert.True(Clock.coordinateInGarden(first.agent.destination.x, first.agent.destination.z));

        // a bought sour bonbon, led to when the rabbit stands, makes it sick; bought medicine heals it
        Assert.True(WaitFor(() => !first.agent.hasPath, 60));
        LeadToBought(2, "sourBonbon(Clone)");
        Assert.True(WaitFor(() => first.isSick && first.sickFX.activeSelf, 60));
        LeadToBought(3, "medicine(Clone)");
        Assert.True(WaitFor(() => !first.isSick && !first.sickFX.activeSelf, 60));
        // The bonbon and the medicine cost 15 together: 100 - 15 = 85.
        Assert.Equal(85, Clock.money);

        Lead(first.gameObject, GameObject.Find("Carrot 2"));
        Lead(second.gameObject, GameObject.Find("Carrot"));
        Assert.True(WaitFor(() => first.readyForLove && second.readyForLove, 120));
        Assert.True(first.readyForLoveHeart.activeSelf);

        Lead(first.gameObject, second.gameObject);
        // Both disappear while they love each other, then come back once the egg is laid.
        Assert.True(WaitFor(() => !first.gameObject.activeSelf && !second.gameObject.activeSelf, 200));
        Assert.True(WaitFor(() => Exists("rabbitEgg"), 200));
        Assert.True(first.gameObject.activeSelf && second.gameObject.activeSelf);
        Assert.True(Levels.animalAchievements[0].love);
        Assert.True(WaitFor(() => !Exists("rabbitEgg"), 200));
        // The name match ignores case, so "Rabbit", "Rabbit 2" and the hatched rabbit make 3; only
        // enabled scripts count.
        Assert.True(WaitFor(() => UnityEngine.Object.FindObjectsOfType<AnimalScript>().Count(a => a.enabled && a.name.StartsWith("rabbit", StringComparison.OrdinalIgnoreCase)) == 3, 5));

        // tired from an evening sleepHour (20), the first stays in the house; from sleepHour (0) the second joins it; at standUpHour (6) both come out
        first.sleepHour = 20;
        Clock.hours = 20;
        Assert.True(WaitFor(() => !first.gameObject.activeSelf, 200));
        Game.Play("wait 5");
        Assert.False(first.gameObject.activeSelf);
        Clock.hours = 23;
        Assert.True(WaitFor(() => !first.gameObject.activeSelf && !second.gameObject.activeSelf, 300));
        Clock.hours = 5;
        // From hour 5 at most 61 frames are needed, one game hour plus one frame, to reach 6:00.
        Assert.True(WaitFor(() => first.gameObject.activeSelf && second.gameObject.activeSelf, 61));
        Assert.Equal(6, Clock.hours);
    }

    // Buys the n-th row of the shop's products, puts it down beside the rabbit "Rabbit" and leads the rabbit to it, as a player would.
    static void LeadToBought(int row, string bought)
    {
        Game.Play(ToolShopJournalTests.Special("Horizontal", -1) + "click Products\nclick product(Clone) " + row + "\nwait 1");
        HandToolTests.MoveTo("Rabbit", 0.1f);
        // Four frames to the left, then AButton puts the carried thing down beside the rabbit.
        Game.Play("axis Horizontal -1\nwait 4\naxis Horizontal 0\nwait 1\npress AButton\nwait 1");
        HandToolTests.LeadTo("Rabbit", bought);
    }

    [Fact]
    public void ResidentsProduceInTheirBuildingAndChangeVariant()
    {
        Game.Start();
        GameObject rabbit = GameObject.Find("Rabbit");
        AnimalScript life = rabbit.GetComponent<AnimalScript>();
        // A third carrot is cloned at 46, 48, because producing needs three meals here.
        GameObject[] carrots = { GameObject.Find("Carrot"), GameObject.Find("Carrot 2"), UnityEngine.Object.Instantiate(GameObject.Find("Carrot"), new Vector3(46, 0, 48), Quaternion.identity) };
        foreach (GameObject carrot in carrots)
        {
            Lead(rabbit, carrot);
            // Unity's == is true once the eaten carrot is destroyed, even though the C# reference
            // remains.
            Assert.True(WaitFor(() => carrot == null, 80));
        }
        Assert.True(life.readyForProducing);

        // led to the hutch's sign: in for an hour, out with wool
        Lead(rabbit, GameObject.Find("HutchSign").GetComponent<SpecialBuildingSignLinker>().buildingToLink);
        Assert.True(WaitFor(() => !rabbit.activeSelf, 100));
        // Seventy frames cover the hour inside, 60 frames, plus a margin.
        Assert.True(WaitFor(() => rabbit.activeSelf, 70));
        Assert.True(Exists("wool") && Levels.checkIfItemAchieved("wool"));
        // Producing uses up the meals, so the count starts again at 0.
        Assert.Equal(0, life.countOfEatForProducing);

        Lead(rabbit, GameObject.Find("Apple"));
        Assert.True(WaitFor(() => life.variant, 100));
        Assert.True(Levels.animalAchievements[0].variant);
        Assert.Equal("rabbitVariant", life.model.GetComponent<MeshRenderer>().material.name);
    }

    [Fact]
    public void FlyingResidentTakesOffCruisesAndLands()
    {
        Game.Start();
        AnimalScript bird = Life("Bird");
        Assert.True(WaitFor(() => bird.fly, 200));
        Assert.True(WaitFor(() => bird.reachedCruisingAltitude, 10));
        Assert.True(bird.model.transform.position.y > bird.cruisingAltitude);
        // In flight the agent's speed is twice the normal speed, and it is back to normal once the
        // bird has landed.
        Assert.Equal(2 * bird.normalSpeed, bird.agent.speed);
        Assert.True(WaitFor(() => !bird.fly, 120));
        // On the ground the model stands at a height of 0.497.
        Assert.Equal(0.497f, bird.model.transform.position.y, 3);
        Assert.True(Vector3.Distance(bird.transform.position, bird.flightDestination) <= bird.minDistanceAnimalLand);
        Assert.Equal(bird.normalSpeed, bird.agent.speed);

        // a wild flying animal, too, lands near its flight destination and walks the rest of the way there
        WildAnimalScript wild = Game.Find<WildAnimalScript>("rabbit(Clone)");
        (wild.isFlyAnimal, wild.minDistanceAnimalFly, wild.minDistanceAnimalLand, wild.cruisingAltitude) = (true, 6, 1, 3);
        // Setting -1 here keeps the wild animal's own walk from replacing this flight.
        wild.nextNaturalWalkMinute = -1; // no walk of its own on the way
        wild.naturalWalkInWildArea();
        Assert.True(wild.fly);
        Assert.True(WaitFor(() => !wild.fly, 200));
        Assert.True(WaitFor(() => !wild.agent.hasPath, 5));
        // After landing the rest is walked on the agent, so it ends exactly on the destination.
        Assert.Equal(wild.flightDestination, wild.transform.position);
    }

    // A sour animal going for things of its tag harvests a grown flower, but leaves the blossom lying when no need counts it.
    [Fact]
    public void SourAnimalLeavesTheBlossomOfAFlowerItDoesNotNeed()
    {
        StartCounted();
        GameObject fox = Game.Find<wildAnimalSpawner>("MainCamera").animalsToSpawn[1].animalPrefab;
        WildAnimalScript wild = UnityEngine.Object.Instantiate(fox, new Vector3(40, 0, 46), Quaternion.identity).GetComponent<SourAnimalScript>();
        // With mouse as its only need, no need counts the daisy's blossom.
        wild.eatSesshaft = new[] { new eatForSesshaft { PrefabEat = "mouse", countOfEat = 1 } };
        Assert.True(WaitFor(() => wild.nextGoalObject != null, 600));
        Assert.Equal("daisyBlossom", wild.nextGoalObject.GetComponent<rootPrefabProperties>().prefabName);
        // The flower is harvested, so it is no longer grown, while its blossom stays lying.
        Assert.False(Game.Find<FlowerScript>("Daisy").flowerGrown);
        Game.Play("wait 30");
        Assert.True(Exists("daisyBlossom"));
        Assert.Equal(0, wild.eatSesshaft[0].eatedObjects);
    }

    [Fact]
    public void J25_CharactersWalkFromTheirLevelAndGoHome()
    {
        Game.Start();
        CharacterScript tutor = Game.Find<CharacterScript>("TutorialCharacter"), giver = Game.Find<CharacterScript>("SeedCharacter");
        SeedCharacterPersonality seeds = giver.GetComponent<SeedCharacterPersonality>();
        tutor.neededLevelToAppear = 1;
        Game.Play("wait 30");
        // At level 0 the tutor, needing level 1, has not left home.
        Assert.Equal(tutor.homePosition, tutor.transform.position);
        Assert.NotEqual(giver.homePosition, giver.transform.position);

        // talked to till out of seeds: home, and back at the next visit hour with new seeds
        TalkTillOutOfSeeds(giver);
        Assert.True(WaitFor(() => seeds.isHome, 200));
        // Up to 720 frames, 12 game hours, for the next visit.
        Assert.True(WaitFor(() => !seeds.isHome, 720));
        Assert.Equal(3, seeds.countOfSeedsGiveableToday);
        // The visit hour or the hour after, since the check may come just past the hour.
        Assert.True(Clock.hours == seeds.nextVisit || Clock.hours == seeds.nextVisit + 1);

        // out of seeds again: a new level brings it back; the tutor walks from its level on
        Clock.hours = 9;
        TalkTillOutOfSeeds(giver);
        Assert.True(WaitFor(() => seeds.isHome, 200));
        // A grown plant raises the level, which brings the giver back and lets the tutor walk.
        Levels.PlantGrown("carrotPlant");
        Assert.True(WaitFor(() => !seeds.isHome && tutor.transform.position != tutor.homePosition, 120));

        // after a talk the tutor walks on at its next walk minute; tired from sleepHour, both go home
        Talk(tutor);
        Vector3 talkedAt = tutor.transform.position;
        Assert.True(WaitFor(() => tutor.transform.position != talkedAt, 70));
        Clock.hours = 20;
        Assert.True(WaitFor(() => tutor.transform.position == tutor.homePosition && giver.transform.position == giver.homePosition, 200));
    }

    // As a player talks to a character that walks: steer the cursor to where it steps next (a frame is 0.1 s); on it
    // for two frames, let go of the stick, so that the cursor follows it; AButton opens its bubble, AButton closes it.
    static void Talk(CharacterScript character)
    {
        Transform cursor = GameObject.Find("Cursor").transform;
        for (int on = 0, i = 0; i < 300 && !Game.Play("screen").Contains("follows " + character.name + " "); i++)
        {
            // The cursor aims at the next step, since the velocity times 0.1 s is one frame of
            // walking; after two frames on it the stick is centred.
            Vector3 d = on < 2 ? character.transform.position + character.agent.velocity * 0.1f - cursor.position : Vector3.zero;
            Game.Play("axis Horizontal " + HandToolTests.Axis(d.x) + "\naxis Vertical " + HandToolTests.Axis(d.z) + "\nwait 1");
            // Any drift off the character starts the two-frame count again.
            on = Vector3.Distance(cursor.position, character.transform.position) < 0.01f ? on + 1 : 0;
        }
        Assert.Contains("MainCanvas/SpeechBubble", Game.Play("axis Horizontal 0\naxis Vertical 0\npress AButton\nscreen"));
        Game.Play("press AButton\nwait 2");
    }

    static void TalkTillOutOfSeeds(CharacterScript giver)
    {
        // Three talks use up the giver's three seeds for the day.
        for (int i = 0; i < 3; i++)
        {
            Talk(giver);
        }
        Assert.Equal(0, giver.GetComponent<SeedCharacterPersonality>().countOfSeedsGiveableToday);
    }

    [Fact]
    public void J26_EffectsRemoveThemselvesWhenDone()
    {
        Game.Start();
        GameObject juice = UnityEngine.Object.Instantiate(Life("Rabbit").juiceFX);
        GameObject sparks = new GameObject("sparks");
        sparks.AddComponent<EffectAutoDelete>();
        new GameObject("vfx").AddComponent<VisualEffect>().transform.parent = sparks.transform;

        // The juice effect is gone between frames 5 and 12, and the sparks object between frames
        // 12 and 24.
        Game.Play("wait 5");
        Assert.True(juice != null && sparks != null);
        Game.Play("wait 7");
        Assert.True(juice == null);
        Assert.True(sparks != null);
        Game.Play("wait 12");
        Assert.True(sparks == null);
    }

    // Visit: each ground kind is read from its own count, the things in the garden are counted; all needs met.
    [Theory]
    [InlineData("grass", 1471, true, true)]
    [InlineData("ground", 26, true, false)]
    [InlineData("dryGround", 185, true, true)]
    [InlineData("grass", 100, false, false)]
    public void VisitNeedsGroundAndThingsInTheGarden(string kind, int need, bool daisy, bool ready)
    {
        StartCounted();
        WildAnimalScript wild = Game.Find<WildAnimalScript>("rabbit(Clone)");
        wild.groundVisit = new[] { new groundForVisit { GroundInGarden = kind, needInGarden = need } };
        if (!daisy)
        {
            UnityEngine.Object.Destroy(GameObject.Find("Daisy"));
        }
        Game.Play("wait 2");
        // The counts from the ground count in J22; a need of 26 for "ground" is above the 25
        // found, so that row is not ready.
        int count = kind == "grass" ? 1471 : kind == "ground" ? 25 : 185;
        Assert.Equal(count, wild.groundVisit[0].foundInGarden);
        Assert.Equal(daisy ? 1 : 0, wild.inGardenVisit[0].foundedObjects);
        Assert.Equal(ready, wild.readyForVisit);
        // at its walk minute it heads into the garden only when ready, else it walks in the wild area
        Assert.True(WaitFor(() => wild.agent.hasPath, 40));
        Assert.Equal(ready, Clock.coordinateInGarden(wild.agent.destination.x, wild.agent.destination.z));
    }

    // Residence: ground, things in the garden and what was eaten, each against its need; then the animal settles.
    [Theory]
    [InlineData(25, 1, 1, true)]
    [InlineData(26, 1, 1, false)]
    [InlineData(25, 2, 1, false)]
    [InlineData(25, 1, 0, false)]
    public void ResidenceNeedsGroundThingsAndMeals(int needGround, int needBenches, int eaten, bool settles)
    {
        StartCounted();
        GameObject rabbit = GameObject.Find("rabbit(Clone)");
        WildAnimalScript wild = rabbit.GetComponent<WildAnimalScript>();
        wild.groundSesshaft = new[] { new groundForSesshaft { GroundInGarden = "ground", needInGarden = needGround } };
        wild.inGardenSesshaft = new[] { new inGardenForSesshaft { PrefabInGarden = "bench", countOfInGarden = needBenches } };
        wild.eatSesshaft[0].countOfEat = 2;
        // Two meals are needed, and eaten + 1 of them are already had: with eaten 0 one meal is
        // still missing.
        wild.eatSesshaft[0].eatedObjects = eaten + 1;
        wild.eatSesshaft[1].eatedObjects = 1; // the daisy's blossom
        Game.Play("wait 1");
        Assert.Equal((25, 1), (wild.groundSesshaft[0].foundInGarden, wild.inGardenSesshaft[0].foundedObjects));
        Assert.Equal(2 - (eaten + 1), wild.objectsAnimalNeedToEatInGarden.Count);
        Game.Play("wait 2");
        // Settling turns on the resident's AnimalScript.
        Assert.Equal(settles, rabbit.GetComponent<AnimalScript>().enabled);
        Assert.Equal(settles, Levels.animalAchievements[0].sesshaft);
    }

    // Love: ground, things in the garden, meals and the animal's house, checked each half hour; the heart shows.
    [Theory]
    [InlineData(185, 1, 1, true, true)]
    [InlineData(186, 1, 1, true, false)]
    [InlineData(185, 2, 1, true, false)]
    [InlineData(185, 1, 0, true, false)]
    [InlineData(185, 1, 1, false, false)]
    public void LoveNeedsGroundThingsMealsAndHouse(int needDryGround, int needDaisies, int eaten, bool house, bool inLove)
    {
        StartCounted();
        AnimalScript life = Life("Rabbit");
        life.groundLove = new[] { new groundForLove { GroundInGarden = "dryGround", needInGarden = needDryGround } };
        life.inGardenLove = new[] { new inGardenForLove { PrefabInGarden = "daisy", countOfInGarden = needDaisies } };
        life.eatLove[0].eatedObjects = eaten;
        if (!house)
        {
            UnityEngine.Object.Destroy(GameObject.Find("RabbitHouse"));
        }
        // Minute 32 is just past a half-hour mark, after which the love check has run.
        Assert.True(WaitFor(() => Clock.minutes == 32, 40));
        Assert.Equal((185, 1), (life.groundLove[0].foundInGarden, life.inGardenLove[0].foundedObjects));
        Assert.Equal(house, life.houseInGarden);
        Assert.Equal(inLove, life.readyForLove);
        Assert.Equal(inLove, life.readyForLoveHeart.activeSelf);
    }
}

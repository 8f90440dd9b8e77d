/*
 * Checks how LevelManager turns notices of grown plants into a running xp total, queued
 * achievement messages and levels, and how each level widens the garden bounds kept in TimeScript.
 * Each test starts a fresh game and reads its results from the screen text and from the managers'
 * fields.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
    [Fact]
    public void J21_AchievementsPopUpAndLevelsRise()
    {
        Game.Start();
        LevelManager levels = Game.Find<LevelManager>("MainCamera");
        // The 5/10 bar means 5 xp of the 10 that level 1 needs.
        string screen = Game.Play("wait 65\nscreen");

        Assert.Contains("MainCanvas/AchievementMessage/Text: \"daisy growed\"", screen);
        Assert.Equal(Color.blue, GameObject.Find("AchievementMessage").GetComponent<Image>().color);
        Assert.Contains("MainCanvas/Fraction: \"5/10\"", screen);

        levels.PlantGrown("carrotPlant");
        levels.PlantGrown("daisy");
        // Together the two notices raise xp from 5 to 15, past 10. Their messages queue:
        // carrotPlant's shows now and the daisy's after the next wait.
        screen = Game.Play("wait 35\nscreen");
        Assert.Contains("MainCanvas/AchievementMessage/Text: \"carrotPlant growed\"", screen);
        Assert.Contains("MainCanvas/LevelStar/Level: \"1\"", screen);
        Assert.Equal(15, levels.xp);
        Assert.Equal(15, Game.Find<TimeScript>("MainCamera").GardenSizeX1);

        screen = Game.Play("wait 30\nscreen");
        Assert.Contains("MainCanvas/AchievementMessage/Text: \"daisy growed\"", screen);
        Assert.Equal(Color.white, GameObject.Find("AchievementMessage").GetComponent<Image>().color);
        Assert.Equal(15, levels.xp);

        // a name with no achievement entry reaches each notice without an exception, and counts for no other entry
        levels.PlantGrown("rose");
        levels.AnimalVisit("mole");
        levels.AnimalSesshaft("mole");
        levels.AnimalLove("mole");
        levels.AnimalVariant("mole");
        Assert.False(levels.animalAchievements[0].visit || levels.animalAchievements[0].sesshaft || levels.animalAchievements[0].love || levels.animalAchievements[0].variant);
        Assert.Equal(15, levels.xp);
    }

    [Fact]
    public void LevelThresholdsAndGardenExpansion()
    {
        Game.Start();
        LevelManager levels = Game.Find<LevelManager>("MainCamera");
        TimeScript time = Game.Find<TimeScript>("MainCamera");

        levels.xp = 9;
        string screen = Game.Play("wait 1\nscreen");
        Assert.Equal(0, levels.level);
        Assert.Contains("MainCanvas/Fraction: \"9/10\"", screen);
        Assert.Equal(20, time.GardenSizeX1);

        levels.xp = 10;
        screen = Game.Play("wait 1\nscreen");
        Assert.Equal(1, levels.level);
        // At exactly 10 xp the level turns and the bar restarts at 0 of the next step of 20. The
        // garden bounds move from an X1 of 20 out to 15..65 on both x and z.
        Assert.Contains("MainCanvas/Fraction: \"0/20\"", screen);
        Assert.Equal(new[] { 15f, 65f, 15f, 65f }, new[] { time.GardenSizeX1, time.GardenSizeX2, time.GardenSizeZ1, time.GardenSizeZ2 });

        levels.xp = 35;
        screen = Game.Play("wait 1\nscreen");
        Assert.Equal(2, levels.level);
        // 35 is 5 past the level-2 start of 30 (10 + 20), and that level's step is 30.
        Assert.Contains("MainCanvas/Fraction: \"5/30\"", screen);
        Assert.Equal(15, time.GardenSizeX1);

        // the last level of the thresholds is the top one: the level stays there and the bar full
        levels.xp = 1000000;
        screen = Game.Play("wait 10\nscreen");
        Assert.Equal(9, levels.level);
        // Level 9 starts at 1000000 - 999550 = 450 xp, and the bar shows the xp above that start
        // over itself.
        Assert.Contains("MainCanvas/Fraction: \"999550/999550\"", screen);
    }
}

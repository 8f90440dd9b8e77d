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
        string screen = Game.Play("wait 65\nscreen");

        Assert.Contains("MainCanvas/AchievementMessage/Text: \"daisy growed\"", screen);
        Assert.Equal(Color.blue, GameObject.Find("AchievementMessage").GetComponent<Image>().color);
        Assert.Contains("MainCanvas/Fraction: \"5/10\"", screen);

        levels.PlantGrown("carrotPlant");
        levels.PlantGrown("daisy");
        screen = Game.Play("wait 35\nscreen");
        Assert.Contains("MainCanvas/AchievementMessage/Text: \"carrotPlant growed\"", screen);
        Assert.Contains("MainCanvas/LevelStar/Level: \"1\"", screen);
        Assert.Equal(15, levels.xp);
        Assert.Equal(15, Game.Find<TimeScript>("MainCamera").GardenSizeX1);

        screen = Game.Play("wait 30\nscreen");
        Assert.Contains("MainCanvas/AchievementMessage/Text: \"daisy growed\"", screen);
        Assert.Equal(Color.white, GameObject.Find("AchievementMessage").GetComponent<Image>().color);
        Assert.Equal(15, levels.xp);
    }
}

/*
 * Drives the full garden scene with Game.Play command scripts. Each test calls Game.Start, then
 * strings of wait, press, axis, mouse, click and screen commands advance time and input, and the
 * returned screen text is searched for labels and for the cursor line. Pick, Steer and CursorLine
 * build on this text interface, and Near compares positions with a tolerance of 0.01. Some tests
 * set fields on TimeScript or ButtonExplainer between frames.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using Xunit;

// J1..J6: the clock, the camera, the cursor's movement, the tool and specials menus and the pause,
// driven through the example's garden scene with its commands.
public class TimeViewMenuTests
{
    static Transform CursorTransform => GameObject.Find("Cursor").transform;

    static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True(Vector3.Distance(expected, actual) < 0.01f, "expected " + expected + ", was " + actual);
    }

    /// <summary>
    /// Cuts the screen text from the first "cursor at" onward. A screen without that text makes
    /// IndexOf return -1, and Substring then throws.
    /// </summary>
    static string CursorLine(string screen) => screen.Substring(screen.IndexOf("cursor at", StringComparison.Ordinal));

    // Holds an axis toward a target, one frame at a time, as a player steers by eye.
    static void Steer(string axis, Func<float> distance)
    {
        // Takes at most 200 one-frame steps, each pushing the axis by the sign of the remaining
        // distance, and stops once within 0.25. The final command zeroes the axis so later
        // commands start from rest.
        for (int i = 0; i < 200 && Math.Abs(distance()) > 0.25f; i++)
        {
            Game.Play("axis " + axis + " " + Math.Sign(distance()) + "\nwait 1");
        }
        Game.Play("axis " + axis + " 0");
    }

    static string Pick(string menuButton, string horizontal, string vertical, string pickButton = "AButton")
    {
        // Both axes are set between the menu press and the pick press, so that press picks in
        // their direction. Zeroing them before the wait keeps the cursor from moving afterwards.
        return Game.Play("press " + menuButton + "\naxis Horizontal " + horizontal + "\naxis Vertical " + vertical +
            "\npress " + pickButton + "\naxis Horizontal 0\naxis Vertical 0\nwait 1\nscreen");
    }

    [Fact]
    public void J01_ClockTurnsDayAndNightWithSunAndMoon()
    {
        Game.Start();
        TimeScript time = Game.Find<TimeScript>("MainCamera");
        Light moon = Game.Find<Light>("Moon");
        Transform sun = GameObject.Find("Sun").transform;

        string screen = Game.Play("wait 241\nscreen");
        // After 241 frames the clock reads noon: the sun points down, the moon is dark and the
        // ambient light is near full.
        Assert.Contains("MainCanvas/Clock: \"12:00\"", screen);
        Assert.Contains("MainCanvas/Money: \"$100\"", screen);
        Assert.Equal(dayTime.isDay, time.dayTimeCondition);
        Assert.True(sun.forward.y < -0.9f);
        Assert.True(moon.intensity < 0.01f);
        Assert.True(RenderSettings.ambientLight.r > 0.95f);

        screen = Game.Play("wait 480\nscreen");
        // 480 more frames move the clock 8 hours, one minute a frame, and at 20:00 night begins.
        Assert.Contains("MainCanvas/Clock: \"20:00\"", screen);
        Assert.Equal(dayTime.isNight, time.dayTimeCondition);

        screen = Game.Play("wait 240\nscreen");
        Assert.Contains("MainCanvas/Clock: \"00:00\"", screen);
        // Midnight adds a day, turns the sun upward and lights the moon.
        Assert.Equal(1, time.days);
        Assert.True(sun.forward.y > 0.9f);
        Assert.True(moon.intensity > 0.45f);
        Assert.True(RenderSettings.ambientLight.r < 0.15f);
    }

    [Fact]
    public void J02_CameraFollowsCursorAndTurnsItsSteering()
    {
        Game.Start();
        Transform camera = GameObject.Find("MainCamera").transform;
        Game.Play("wait 2");
        Near(new Vector3(40, 6, 32), camera.position);

        Pick("XButton", "0", "1");
        Transform can = GameObject.Find("WateringCan").transform;
        // The watering can from the tool menu's up slot keeps the same world offset (-0.8, -0.5,
        // 2.2) from the cursor, before and after the camera turns.
        Near(CursorTransform.position + new Vector3(-0.8f, -0.5f, 2.2f), can.position);

        Game.Play("axis R_Horizontal 1\nwait 9\naxis R_Horizontal 0\nwait 1");
        // Nine frames of the right stick leave cameraRotation at 450, which is a yaw of 90 degrees
        // once the full turn is taken off.
        Assert.Equal(450f, Game.Find<CursorMove>("Cursor").cameraRotation);
        Assert.Equal(90f, camera.eulerAngles.y, 3);
        Vector3 before = CursorTransform.position;
        Game.Play("axis Vertical 1\nwait 4\naxis Vertical 0\nwait 1");
        // With the camera turned 90 degrees, pushing Vertical moves the cursor 2 units along +x in
        // 4 frames, and the camera trails it at (-8, 6, 0).
        Near(before + new Vector3(2, 0, 0), CursorTransform.position);
        Near(CursorTransform.position + new Vector3(-8, 6, 0), camera.position);
        Near(CursorTransform.position + new Vector3(-0.8f, -0.5f, 2.2f), can.position);
    }

    [Fact]
    public void J03_CursorMovesInsideGardenByGridAndLetsTiredCharacterGo()
    {
        Game.Start();
        string screen = Game.Play("wait 1\naxis Horizontal -1\nwait 50\naxis Horizontal 0\naxis Vertical 1\nwait 50\naxis Vertical 0\nscreen");
        // Pushed left and up for 50 frames each, the hand cursor stops at the level-0 bounds: x
        // 20, the GardenSizeX1 checked in LevelTests, and z 60.
        Assert.StartsWith("cursor at 20.0 60.0 tool hand", CursorLine(screen));

        Game.Start();
        Pick("Select", "-1", "0");
        screen = Game.Play("click Buildings\nclick product(Clone)\naxis Horizontal 1\nwait 3\naxis Horizontal 0\nwait 1\n" +
            "axis Vertical -1\nwait 3\naxis Vertical 0\nwait 1\nscreen");
        // The first Buildings product from the shop is carried by the builder, and 3 frames right
        // and 3 down leave it at (42, 38).
        Assert.StartsWith("cursor at 42.0 38.0 tool builder", CursorLine(screen));
        // Each one-frame push moves the cursor 2 units, so ten pushes take x from 42 to 22 and the
        // eleventh is refused.
        for (int i = 0; i < 11; i++)
        {
            Game.Play("axis Horizontal -1\nwait 1\naxis Horizontal 0\nwait 1");
        }
        Assert.StartsWith("cursor at 22.0 38.0", CursorLine(Game.Play("screen"))); // the fence's edge stays inside, at 21

        // turned thrice, to 270 degrees, a 2 x 4 grid thing steps 4 across and 2 along, as at 90 degrees
        Game.Find<BuildingCursor>("Cursor").takenObject.GetComponent<ObjectScript>().zGridSize = 4;
        screen = Game.Play("press YButton\npress YButton\npress YButton\naxis Horizontal 1\nwait 1\naxis Horizontal 0\nwait 1\n" +
            "axis Vertical 1\nwait 1\naxis Vertical 0\nwait 1\nscreen");
        Assert.StartsWith("cursor at 27.0 42.0", CursorLine(screen));

        // after a thing is placed, a followed tired character going home is let go at the border
        Game.Start();
        Transform tutor = GameObject.Find("TutorialCharacter").transform;
        PlaceBench();
        Game.Play("wait 480");
        // Waits until the character has no path and stands at x 21 or more, inside the garden, so
        // the cursor can be steered onto it.
        while (tutor.GetComponent<NavMeshAgent>().hasPath || tutor.position.x < 21)
        {
            Game.Play("wait 1");
        }
        // Steering z first and then x brings the cursor onto the character, and 8 frames later the
        // cursor follows it.
        Steer("Vertical", () => tutor.position.z - CursorTransform.position.z);
        Steer("Horizontal", () => tutor.position.x - CursorTransform.position.x);
        Assert.Contains(" follows TutorialCharacter", Game.Play("wait 8\nscreen"));

        screen = Game.Play("wait 240\nscreen");
        // 240 frames later the character has walked out to x 12. The cursor stops at the border, x
        // 20, and follows nothing.
        Assert.Contains("TutorialCharacter (Character) - at 12.0 40.0", screen);
        Assert.StartsWith("cursor at 20.0", CursorLine(screen));
        Assert.Contains(" follows - ", CursorLine(screen));

        // and so is a followed wild rabbit walking to the wild area (at the left border from about frame 585)
        Game.Start();
        PlaceBench();
        Game.Play("wait 505");
        HandToolTests.MoveTo("rabbit(Clone)", 0.3f);
        Assert.Contains(" follows rabbit(Clone)", Game.Play("screen"));
        screen = Game.Play("wait 30\nscreen");
        // The rabbit ends outside the garden at x 16.9, and again the cursor stops at x 20 with
        // nothing followed.
        Assert.Contains("rabbit(Clone) (Animal) rabbit at 16.9 26.7 wild", screen);
        Assert.StartsWith("cursor at 20.0", CursorLine(screen));
        Assert.Contains(" follows - ", CursorLine(screen));
    }

    // The hand takes the bench and puts it down on grass.
    static void PlaceBench()
    {
        HandToolTests.MoveTo("Bench");
        Game.Play("press AButton");
        HandToolTests.MoveTo(36, 43);
        Assert.Contains("Bench (Object) bench at 36.0 43.0", Game.Play("press AButton\nwait 5\nscreen"));
    }

    [Fact]
    public void J04_ToolMenuPicksToolAndBButtonGoesBackToHand()
    {
        Game.Start();
        Game.Play("wait 1\npress XButton");
        Assert.NotNull(GameObject.Find("ToolMenu"));

        // Up and AButton pick water: the menu closes, wateringDevice replaces HandCursor, the
        // button hints change, the can appears and the cursor model takes the watering material.
        string screen = Game.Play("axis Vertical 1\npress AButton\naxis Vertical 0\nwait 1\nscreen");
        Assert.Null(GameObject.Find("ToolMenu"));
        Assert.Contains(" tool water ", CursorLine(screen));
        Assert.Contains("MainCanvas/ButtonExplainer/AButton: \"water\"", screen);
        Assert.Contains("MainCanvas/ButtonExplainer/BButton: \"exit\"", screen);
        Assert.True(Game.Find<wateringDevice>("Cursor").enabled);
        Assert.False(Game.Find<HandCursor>("Cursor").enabled);
        Assert.NotNull(GameObject.Find("WateringCan"));
        Renderer model = Game.Find<Renderer>("CursorModel");
        Assert.Equal("wateringDeviceCursorMainMaterial", model.materials[0].name);

        // BButton undoes each of these: the hand tool, an empty A hint, tools on X, the can
        // removed and the hand material.
        screen = Game.Play("press BButton\nwait 1\nscreen");
        Assert.Contains(" tool hand ", CursorLine(screen));
        Assert.Contains("MainCanvas/ButtonExplainer/AButton: \"\"", screen);
        Assert.Contains("MainCanvas/ButtonExplainer/XButton: \"tools\"", screen);
        Assert.True(Game.Find<HandCursor>("Cursor").enabled);
        Assert.Null(GameObject.Find("WateringCan"));
        Assert.Equal("handCursorMainMaterial", model.materials[0].name);
    }

    [Fact]
    public void J05_SpecialsMenuOpensShopLeftAndJournalDown()
    {
        Game.Start();
        Game.Play("wait 1");
        // Select then left opens the shop, which hides the money label.
        string screen = Pick("Select", "-1", "0");
        Assert.Contains("MainCanvas/Shop/selectCategory/Seeds/Text: \"Seeds\"", screen);
        Assert.DoesNotContain("MainCanvas/Money", screen);

        Game.Play("press BButton\nwait 1");
        // After BButton closes the shop, Select then down opens the journal, with its plants
        // button selected for the controller.
        screen = Pick("Select", "0", "-1");
        Assert.Contains("MainCanvas/Journal/page1/plants/Text: \"plants\"", screen);
        Assert.DoesNotContain("MainCanvas/Shop", screen);
        Assert.Equal("plants", EventSystem.current.currentSelectedGameObject.name);
    }

    [Fact]
    public void J06_StartPausesAndResumesAndExitQuits()
    {
        Game.Start();
        string screen = Game.Play("wait 1\npress Start\nscreen");
        Assert.Contains("MainCanvas/PauseMenu/continue/Text: \"continue\"", screen);
        // While paused the time scale is 0, and the same clock line is still on screen 10 frames
        // later.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("continue", EventSystem.current.currentSelectedGameObject.name);
        string clock = Array.Find(screen.Split('\n'), line => line.StartsWith("MainCanvas/Clock"));
        Assert.Contains(clock, Game.Play("wait 10\nscreen"));

        // A second Start press resumes: the time scale is back to 1 and the clock has moved on.
        screen = Game.Play("press Start\nwait 1\nscreen");
        Assert.DoesNotContain("PauseMenu", screen);
        Assert.Equal(1f, Time.timeScale);
        Assert.DoesNotContain(clock, screen);

        // The continue button also resumes the game, and the exit button sets Host.quit.
        Game.Play("press Start\nclick continue");
        Assert.Null(GameObject.Find("PauseMenu"));
        Assert.Equal(1f, Time.timeScale);

        Game.Play("press Start\nclick exit");
        Assert.True(Host.quit);
    }

    // The pi menu's angle branches: up, right, down and left pick tool1..tool4 of the tool menu
    // (water, shovel, terrainPack, builder), each from both quadrants of the angle it spans;
    // no direction points up; AButton or the mouse button picks.
    [Theory]
    [InlineData("0", "1", "AButton", Tools.water)]
    [InlineData("-0.6", "1", "AButton", Tools.water)]
    [InlineData("0", "0", "AButton", Tools.water)]
    [InlineData("1", "0", "AButton", Tools.shovel)]
    [InlineData("1", "-0.3", "AButton", Tools.shovel)]
    [InlineData("0", "-1", "AButton", Tools.terrainPack)]
    [InlineData("-0.6", "-1", "Mouse0", Tools.terrainPack)]
    [InlineData("-1", "0", "AButton", Tools.builder)]
    [InlineData("-1", "-0.3", "AButton", Tools.builder)]
    public void PiMenu_DirectionPicksSlot(string horizontal, string vertical, string pickButton, Tools expected)
    {
        // Each case opens the tool menu with XButton, points with the axes and picks. The chosen
        // tool ends up in Cursor.selectTool and the menu closes.
        Game.Start();
        Game.Play("wait 1");
        Pick("XButton", horizontal, vertical, pickButton);
        Assert.Equal(expected, Game.Find<Cursor>("Cursor").selectTool);
        Assert.Null(GameObject.Find("ToolMenu"));
    }

    // Without a controller the direction is from the menu's arrow to the mouse.
    [Fact]
    public void PiMenu_MousePointsFromArrowWithoutController()
    {
        Game.Start();
        // With controllerOn false, the mouse at (20, -100) lies mostly below the arrow, so it
        // points down and picks terrainPack.
        Game.Find<ButtonExplainer>("MainCamera").controllerOn = false;
        Game.Play("wait 1\nmouse 20 -100");
        Pick("XButton", "0", "0", "Mouse0");
        Assert.Equal(Tools.terrainPack, Game.Find<Cursor>("Cursor").selectTool);
    }

    // One frame of the clock from a set time: minutes roll into hours, hours into days; the day
    // runs from beginnOfDay (6) up to beginnOfNight (20).
    [Theory]
    [InlineData(5, 58, 5, 59, 0, dayTime.isNight)]
    [InlineData(5, 59, 6, 0, 0, dayTime.isDay)]
    [InlineData(19, 59, 20, 0, 0, dayTime.isNight)]
    [InlineData(23, 59, 0, 0, 1, dayTime.isNight)]
    public void Clock_RollsOverAndTurnsAtBoundaries(int hour, int minute, int nextHour, int nextMinute, int days, dayTime condition)
    {
        Game.Start();
        // One frame runs before the fields are set, so the checked frame is exactly one tick from
        // the set time; for 23:59 that tick gives 00:00 and days 1.
        Game.Play("wait 1");
        TimeScript time = Game.Find<TimeScript>("MainCamera");
        time.hours = hour;
        time.minutes = minute;
        Game.Play("wait 1");
        Assert.Equal(nextHour, time.hours);
        Assert.Equal(nextMinute, time.minutes);
        Assert.Equal(days, time.days);
        Assert.Equal(condition, time.dayTimeCondition);
    }
}

/*
 * Drives maker tools through Host frames, using keys and buttons held by Hold, and checks
 * positions, painted ground kinds and the text captured by Log. Hold presses an input, runs the
 * given number of frames and releases it. Log gathers what is written to Console.Error while the
 * Unity logger is on. The copy helpers on TerrainScript and GetCopyOf are called directly, with no
 * frames.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The scene maker's tools: each test builds what the tool needs and drives it with frames.
public class MakerToolTests
{
    [Fact]
    public void J27_TexturePenMovesPaintsGroundAndLogsKind()
    {
        Game.Start();
        GameObject pen = new GameObject("texturePen");
        pen.transform.position = new Vector3(40, 0, 40);
        pen.AddComponent<texturePenScript>();
        TerrainScript terrain = Game.Find<TerrainScript>("Ground");

        Hold("key:W", 10);
        Hold("key:D", 20);
        Hold("key:S", 5);
        Hold("key:A", 5);
        // W and S net 5 frames forward and D and A net 15 sideways, so at 0.1 a frame the pen ends
        // at 40 + 1.5 = 41.5 and 40 + 0.5 = 40.5.
        Assert.Equal(41.5f, pen.transform.position.x, 3);
        Assert.Equal(40.5f, pen.transform.position.z, 3);
        Assert.Equal("grass", terrain.checkTerrain(41.5f, 40.5f));

        Hold("key:J", 1);
        Assert.Equal("ground", terrain.checkTerrain(41.5f, 40.5f));
        // The brush covers more than the pen's own cell: (45, 44) turns to ground while (48, 40)
        // stays grass.
        Assert.Equal("ground", terrain.checkTerrain(45, 44));
        Assert.Equal("grass", terrain.checkTerrain(48, 40));

        string log = Log(() => Hold("key:K", 1));
        Assert.Contains("ground", log.Split(Environment.NewLine));

        // at the terrain's edge the brush paints the part that lies on the map
        pen.transform.position = new Vector3(1, 0, 98);
        Hold("key:J", 1);
        Assert.Equal("ground", terrain.checkTerrain(0, 99));
    }

    [Fact]
    public void J28_TestCursorMovesAndPixelPickerLogsScreenColour()
    {
        Game.Start();
        GameObject testCursor = new GameObject("testCursor");
        testCursor.transform.localScale = new Vector3(3, 1, 3);
        testCursor.AddComponent<Curor2TestScript>();
        testCursor.AddComponent<RaycastPixelcolor>();

        Hold("key:I", 4);
        Hold("key:K", 1);
        Hold("key:J", 2);
        Assert.Equal(new Vector3(-1, 0, 1.5f), testCursor.transform.position);
        Assert.Equal(1f, testCursor.transform.localScale.x);

        Host.SetMouse(100, 200);
        string log = Log(() => Hold("button:XButton", 3));
        // Three frames of XButton move the cursor from x -1 to 0.5, while the pixel picker logs
        // the colour under the mouse.
        Assert.Equal(new Vector3(0.5f, 0, 1.5f), testCursor.transform.position);
        Assert.Contains("Color: RGBA(0.000, 0.000, 0.000, 1.000)", log);
    }

    [Fact]
    public void J28_ShovelCursorSizesToTouchedThingAndScrollMenuCopies()
    {
        Host.Clear();
        GameObject shovel = new GameObject("shovelCursor");
        shovel.AddComponent<BoxCollider>().isTrigger = true;
        // With Cursor disabled, its Update does not run, so the transform checked below is set
        // only by ShovelCursor.
        shovel.AddComponent<Cursor>().enabled = false;
        ShovelCursor sizing = shovel.AddComponent<ShovelCursor>();
        Host.Frame();
        GameObject bush = new GameObject("bush");
        bush.transform.position = new Vector3(1, 0, 0.5f);
        bush.transform.localScale = new Vector3(2, 1, 3);
        bush.AddComponent<BoxCollider>();

        Host.Frame();
        // Touching the bush, which is scaled (2, 1, 3), the shovel takes the scale (3, 1, 3) and
        // the bush's position.
        Assert.Equal(new Vector3(3, 1, 3), shovel.transform.localScale);
        Assert.Equal(new Vector3(1, 0, 0.5f), shovel.transform.position);
        sizing.enabled = false;
        Host.Frame();
        // After ShovelCursor is disabled, one frame brings the scale back to (1, 1, 1).
        Assert.Equal(new Vector3(1, 1, 1), shovel.transform.localScale);

        GameObject row = new GameObject("row");
        scrollMenu menu = new GameObject("menu").AddComponent<scrollMenu>();
        menu.prefab = row;
        menu.numberToCreate = 3;
        Host.Frame();
        // numberToCreate copies of the prefab become children of the menu and get Unity's clone
        // names.
        Assert.Equal(3, menu.transform.childCount);
        Assert.Equal("row(Clone)", menu.transform.GetChild(2).name);
    }

    [Theory]
    [InlineData(0, "dryGround")]
    [InlineData(1, "ground")]
    [InlineData(2, "grass")]
    [InlineData(3, "")]
    public void J28_RayCastMaterialColorReadsGroundKindFromImageMap(int pixel, string kind)
    {
        Host.Clear();
        GameObject ground = new GameObject("Ground");
        ground.tag = "Ground";
        ground.transform.localScale = new Vector3(1024, 1, 1024);
        ground.AddComponent<MeshCollider>();
        ground.AddComponent<MeshRenderer>().material = new Material { mainTexture = new Texture2D(1, 1) };
        RayCastMaterialColor reader = ground.AddComponent<RayCastMaterialColor>();
        // With colors empty, only imageMap decides the kind. The fourth pixel matches no kind, so
        // checkTerrain returns an empty string for it.
        reader.colors = new Color[0];
        reader.imageMap = new Texture2D(4, 1);
        reader.imageMap.SetPixels32(new[]
        {
            new Color32(0, 0, 0, 255), new Color32(123, 81, 44, 255), new Color32(0, 193, 40, 255), new Color32(0, 0, 255, 255)
        });
        Host.Frame();

        // the map runs backwards from the ground's far corner: x 512 - pixel - 0.5 reads that pixel
        Assert.Equal(kind, reader.checkTerrain(512 - pixel - 0.5f, 100));
    }

    [Fact]
    public void J28_GetCopyOfCopiesAComponentOnlyOfTheSameType()
    {
        Host.Clear();
        scrollMenu source = new GameObject("source").AddComponent<scrollMenu>();
        source.numberToCreate = 7;
        source.prefab = new GameObject("row");
        GameObject target = new GameObject("target");
        scrollMenu copy = target.AddComponent<scrollMenu>();

        // GetCopyOf returns the component it is called on, now holding the source's field values.
        // The prefab reference is shared, not cloned, and the copy stays on its own object.
        Assert.Same(copy, copy.GetCopyOf(source));
        Assert.Equal(7, copy.numberToCreate);
        Assert.Same(source.prefab, copy.prefab);
        Assert.Same(target, copy.gameObject);

        Component asComponent = target.AddComponent<testScriptMethod>();
        // Called through Component with a source of another type, it returns null and logs both
        // type names.
        string log = Log(() => Assert.Null(asComponent.GetCopyOf<Component>(source)));
        Assert.Contains("The type \"testScriptMethod", log);
        Assert.Contains("does not match the type \"scrollMenu", log);
    }

    [Serializable]
    class Bed
    {
        public string plant;
        public int[] water;
        public Bed next;
        public List<string> notes = new List<string>();
    }

    [Fact]
    public void J28_CloneAndDeepCopyCopyValues()
    {
        Bed bed = new Bed { plant = "daisy", water = new[] { 1, 2 }, next = new Bed { plant = "carrot" } };
        bed.notes.Add("sunny");

        Bed cloned = TerrainScript.Clone(bed);
        Assert.NotSame(bed.next, cloned.next);
        Assert.Equal("carrot", cloned.next.plant);
        Assert.Equal(new[] { 1, 2 }, cloned.water);

        Bed copied = (Bed)TerrainScript.DeepCopy(bed);
        Assert.Equal("daisy", copied.plant);
        Assert.NotSame(bed.water, copied.water);
        Assert.Equal(new[] { 1, 2 }, copied.water);
        Assert.NotSame(bed.next, copied.next);
        Assert.Equal("carrot", copied.next.plant);
        // The nested Bed's notes are its own new empty list, while the outer list is copied as a
        // new list with its one entry.
        Assert.Empty(copied.next.notes);
        Assert.NotSame(bed.notes, copied.notes);
        Assert.Equal(new[] { "sunny" }, copied.notes);

        // DeepCopy keeps null array entries, returns a string as the same instance, and maps null
        // to null.
        string[] names = (string[])TerrainScript.DeepCopy(new[] { "a", null });
        Assert.Equal(new[] { "a", null }, names);
        Assert.Same("text", TerrainScript.DeepCopy("text"));
        Assert.Null(TerrainScript.DeepCopy(null));
    }

    [Fact]
    public void J28_TestMethodAndPlanedetectorLog()
    {
        Host.Clear();
        GameObject plane = new GameObject("plane");
        plane.AddComponent<Planedetector>();
        testScriptMethod method = plane.AddComponent<testScriptMethod>();

        string log = Log(() => { method.test(); Host.Frame(); });
        // The call and the following frame write exactly these two lines, in this order, and
        // nothing else.
        Assert.Equal(new[] { "kj,", "Null" }, log.Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
    }

    static void Hold(string id, int frames)
    {
        // The name is the text after the first colon. An id without a colon keeps all of its text,
        // because IndexOf gives -1 and adding 1 starts the substring at 0.
        string name = id.Substring(id.IndexOf(':') + 1);
        Action<bool> set = id.StartsWith("key:") ? down => Host.SetKey(name, down) : down => Host.SetButton(name, down);
        set(true);
        for (int i = 0; i < frames; i++)
        {
            Host.Frame();
        }
        set(false);
    }

    // Runs the action with the log on and returns what it wrote.
    static string Log(Action action)
    {
        TextWriter error = Console.Error;
        StringWriter log = new StringWriter();
        // While the action runs, Console.Error goes to the StringWriter. The finally block
        // switches the logger off and restores the old writer, even when an assertion inside the
        // action throws.
        Console.SetError(log);
        Debug.unityLogger.logEnabled = true;
        try
        {
            action();
        }
        finally
        {
            Debug.unityLogger.logEnabled = false;
            Console.SetError(error);
        }
        return log.ToString();
    }
}

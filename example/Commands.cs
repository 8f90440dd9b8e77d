/*
 * Interprets one text command per line and turns it into the engine's input and frames, or into a
 * text picture of the game. Run drops anything after a '#', splits the rest into words and
 * dispatches on the first word. Commands that change input only take effect at the next
 * Host.Frame, because Input copies what is held once per frame. Run returns null when there is
 * nothing to print, and Program writes any other result as is. Screen lists three things in order:
 * the active elements under MainCanvas, then the tagged or prefab-made objects, then the cursor.
 */
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

// The command language of the start: each line drives the input and the frames, `screen` prints
// what a player would see as text.
public static class Commands
{
    public static string Run(string line)
    {
        // Everything from the first '#' on is dropped, so a line holding only "# note" ends up
        // with no words and returns null.
        int comment = line.IndexOf('#');
        if (comment >= 0)
        {
            line = line.Substring(0, comment);
        }
        // Null separators split on any whitespace, and RemoveEmptyEntries drops the gaps, so "
        // press   A" gives the two words "press" and "A". A command that is missing its argument
        // throws IndexOutOfRangeException, which Run does not catch.
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return null;
        }
        switch (words[0])
        {
            case "press":
                // The button is held for one frame and released for the next. GetButtonDown is
                // true in the first frame and GetButtonUp in the second, because each frame
                // compares what is held now with what was held in the frame before.
                SetButton(words[1], true);
                Host.Frame();
                SetButton(words[1], false);
                Host.Frame();
                break;
            case "hold":
                // hold and release only change what the host holds. Input sees the change at the
                // next frame, run by wait, press, key or click.
                SetButton(words[1], true);
                break;
            case "release":
                SetButton(words[1], false);
                break;
            case "key":
                Host.SetKey(words[1], true);
                Host.Frame();
                Host.SetKey(words[1], false);
                Host.Frame();
                break;
            case "axis":
                // The invariant culture makes "0.5" parse the same whatever the machine's locale
                // is.
                Host.SetAxis(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
                break;
            case "mouse":
                Host.SetMouse(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
                break;
            case "click":
                // The optional third word picks the n-th match, so "click Ok 2" clicks the second
                // active Ok button. Click's result is not used, so the frame runs even when no
                // button matched.
                Click(words[1], words.Length > 2 ? int.Parse(words[2]) : 1);
                Host.Frame();
                break;
            case "wait":
                // Runs up to N frames and stops early once Host.quit is set. "wait 0" or a
                // negative count runs none.
                for (int i = int.Parse(words[1]); i > 0 && !Host.quit; i--)
                {
                    Host.Frame();
                }
                break;
            case "screen":
                return Screen();
            default:
                return "unknown command: " + words[0] + "\n";
        }
        return null;
    }

    // Mouse0..Mouse2 are the mouse buttons, every other name a button of the controller.
    static void SetButton(string name, bool down)
    {
        // "Mouse1" becomes mouse button 1 through Substring(5). A name such as "MouseX" makes
        // int.Parse throw a FormatException.
        if (name.StartsWith("Mouse"))
        {
            Host.SetMouseButton(int.Parse(name.Substring(5)), down);
        }
        else
        {
            Host.SetButton(name, down);
        }
    }

    // The pointer clicks the n-th active button of that name (the first is 1), in the order `screen` lists them,
    // as the event system would.
    public static bool Click(string name, int n = 1)
    {
        foreach (Button button in GameObject.Find("MainCanvas").GetComponentsInChildren<Button>())
        {
            // Only active buttons with the given name count down n. With n = 2, the first match
            // brings n to 1 and the second to 0, and that one is clicked. With n = 0, n never
            // reaches 0, so nothing is clicked and the method returns false.
            if (button.gameObject.name == name && button.gameObject.activeInHierarchy && --n == 0)
            {
                button.onClick.Invoke();
                return true;
            }
        }
        return false;
    }

    public static string Screen()
    {
        var screen = new StringBuilder();
        GameObject canvas = GameObject.Find("MainCanvas");
        foreach (Transform element in canvas.GetComponentsInChildren<Transform>())
        {
            if (!element.gameObject.activeInHierarchy)
            {
                continue;
            }
            // One element can give up to three lines, one each for Text, Slider and an enabled
            // Image, in that order. For example, a Title under Panel prints
            // MainCanvas/Panel/Title: "Hello".
            Text text = element.GetComponent<Text>();
            if (text != null)
            {
                screen.Append(PathOf(element)).Append(": \"").Append(text.text).Append("\"\n");
            }
            Slider slider = element.GetComponent<Slider>();
            if (slider != null)
            {
                screen.Append(PathOf(element)).Append(": ").Append(slider.value.ToString("0.00", CultureInfo.InvariantCulture)).Append('\n');
            }
            Image image = element.GetComponent<Image>();
            if (image != null && image.enabled)
            {
                // An Image with no sprite prints empty brackets "[]".
                screen.Append(PathOf(element)).Append(": [").Append(image.sprite != null ? image.sprite.name : "").Append("]\n");
            }
        }
        foreach (Transform thing in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            GameObject obj = thing.gameObject;
            rootPrefabProperties properties = obj.GetComponent<rootPrefabProperties>();
            // Only objects that carry rootPrefabProperties or are tagged Animal or Character are
            // listed. A listed object without rootPrefabProperties shows "-" in place of its
            // prefab name.
            if (properties == null && obj.tag != "Animal" && obj.tag != "Character")
            {
                continue;
            }
            screen.Append(obj.name).Append(" (").Append(obj.tag).Append(") ").Append(properties != null ? properties.prefabName : "-")
                .Append(" at ").Append(Position(obj.transform));
            if (obj.GetComponent<AnimalScript>() != null)
            {
                // An enabled AnimalScript marks the animal as resident, and a disabled one as
                // wild.
                screen.Append(obj.GetComponent<AnimalScript>().enabled ? " resident" : " wild");
            }
            screen.Append('\n');
        }
        GameObject cursor = GameObject.Find("Cursor");
        // Needs an object named Cursor that carries both HandCursor and Cursor. The carried object
        // shows only while objectTaken is true.
        HandCursor hand = cursor.GetComponent<HandCursor>();
        screen.Append("cursor at ").Append(Position(cursor.transform)).Append(" tool ").Append(cursor.GetComponent<Cursor>().selectTool)
            .Append(" follows ").Append(NameOf(hand.cursorFollowObject))
            .Append(" carries ").Append(hand.objectTaken ? NameOf(hand.takenObject) : "-").Append('\n');
        return screen.ToString();
    }

    static string NameOf(GameObject obj)
    {
        return obj != null ? obj.name : "-";
    }

    static string Position(Transform transform)
    {
        // Only x and z are printed, with one decimal each, so (1.24, 0, -3) becomes "1.2 -3.0" and
        // the height is left out.
        return transform.position.x.ToString("0.0", CultureInfo.InvariantCulture) + " " + transform.position.z.ToString("0.0", CultureInfo.InvariantCulture);
    }

    static string PathOf(Transform element)
    {
        // Prepends one parent name per step up the hierarchy, so Title under Panel under
        // MainCanvas gives "MainCanvas/Panel/Title".
        string path = element.name;
        for (Transform parent = element.parent; parent != null; parent = parent.parent)
        {
            path = parent.name + "/" + path;
        }
        return path;
    }
}

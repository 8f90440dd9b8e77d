using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the example's garden scene and drives it with the example's commands, as a player would.
static class Game
{
    public static void Start()
    {
        GardenScene.Build();
        // Logging stays off so tests print nothing. MakerToolTests.Log turns it on only while it
        // captures.
        Debug.unityLogger.logEnabled = false;
    }

    // Runs the commands, one a line; returns the last screen printed.
    public static string Play(string commands)
    {
        string screen = null;
        foreach (string line in commands.Split('\n'))
        {
            // A command that prints nothing gives null, so the last printed screen is kept.
            screen = Commands.Run(line) ?? screen;
        }
        return screen;
    }

    public static T Find<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }
}

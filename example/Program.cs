using System;
using UnityEngine;

// The start of the game: does the engine's part. Builds the garden scene and runs its frames
// from commands read on standard input, one a line (see README).
public static class Program
{
    public static int Main(string[] args)
    {
        Debug.unityLogger.logEnabled = Array.IndexOf(args, "--log") >= 0;
        GardenScene.Build();
        string line;
        while (!Host.quit && (line = Console.ReadLine()) != null)
        {
            string output = Commands.Run(line);
            if (output != null)
            {
                Console.Write(output);
            }
        }
        return 0;
    }
}

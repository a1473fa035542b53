using System;
using UnityEngine;

/// <summary>
/// The start: the engine's part. It opens the main menu, then takes one command a line on standard
/// input and runs a frame after each.
/// </summary>
public static class Program
{
    public static int Main()
    {
        Commands.Start();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string output = Commands.Run(line);
            if (output.Length > 0)
                Console.WriteLine(output);
        }
        return 0;
    }
}

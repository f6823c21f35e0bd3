using System;
using UnityEngine;

// The host's part: builds the scenes, runs frames and turns typed commands into input.
public static class Program
{
    public static void Main()
    {
        Host.Start();
        string line;
        while (!Application.quit && (line = Console.ReadLine()) != null)
        {
            Host.Run(line);
        }
    }
}

using System;
using UnityEngine;

// The Unity player: starts the game, then plays the commands read from standard input.
public static class Program
{
    public static void Main()
    {
        Host.Start();
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            if (!Host.Execute(line, Console.Out)) break;
        }
    }
}

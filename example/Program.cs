// The start of the game: the host builds the loading scene, then reads one command a line
// (swipe, tap, back, wait, pause, resume, quit) and prints the screen after each.
using System;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        Host.Start();
        Console.Write(Host.Screen());
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Host.Command(line);
            Console.Write(Host.Screen());
        }
        return 0;
    }
}

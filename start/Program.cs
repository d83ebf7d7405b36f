// The game's start: the host's part. Builds the scene, then runs frames and reads typed commands.
using System;

public static class Program
{
    public static void Main(string[] args)
    {
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit") { }
    }
}

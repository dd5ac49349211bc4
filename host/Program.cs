// The start: registers the game's scenes and prefabs, loads Login and runs frames, reading the
// player's input from standard input, one command a line (see Host.Execute).
using System;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        Host.Setup(Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://127.0.0.1:8080/");
        // GAME_SCENE starts in a test scene instead of Login (Drawing, which nothing in the game loads).
        Host.Start(Environment.GetEnvironmentVariable("GAME_SCENE") is string scene && scene != "" ? scene : "Login");
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "quit") break;
            string output = Host.Execute(line);
            if (output != "") Console.WriteLine(output);
        }
        return 0;
    }
}

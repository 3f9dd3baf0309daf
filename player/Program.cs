using System;
using System.IO;
using UnityEngine;

namespace GamePlayer
{
    /// <summary>
    /// The game's start: does the Unity player's part on the engine stand-in. It loads scene 0,
    /// runs frames, takes one command a line from standard input and prints the screen after each.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Engine.Logged += line => Console.WriteLine("  * " + line);
            PlayerPrefs.UseFile(Path.Combine(Directory.GetCurrentDirectory(), "playerprefs.json"));
            Scenes.Start();
            Engine.Run(Commands.Settle);
            Console.Write(Commands.Screen());
            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length == 0) continue;
                Console.WriteLine("> " + line);
                string answer = Commands.Execute(line);
                if (answer != null) Console.WriteLine(answer);
                Console.Write(Commands.Screen());
            }
            // As Unity does when the application ends.
            PlayerPrefs.Save();
        }
    }
}

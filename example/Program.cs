// The host's part: builds a named scene as that Unity scene would hold it, plays frames with the user's
// actions for that scene, follows the scene loads the scripts ask for, and prints what the screen shows.
// Usage: dotnet run --project example -- <scene>
using System;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            if (args.Length == 0)
            {
                Console.WriteLine("usage: dotnet run --project example -- <scene>");
                Console.WriteLine("scenes: " + string.Join(", ", Game.Scenes()));
                return 1;
            }
            string scene = string.Join(" ", args);
            Host.echo = true;
            Game.Start(scene);
            Game.Play(scene);
            Game.Show();
            return 0;
        }
    }
}

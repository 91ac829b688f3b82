// The start: Unity's player loop for the game, on a save folder: dotnet run --project host -- <save folder> [seconds]
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        string save = args.Length > 0 ? args[0] : "save";
        float seconds = args.Length > 1 ? float.Parse(args[1], CultureInfo.InvariantCulture) : 5;
        Boot.Start(save);
        for (float t = 0; t < seconds; t += 1 / 30f)
        {
            EngineHost.Frame(1 / 30f);
        }
        // what the player sees now: the shown windows and mission, topmost last
        Transform root = UIRoot.Instance.transform;
        for (int i = 0; i < root.childCount; i++)
        {
            if (root.GetChild(i).gameObject.activeSelf)
            {
                Console.WriteLine("shown: " + root.GetChild(i).name);
            }
        }
        Console.WriteLine("Game ran " + seconds + " s; save folder: " + System.IO.Path.GetFullPath(save));
    }
}

// The start: Unity's player loop for the game, on a save folder:
//   dotnet run --project host -- <save folder> [seconds] [Window_X.Btn_Y ...]
// runs the given game time, then presses each named window button in turn (as a player's click), running the same
// time after each, and prints what is shown.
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
        Run(seconds);
        for (int i = 2; i < args.Length; i++)
        {
            string[] press = args[i].Split('.');
            WindowName name = (WindowName)Enum.Parse(typeof(WindowName), press[0]);
            WindowBase window = WindowManager.Instance.GetWindow<WindowBase>(name);
            Console.WriteLine("press: " + args[i]);
            window.GetType().GetMethod(press[1], Type.EmptyTypes).Invoke(window, null);
            Run(seconds);
        }
        Console.WriteLine("Game ran; save folder: " + System.IO.Path.GetFullPath(save));
    }

    static void Run(float seconds)
    {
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
    }
}

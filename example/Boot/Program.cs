// Boot example: plays Unity's part for the game's start. It builds the boot scene in code (BootScene), then runs it
// from standard input: a line that is a number runs that many simulated seconds, any other line taps the active
// GameObject of that name (OnPress(true), OnPress(false), OnClick, as NGUI sends them). With no input it runs ten
// seconds. It ends with OnApplicationQuit, and prints the log and every screen change.
// Usage: dotnet run --project example/Boot -- [save folder]   (a second run continues the first)
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

static class Program
{
    static void Main(string[] args)
    {
        Application.persistentDataPath = Path.GetFullPath(args.Length > 0 ? args[0] : "bootsave");
        BootScene.Build();
        var screens = BootScene.screens;
        screens.stateChanged += (sender, e) => Console.WriteLine("== screen: " + (e.from ?? "(none)") + " -> " + e.to);

        var input = Console.IsInputRedirected ? Console.In : TextReader.Null;
        var any = false;
        for (string line; (line = input.ReadLine()) != null; any = true)
        {
            line = line.Trim();
            if (float.TryParse(line, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds))
            {
                EngineHost.Run(seconds);
                continue;
            }
            var target = GameObject.Find(line);
            Console.WriteLine("== tap: " + line + (target ? "" : " (no such active object)"));
            if (!target) continue;
            target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            EngineHost.Step();
        }
        if (!any) EngineHost.Run(10f);
        EngineHost.SendApplicationQuit();

        Console.WriteLine("== after " + Time.time.ToString("0.0") + " s: screen " + screens.currentStateName
            + ", tutorial phase " + BootScene.phases.currentStateName + ", hero " + Linker.Get<HeroManager>().hero.stateManager.currentStateName + " at level " + Models.Get<HeroModel>().level
            + ", enemies " + Linker.Get<EnemyManager>().enemies.Count + ", dialogs [" + string.Join(", ", Linker.Get<DialogRoot>().transform.Cast<Transform>().Select(t => t.name))
            + "], save folder " + Application.persistentDataPath);
    }
}

// Runs the game as the host does, in this process: each test first puts back a new run's state.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// unsafe only for the function pointer that reruns type initializers.
/// </summary>
public static unsafe class Game
{
    // The scripts keep their state in statics, as they last for the app's run: a new run finds them as first set.
    public static void reset(bool keepPrefs = false)
    {
        // restart passes keepPrefs so a new run finds what the last one saved.
        if (!keepPrefs) System.IO.File.Delete(System.IO.Path.Combine(AppContext.BaseDirectory, "PlayerPrefs"));
        Engine.reset();
        Android.Phone.reset();
        foreach (Type type in typeof(MainMenu).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
        {
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            // Reflection runs a type initializer only once: its body is called directly to set the fields again.
            if (type.TypeInitializer != null) ((delegate*<void>)type.TypeInitializer.MethodHandle.GetFunctionPointer())();
        }
    }

    // A new run of the game that finds the prefs the last one saved.
    public static string restart()
    {
        reset(true);
        Host.start();
        return run("wait 0.1");
    }

    public static string today = "time_" + DateTime.Now.Month + "_" + DateTime.Now.Day;

    // A new run of the game, its menu scene started; prefs are set first, as an earlier run left them.
    public static string start(params object[] prefs)
    {
        reset();
        // prefs come as name, value pairs: ints go to SetInt, anything else is cast to string, and
        // an odd count throws.
        for (int i = 0; i < prefs.Length; i += 2)
        {
            if (prefs[i + 1] is int) PlayerPrefs.SetInt((string)prefs[i], (int)prefs[i + 1]);
            else PlayerPrefs.SetString((string)prefs[i], (string)prefs[i + 1]);
        }
        Host.start();
        return run("wait 0.1");
    }

    // A new run up to the main menu, today's gift already taken.
    public static string mainMenu(params object[] prefs)
    {
        start(prefs.Concat(new object[] { today, 1 }).ToArray());
        return run("wait 5.5");
    }

    // The main menu, then era 1's levels.
    public static string eraOne(params object[] prefs)
    {
        mainMenu(prefs);
        return run("press Buttons/playbg", "wait 1", "press Worlds/era_1", "wait 1.5");
    }

    // The click on level n's button in the level selection.
    public static string levelButton(int n)
    {
        // Six buttons a row, 160 px apart from x 240, rows 108 px apart from y 212: level 1 gives
        // 240 212, level 8 gives 400 320.
        return "click " + (((n - 1) % 6) * 160 + 240) + " " + (((n - 1) / 6) * 108 + 212);
    }

    // Era pack b0 in place where MainMenu looks for it, downloaded before.
    public static string pack0 = "/storage/sdcard0/Android/obb/com.melrotia.traincrisis.mm/main.57.com.melrotia.traincrisis_b0.obb";

    public static void withPack0(Action test)
    {
        // WriteAllText creates no folders, so the directory comes first.
        System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(pack0));
        System.IO.File.WriteAllText(pack0, "era pack");
        // The pack is deleted even when the test fails, so other tests find none.
        try { test(); }
        finally { System.IO.File.Delete(pack0); }
    }

    // A new run entering a level straight from the menu, as MainMenu.loadLevel does.
    public static string level(int world, int level, params object[] prefs)
    {
        start(prefs);
        // Set after start, whose reset clears these statics.
        MainMenu.world_unlocked = true;
        MainMenu.currentWorld = world;
        MainMenu.currentLevel = level;
        MainMenu.loadLevel();
        return run("wait 0.1");
    }

    public static string run(params string[] commands)
    {
        // An "error " in the output of any command fails the test.
        string output = string.Concat(commands.Select(Host.run));
        Assert.DoesNotContain("error ", output);
        return output;
    }

    public static WorldUpdater world() { return GameObject.Find("Main Camera").GetComponent<WorldUpdater>(); }

    public static TrainMovement train(string name) { return Engine.objects.Find(o => o.name == name).GetComponent<TrainMovement>(); }

    public static string screen() { return Host.run("show"); }

    public static int coins() { return LevelSelection.coins_manager.GetPoints(); }
}

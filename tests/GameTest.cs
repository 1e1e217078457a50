using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from empty PlayerPrefs and no objects, builds its scene with the example's
/// builders, drives it with the example's commands, and reads the objects and what is printed.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    readonly CultureInfo culture = CultureInfo.CurrentUICulture;

    protected GameTest()
    {
        Console.SetOut(output);
        CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
        foreach (UnityEngine.Object go in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
        {
            UnityEngine.Object.Destroy(go);
        }
        Engine.Frame();
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(1);
        AndroidJavaObject.onDevice = true;
        Application.hasQuit = false;
        Scenes.Register();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        CultureInfo.CurrentUICulture = culture;
    }

    protected static void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Commands.Run(line);
        }
    }

    protected static GameObject Find(string name)
    {
        return GameObject.Find(name);
    }

    /// <summary>
    /// The live objects of that name, oldest first.
    /// </summary>
    protected static List<GameObject> All(string name)
    {
        return UnityEngine.Object.FindObjectsOfType(typeof(GameObject)).Cast<GameObject>().Where(go => go.name == name).ToList();
    }

    /// <summary>
    /// Taps once and waits for the fireman to climb.
    /// </summary>
    protected static void Place(int blocks)
    {
        for (int i = 0; i < blocks; i++)
        {
            Run("tap", "wait 2");
        }
    }

    protected int Count(string printed)
    {
        return output.ToString().Split('\n').Count(line => line.TrimEnd() == printed);
    }

    protected static string Text(string name)
    {
        return Find(name).GetComponent<UnityEngine.UI.Text>().text;
    }
}

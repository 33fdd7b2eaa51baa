using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program as its README does and plays it with typed commands; what it prints is kept.
/// </summary>
public static class Play
{
    public static string Prefs;
    public static StringWriter Output;

    /// <summary>
    /// A fresh start on a new PlayerPrefs file, or a restart on the given one.
    /// </summary>
    public static void Start(string prefs = null)
    {
        Prefs = prefs ?? Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
        Output = new StringWriter();
        Host.Out = Output;
        Program.Start(Prefs);
    }

    public static void Do(params string[] commands)
    {
        foreach (var command in commands) Program.Command(command);
    }

    /// <summary>
    /// The printed lines since the last call.
    /// </summary>
    public static string Printed()
    {
        var text = Output.ToString();
        Output.GetStringBuilder().Clear();
        return text;
    }

    public static GameObject Find(string name)
    {
        return Host.Find(name);
    }

    public static T Get<T>(string name)
    {
        return Host.Find(name).GetComponent<T>();
    }

    public static GameObject[] All(string name)
    {
        return Host.FindAll(name).ToArray();
    }

    public static int Count(string text, string line)
    {
        return Regex.Matches(text, Regex.Escape(line)).Count;
    }

    /// <summary>
    /// Places a copy of a prefab as the scripts do.
    /// </summary>
    public static GameObject Spawn(UnityEngine.Object prefab, float x, float y)
    {
        return (GameObject)UnityEngine.Object.Instantiate(prefab, new Vector3(x, y, 0f), Quaternion.identity);
    }

    /// <summary>
    /// From the main menu into level 1.
    /// </summary>
    public static void ToLevel1()
    {
        Start();
        Do("click PlayButton", "wait 0.1", "click level1", "wait 0.5");
        Printed();
    }
}

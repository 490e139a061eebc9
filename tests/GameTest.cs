/*
 * Gives each test a freshly booted game and a buffer of what it prints; parallel runs are turned
 * off because the console, scene objects and saved values are shared statics. Dispose puts the
 * console back, clears the paid store and fails the test if the output contains "Exception". Tests
 * send host commands through play and read state through name lookups.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game afresh through the example's host, on the engine stand-in.
public abstract class GameTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        Console.SetOut(output);
        // These static flags outlive a test, so they are cleared before boot sets them again.
        AdController.AdsPreloaded = AdController.InterstitialLoaded = AdController.InterstitialShown = false;
        Game.boot();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        StoreController.paid = false;
        Assert.DoesNotContain("Exception", output.ToString());
    }

    // All the game printed since it started.
    protected string log { get { return output.ToString(); } }

    // What the game printed while the commands ran.
    protected string play(params string[] commands)
    {
        // Skips everything printed earlier, such as the boot log.
        int from = output.ToString().Length;
        foreach (string command in commands) Game.command(command);
        return output.ToString().Substring(from);
    }

    protected static int count(string text, string part)
    {
        // Split gives one more piece than there are matches: "a-b-c" split on "-" gives 3 pieces,
        // so 2.
        return text.Split(part).Length - 1;
    }

    protected static string scene { get { return SceneManager.GetActiveScene().name; } }

    protected static GameObject find(string name) { return GameObject.Find(name); }

    protected static string at(string name) { return find(name).transform.position.ToString(); }

    /// <summary>
    /// Reads the Board's children as a grid four wide in row order: row 2, column 1 is child 2*4+1
    /// = 9.
    /// </summary>
    protected static string cell(int row, int column) { return find("Board").transform.GetChild(row * 4 + column).position.ToString(); }

    protected static int hints { get { return PlayerPrefs.GetInt("Hints"); } }

    protected void beginnerPuzzle(int n)
    {
        play("tap Play loadDifficultyLevelSelectionScene", "tap Beginner loadBeginnerLevelSelectionScene", "tap Levels loadBeginnerPuzzleScene " + n);
    }

    // The filled stars of the result.
    protected static int stars()
    {
        return find("Stars").transform.Cast<Transform>().Count(star => star.GetChild(0).gameObject.activeSelf);
    }
}

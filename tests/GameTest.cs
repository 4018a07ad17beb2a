using System;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game as the example does, from PlayerPrefs.DeleteAll, and plays it with the example's commands.
public abstract class GameTest : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        Console.SetOut(output);
        // Saved progress and the static level flags outlive a test, which is why parallel runs are
        // disabled; clearing them here gives every test a fresh game.
        PlayerPrefs.DeleteAll();
        Host.Reset();
        GameManager.LevelContiue = GameManager.CurrentLevelComplete = GameManager.CurrentLevelFail = false;
        // Payments start declined, so a test that wants a purchase to succeed must approve them
        // itself.
        UnityPurchasing.ApprovePaymentsForTest(false);
        // With this default address the promo download is expected to fail; a test that wants the
        // image sets PromoUrl before calling Start.
        Scenes.PromoUrl = "http://127.0.0.1:9/promo.json";
        Scenes.Install();
    }

    public void Dispose() { Console.SetOut(console); }

    protected string Log { get { return output.ToString(); } }

    // Splash, then GamePlay after its 2 s.
    protected static void Start()
    {
        SceneManager.LoadScene("Splash");
        Host.Step(Player.Frame);
        // 2.1 s clears the 2 s splash delay with a margin, since 1.9 s is still on the splash.
        Play("wait 2.1");
    }

    protected static void Play(params string[] lines)
    {
        foreach (string line in lines) Player.Run(line);
    }

    protected static GameObject Find(string name) { return GameObject.Find(name); }

    protected static bool Active(string name) { return Find(name) != null; }

    protected static string Label(string name) { return Find(name).GetComponent<UnityEngine.UI.Text>().text; }

    protected static T Get<T>(string name) { return Find(name).GetComponent<T>(); }

    // Every ball of level 1 falls: the level is lost 2.5 s later.
    protected static readonly string[] LoseLevel1 = { "fall Ball1", "fall Ball2", "fall Ball3", "wait 2.6" };

    // Every can of the current level falls; the level ends 2.5 s later.
    protected static void Clear(params string[] cans)
    {
        foreach (string can in cans) Play("fall " + can);
        // 2.6 s clears the 2.5 s delay before the level ends.
        Play("wait 2.6");
    }

    protected static void Unlock(int level) { Prefences.SET_LEVEL_ACTIVE(level); }
}

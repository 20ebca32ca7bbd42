using System;
using System.IO;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the player on a fresh engine, its own data folder and a fixed seed, plays it with typed
/// commands as a user would, and ends with no error or exception logged.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Directory.CreateDirectory(DataPath);
        Restart();
    }

    protected static GameManager Game { get { return GameManager.Instance; } }

    /// <summary>Starts the program again, keeping the data folder.</summary>
    protected void Restart()
    {
        Engine.Reset();
        Application.persistentDataPath = DataPath;
        UnityEngine.Random.InitState(7);
        Host.Start();
    }

    /// <summary>Types the commands into the player; each must be understood.</summary>
    protected static void Type(params string[] commands)
    {
        foreach (string command in commands) Assert.Null(Host.Execute(command));
    }

    protected static T Find<T>(string name)
    {
        GameObject go = Engine.Find(name);
        Assert.True(go != null, "no active " + name);
        return go.GetComponent<T>();
    }

    /// <summary>Waits in steps of 0.1 s until the condition holds; fails after the limit.</summary>
    protected static void Until(Func<bool> condition, float seconds = 30f)
    {
        for (float waited = 0; !condition(); waited += 0.1f)
        {
            Assert.True(waited < seconds, "waited " + seconds + " s in vain");
            Type("wait 0.1");
        }
    }

    /// <summary>From the splash to level 1, with the tutorial switched off or left on.</summary>
    protected static void StartGame(bool tutorial)
    {
        Type("wait 7");
        if (!tutorial) Type("click m_TutorialToggle");
        Type("click m_PlayButton", "wait 1.5", "click m_SkipButton");
        Until(() => Game.currentLevel == 1);
        if (tutorial)
        {
            Until(() => Engine.Find("CloseButton") != null);
            Type("wait 0.5", "click CloseButton", "wait 1");
        }
    }

    /// <summary>Codes until a game is done, hitting the enemies that come, then collects it.</summary>
    protected static void Collect()
    {
        for (int i = 0; i < 600; i++)
        {
            GameObject game = Engine.Find("Collectable");
            if (game != null && game.GetComponent<Collider>().enabled)
            {
                Type("wait 1");
                if (Engine.Find("CloseButton") != null) Type("click CloseButton", "wait 1");
                Type("click Collectable", "wait 0.6");
                return;
            }
            string key = Hittable("IdeaFairy") ? "W" : Hittable("ElGlitch") ? "D" : Hittable("Downfish") ? "A" : "S";
            Type("key " + key, key == "S" ? "wait 0.05" : "wait 0.4");
        }
        Assert.Fail("no game was done: " + Host.State());
    }

    /// <summary>Plays the level to its end and waits for the next one.</summary>
    protected static void FinishLevel()
    {
        int level = Game.currentLevel;
        if (Game.IsBossModeActive) Mash();
        else while (Game.gamesCollected < Game.gamesNeeded) Collect();
        Until(() => Game.currentLevel > level);
    }

    /// <summary>Presses each key that the boss prompt shows until the boss is beaten.</summary>
    protected static void Mash()
    {
        for (int i = 0; Game.IsBossModeActive; i++)
        {
            Assert.True(i < 20, "the boss was not beaten");
            Type("wait 0.3");
            Type("key " + Prompt);
        }
    }

    protected static bool Hittable(string enemy)
    {
        GameObject go = Engine.Find(enemy + "(Clone)");
        return go != null && go.GetComponent<Collider>().enabled;
    }

    /// <summary>The label of the CustomButton on that object.</summary>
    protected static TextMeshProUGUI Label(string button) { return Build.Get<TextMeshProUGUI>(Find<CustomButton>(button), "ButtonLabel"); }

    /// <summary>The key prompt that the HUD shows.</summary>
    protected static string Prompt { get { return Find<TextMeshProUGUI>("m_KeyLabel").text; } }

    public virtual void Dispose()
    {
        Directory.Delete(DataPath, true);
        Assert.Equal(0, Engine.ErrorCount);
    }
}

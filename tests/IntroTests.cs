using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class IntroTests : GameTest
{
    [Fact]
    public void TheVoicedIntroPlaysItsSixPartsThenTheCameraDropsAndPlayBegins()
    {
        LongerVoices();
        Type("wait 7", "click m_PlayButton", "wait 1.5");
        Assert.Equal("MainGame", Engine.SceneName);
        Dictionary<string, float> starts = new Dictionary<string, float>();
        Until(() =>
        {
            // Only the first time each voice is heard is recorded, so a voice that plays again
            // cannot move its start time.
            foreach (string voice in Engine.Sounds.Where(s => s.StartsWith("IntroVoice_") && !starts.ContainsKey(s)).ToList())
                starts[voice] = Time.time;
            return Game.IntroComplete;
        }, 60f);
        // This relies on Dictionary keeping insertion order when nothing is removed, so it also
        // checks that the six voices started in order.
        Assert.Equal(new[] { "IntroVoice_01", "IntroVoice_02", "IntroVoice_03", "IntroVoice_04", "IntroVoice_05", "IntroVoice_06" }, starts.Keys);
        // The ranges allow a frame of slack around gaps of about 3 s after the 2 s first voice and
        // about 4 s after the 4 s third voice.
        Assert.InRange(starts["IntroVoice_02"] - starts["IntroVoice_01"], 2.9f, 3.2f);
        Assert.InRange(starts["IntroVoice_04"] - starts["IntroVoice_03"], 3.9f, 4.2f);
        // The intro can complete while play has not begun: level 1 only arrives after the camera
        // drop.
        Assert.Equal(0, Game.currentLevel);
        Type("wait 2.1");
        // After the drop the camera rests near y = -3.
        Assert.InRange(Camera.main.transform.position.y, -3.6f, -2.4f);
        Assert.Equal((1, 50), (Game.currentLevel, Game.currentProgress));
    }

    [Fact]
    public void SkipFadesTheIntroOutAndFinishesASecondLater()
    {
        // The skip comes 3 s into the intro, and completion must land between 0.9 and 1.1 s after
        // it.
        Type("wait 7", "click m_PlayButton", "wait 3", "click m_SkipButton", "wait 0.9");
        Assert.False(Game.IntroComplete);
        Type("wait 0.2");
        Assert.True(Game.IntroComplete);
        Assert.Null(Engine.Find("Intro"));
        Type("wait 2.1");
        Assert.Equal(1, Game.currentLevel);

        // A skip while the outro waits out voice 4 ends the intro once, with no later voice.
        Restart();
        LongerVoices();
        Type("wait 7", "click m_PlayButton");
        Until(() => Engine.Sounds.Contains("IntroVoice_04"));
        Type("wait 4.5", "click m_SkipButton", "wait 1.1");
        Assert.True(Game.IntroComplete);
        // The 8 s wait outlasts the 3.5 s fifth voice, so voice 5 would be heard here if the skip
        // had not ended the sequence.
        Type("wait 8");
        Assert.DoesNotContain("IntroVoice_05", Engine.Sounds);
        Assert.Equal((1, 50), (Game.currentLevel, Game.currentProgress));
    }

    /// <summary>Voices of 2, 3, 4, 5, 3.5 and 2.5 s in place of the player's 1 s ones.</summary>
    private static void LongerVoices()
    {
        float[] lengths = { 2f, 3f, 4f, 5f, 3.5f, 2.5f };
        for (int i = 0; i < 6; i++)
            Engine.AddResource("IntroVoice_0" + (i + 1), AudioClip.Create("IntroVoice_0" + (i + 1), (int)(lengths[i] * 44100), 1, 44100, false));
    }

    [Fact]
    public void TheTutorialLeadsThroughTheFirstFiveLevels()
    {
        StartGame(tutorial: true);
        Assert.Equal("S", Prompt);
        Assert.Equal(1f, Find<CanvasGroup>("ProgressCanvasGroup").alpha);
        // Five S presses take progress from 50 to 100, which finishes the first game.
        Type("key S", "key S", "key S", "key S", "key S", "wait 1");
        Assert.NotNull(Engine.Find("m_GameBoxIntro"));
        Type("click CloseButton", "wait 1", "click Collectable");

        (int level, string modal, string arms)[] steps =
        {
            (2, "m_IdeaFairyIntro", "FlySwatterWhoosh"), (3, "m_ElGlitchIntro", "Woosh"), (4, "m_DownfishIntro", "Steam Hit"), (5, "m_CreepIntro", null),
        };
        foreach (var step in steps)
        {
            Until(() => Game.currentLevel == step.level && Engine.Find("CloseButton") != null, 10f);
            Assert.NotNull(Engine.Find(step.modal));
            Assert.False(Game.TutorialComplete);
            Type("click CloseButton", "wait 0.6");
            // The boss takes every key as a mash, so the arms that its modal opens are tried on level 6.
            if (step.arms != null) Assert.Equal(step.arms, ArmsThatSwing());
            FinishLevel();
        }
        // By level 6 all three arms swing, named in the order of the D, A and W presses.
        Assert.Equal("Woosh Steam Hit FlySwatterWhoosh", ArmsThatSwing());
        Assert.True(Game.TutorialComplete);
    }

    /// <summary>Presses the punch, spray and swat keys and names the arm sounds that played.</summary>
    private static string ArmsThatSwing()
    {
        // Only sounds played after this point are counted.
        int from = Engine.Sounds.Count;
        Type("key D", "wait 0.4", "key A", "wait 0.4", "key W", "wait 0.4");
        return string.Join(" ", Engine.Sounds.Skip(from).Where(s => s == "Woosh" || s == "Steam Hit" || s == "FlySwatterWhoosh"));
    }
}

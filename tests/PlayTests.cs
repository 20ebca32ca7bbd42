/*
 * Plays the core loop through key presses. S codes, while W, D and A hit the IdeaFairy, ElGlitch
 * and Downfish, the same mapping Collect in GameTest uses. FinishLevel brings a test to level 2
 * for the fairy, 3 for ElGlitch, 4 for Downfish and 5 for the boss. The tests then time spawns,
 * wind-ups, decays, boss prompts and the jump scare with waits in game seconds, each game limited
 * by the caps in Until and Mash.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
    /// <summary>
    /// Counts games on active objects only, since FindObjectsOfType skips inactive ones.
    /// </summary>
    private static int Games { get { return Object.FindObjectsOfType<GameCollect>().Length; } }

    [Fact]
    public void EachCodePressAddsTenAndAFinishedGameAppearsAtASpawnPoint()
    {
        StartGame(tutorial: false);
        Type("key S");
        // A level starts at progress 50, as the retry test also expects, and one S press adds 10.
        Assert.Equal(60, Game.currentProgress);
        Type("key S", "key S", "key S", "key S");
        // Four more presses reach 50 + 50 = 100, which finishes a game and puts progress back to
        // 50.
        Assert.Equal(50, Game.currentProgress);
        Vector3 spawned = Engine.Find("GameCollectable(Clone)").transform.position;
        Assert.Contains(spawned.x, new[] { -4f, 0f, 4f });
        Assert.Equal(1, Games);
    }

    [Fact]
    public void TheFirstGameStaysAndLaterOnesDecay()
    {
        StartGame(tutorial: false);
        // Ten presses reach 100 twice, making two games.
        for (int i = 0; i < 10; i++) Type("key S");
        Assert.Equal(2, Games);
        // The second game is gone between 10.5 s and 11.5 s, while the first is still there at
        // 11.5 s.
        Type("wait 10.5");
        Assert.Equal(2, Games);
        Type("wait 1");
        Assert.Equal(1, Games);
    }

    [Fact]
    public void CollectingCountsTheGameAndEnoughOfThemCompleteTheLevel()
    {
        StartGame(tutorial: false);
        Collect();
        Assert.Equal((1, 1, 1), (Game.gamesCollected, Game.gamesNeeded, Game.totalGamesCollected));
        Assert.NotNull(Engine.Find("LevelCompleteModal"));
        Type("wait 5");
        // The level complete modal counts down with three Countdown sounds within 5 s, and level 2
        // then needs two games.
        Assert.Equal(3, Engine.Sounds.Count(s => s == "Countdown"));
        Assert.Equal((2, 0, 2), (Game.currentLevel, Game.gamesCollected, Game.gamesNeeded));
        Assert.Null(Engine.Find("LevelCompleteModal"));
    }

    [Fact]
    public void LevelsNeedOneGameThenTwoUpToLevelSixThenOneMoreEachLevel()
    {
        StartGame(tutorial: false);
        List<int> needed = new List<int>();
        while (Game.currentLevel < 9)
        {
            needed.Add(Game.gamesNeeded);
            FinishLevel();
        }
        // Needs for levels 1 to 8: one game, then two for levels 2 to 6, then three and four.
        // Level 5 is the boss, which FinishLevel mashes, yet its gamesNeeded still reads 2.
        Assert.Equal(new[] { 1, 2, 2, 2, 2, 2, 3, 4 }, needed);
    }

    [Fact]
    public void TheFairyDrainsProgressUntilTheSwatHitsItAndTheNextOneComes()
    {
        StartGame(tutorial: false);
        FinishLevel();
        Until(() => Hittable("IdeaFairy"));
        int progress = Game.currentProgress;
        Type("wait 2");
        // Over 2 s the fairy drains between 5 and 10 progress.
        Assert.InRange(progress - Game.currentProgress, 5, 10);
        // D and A are the other enemies' hits and must not count against the fairy. They are
        // spaced 0.4 s apart, as Collect spaces its hits.
        Type("key D", "wait 0.4", "key A", "wait 0.4");
        Assert.Equal(0, Game.IdeaFairyCount);
        Type("key W", "wait 0.1");
        Assert.Equal(1, Game.IdeaFairyCount);
        Assert.Equal(1, Game.DistractionCount);
        // After the swat, the next fairy must be hittable within 4 s.
        Until(() => Hittable("IdeaFairy"), 4f);
    }

    [Fact]
    public void ElGlitchStopsCodingUntilThePunchAndDownfishFallsToTheSpray()
    {
        StartGame(tutorial: false);
        FinishLevel();
        FinishLevel();
        Until(() => Engine.Find("ElGlitch(Clone)") != null);
        int progress = Game.currentProgress;
        Type("key S");
        // While ElGlitch is out, an S press must not raise progress.
        Assert.True(Game.currentProgress <= progress);
        Until(() => Hittable("ElGlitch"));
        Type("key W", "wait 0.4", "key A", "wait 0.4");
        Assert.Equal(0, Game.ElGlitchCount);
        Type("key D", "wait 0.4");
        Assert.Equal(1, Game.ElGlitchCount);
        progress = Game.currentProgress;
        Type("key S");
        // Once ElGlitch is punched, a press adds the usual 10 again.
        Assert.Equal(progress + 10, Game.currentProgress);

        FinishLevel();
        Until(() => Hittable("Downfish"));
        Type("key W", "wait 0.4", "key D", "wait 0.4");
        Assert.Equal(0, Game.DownfishCount);
        Type("key A", "wait 0.4");
        // The distraction count is read between the two A presses, and the second press must not
        // change it.
        int distractions = Game.DistractionCount;
        Type("key A", "wait 0.1");
        Assert.Equal((1, distractions), (Game.DownfishCount, Game.DistractionCount));
    }

    [Fact]
    public void AnEnemyHitDuringItsWindUpTakesNoProgress()
    {
        StartGame(tutorial: false);
        FinishLevel();
        Until(() => Engine.Find("IdeaFairy(Clone)") != null);
        while (!Hittable("IdeaFairy")) Type("wait 0.0167");
        int progress = Game.currentProgress;
        // The swat lands in the very frame that the fairy's half-second wind-up ends.
        Type("wait 0.4667", "key W", "wait 1");
        Assert.Equal(1, Game.IdeaFairyCount);
        Assert.Equal(progress, Game.currentProgress);
    }

    [Fact]
    public void TheBossIsBeatenByMashingThePromptedKeyAndThePopGun()
    {
        StartGame(tutorial: false);
        for (int level = 1; level < 5; level++) FinishLevel();
        Assert.True(Game.IsBossModeActive);
        // The boss shows within 1 s of level 5 starting, with progress set to 1 and its own music.
        Until(() => Game.BossFeatureCreep != null, 1f);
        Assert.Equal((1, "FeatureCreepMusic"), (Game.currentProgress, AudioManager.Instance.currentMusicClip));
        float x = Game.BossFeatureCreep.transform.position.x;
        Type("wait 0.5");
        // The boss advances to the right over time.
        Assert.True(Game.BossFeatureCreep.transform.position.x > x);

        string wrong = Prompt == "S" ? "W" : "S";
        Type("key " + wrong, "wait 0.3");
        // A wrong key leaves progress at 1, and the prompted key adds 15, giving 16.
        Assert.Equal(1, Game.currentProgress);
        Type("key " + Prompt, "wait 0.3");
        Assert.Equal(16, Game.currentProgress);
        Type("key " + (Prompt == "S" ? "W" : "S"), "wait 0.3");
        // A wrong key after a right one drops progress back to 1, so a miss undoes the mashing.
        Assert.Equal(1, Game.currentProgress);

        Mash();
        Assert.Equal(100, Game.currentProgress);
        Type("wait 3");
        Assert.Contains("PopGunShoot", Engine.Sounds);
        Assert.Equal(1, Game.FeatureCreepCount);
        // After the pop gun beats the boss, level 6 comes within 10 s with the alternate music.
        Until(() => Game.currentLevel == 6, 10f);
        Assert.Equal("GamePlayAlternateMusic", AudioManager.Instance.currentMusicClip);
    }

    [Fact]
    public void TheBossArrivingFirstEndsTheGame()
    {
        StartGame(tutorial: false);
        for (int level = 1; level < 5; level++) FinishLevel();
        // Without mashing, the boss reaches its goal between 9.5 s and 10.5 s into level 5 and
        // ends the run.
        Type("wait 9.5");
        Assert.False(Game.isGameOver);
        Type("wait 1");
        Assert.True(Game.isGameOver);
    }

    [Fact]
    public void TheJumpScareArmsAfterTheSecondBossAndPlaysOnce()
    {
        StartGame(tutorial: false);
        while (Game.currentLevel < 10) FinishLevel();
        Mash();
        Until(() => Game.FeatureCreepCount == 2, 3f);
        // The jump scare arms between 29.5 s and 30.5 s after the second boss is counted, so an
        // earlier click plays nothing.
        Type("wait 29.5", "click JumpScare");
        Assert.DoesNotContain("JumpScare", Engine.Sounds);
        Type("wait 1", "click JumpScare");
        Assert.Contains("JumpScare", Engine.Sounds);
        // The click also unlocks the JumpScare trophy under its achievement number.
        Assert.Contains((int)AchievementConstants.Achievements.JumpScare, GameJolt.API.Trophies.Unlocked);
        Type("wait 40", "click JumpScare");
        // A click 40 s later must not play the jump scare a second time.
        Assert.Single(Engine.Sounds, s => s == "JumpScare");
    }
}

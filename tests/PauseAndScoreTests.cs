/*
 * Checks pausing and the end-of-run score flow. Escape freezes the time scale, the pause menu's
 * options change and store the volumes, and quitting goes through a yes or no confirm. A run that
 * ends after level 1 animates its game over screen, shows the counts, and offers retry and quit.
 * The totals live as JSON in game_data.dat inside the test's data folder. The tests check the
 * file's exact text, read it back after Restart, move older PlayerPrefs totals into it, and ignore
 * a file whose text is not saved data.
 */
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PauseAndScoreTests : GameTest
{
    /// <summary>
    /// Sits in the per-test data folder that Restart keeps, so it outlives a restart.
    /// </summary>
    private string GameDataFile { get { return Path.Combine(DataPath, "game_data.dat"); } }

    [Fact]
    public void PauseStopsGameTimeAndItsMenuSetsTheVolumesAndQuits()
    {
        StartGame(tutorial: false);
        Type("key Escape", "wait 0.5");
        Assert.True(Game.isPaused);
        Assert.Equal(0f, Time.timeScale);
        float time = Time.time;
        // A second Escape resumes, and game time advances again from the frozen value.
        Type("key Escape", "wait 0.5");
        Assert.False(Game.isPaused);
        Assert.Null(Engine.Find("PauseModal"));
        Assert.True(Time.time > time);

        Type("click ResumeButton", "wait 0.5", "click m_OptionsButton", "wait 0.6", "slide m_EffectsVolume 0", "slide m_MusicVolume 0.3");
        // An effects volume of 0 counts as muted.
        Assert.True(AudioManager.Instance.isEffectsMuted);
        Assert.Equal(0.3f, AudioManager.Instance.GetMusicVolume);
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("MusicVolume"));
        // Answering no closes the confirm and stays in the game.
        Type("click m_OptionsBackButton", "wait 0.6", "click m_QuitButton", "wait 0.6", "click m_QuitNoButton", "wait 0.6");
        Assert.Null(Engine.Find("m_QuitCanvasGroup"));
        Assert.Equal("MainGame", Engine.SceneName);
        Type("click m_QuitButton", "wait 0.6", "click m_QuitYesButton");
        Assert.Equal("MainMenu", Engine.SceneName);
        // Quitting from the pause menu must put the time scale back to 1, so the menu does not run
        // frozen.
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void GameOverShowsTheScoresAndRetryStartsAgain()
    {
        StartGame(tutorial: false);
        FinishLevel();
        Until(() => Game.isGameOver);
        // The game over image is a frame animation, so its sprite must change within 0.1 s. The
        // score modal appears between 0.15 s and 0.65 s after game over.
        Type("wait 0.05");
        Image frames = Find<Image>("m_GameOverImage");
        string frame = frames.sprite.name;
        Type("wait 0.1");
        Assert.NotEqual(frame, frames.sprite.name);
        Assert.Null(Engine.Find("m_Modal"));
        Type("wait 0.5");
        Assert.NotNull(Engine.Find("m_Modal"));
        // One game collected in the run, which is also the best and overall total on a fresh data
        // folder.
        Assert.Equal(("1", "1", "1"), (Find<TextMeshProUGUI>("m_GamesCreatedLbl").text,
            Find<TextMeshProUGUI>("m_BestScoreLbl").text, Find<TextMeshProUGUI>("m_OverallScoreLbl").text));
        Assert.Equal("GameOverMusic", AudioManager.Instance.currentMusicClip);

        Type("click m_RetryButton", "wait 2.2");
        Assert.Equal("MainGame", Engine.SceneName);
        // Retry starts over at level 1 with progress 50 and no games counted.
        Assert.Equal((1, 50, 0, false), (Game.currentLevel, Game.currentProgress, Game.totalGamesCollected, Game.isGameOver));
    }

    [Fact]
    public void QuitFromGameOverGoesToTheMainMenu()
    {
        StartGame(tutorial: false);
        FinishLevel();
        Until(() => Game.isGameOver);
        Type("wait 1", "click m_QuitButton", "wait 0.1");
        Assert.Equal("MainMenu", Engine.SceneName);
    }

    [Fact]
    public void TheTotalsAreSavedAsJsonAtGameOverAndReadAtTheNextStart()
    {
        StartGame(tutorial: false);
        FinishLevel();
        Until(() => Game.isGameOver);
        Type("wait 0.1");
        // The exact text pins the key names and the order of the stored totals.
        Assert.Equal("{\"TotalGamesCollected\":1,\"TotalGamesCollectedOverall\":1}", File.ReadAllText(GameDataFile));
        Restart();
        Type("wait 7");
        Assert.Equal((1, 1), (Game.PlayerData.TotalGamesCollected, Game.PlayerData.TotalGamesOverall));
    }

    [Fact]
    public void TheBestRunIsKeptAndTheOverallTotalAddsUp()
    {
        Type("wait 7");
        // The first total is the best run and the second adds to the overall: max(3, 2) = 3 and 3
        // + 2 = 5.
        Game.PlayerData.SaveTotalCollectedGames(3);
        Game.PlayerData.SaveTotalCollectedGames(2);
        Assert.Equal((3, 5), (Game.PlayerData.TotalGamesCollected, Game.PlayerData.TotalGamesOverall));
    }

    [Fact]
    public void TotalsInPlayerPrefsAreMovedIntoTheFileOnce()
    {
        // Older totals are put in PlayerPrefs before the first start, so the start must move them
        // into the file and delete the keys.
        PlayerPrefs.SetInt("TotalGamesCollected", 7);
        PlayerPrefs.SetInt("TotalGamesCollectedOverall", 20);
        PlayerPrefs.Save();
        Type("wait 7");
        Assert.False(PlayerPrefs.HasKey("TotalGamesCollected") || PlayerPrefs.HasKey("TotalGamesCollectedOverall"));
        Assert.Equal("{\"TotalGamesCollected\":7,\"TotalGamesCollectedOverall\":20}", File.ReadAllText(GameDataFile));
        // Saving 1 keeps the best at max(7, 1) = 7 and raises the overall to 21. Since the keys
        // are gone, the restart reads only the file.
        Game.PlayerData.SaveTotalCollectedGames(1);
        Restart();
        Type("wait 7");
        Assert.Equal((7, 21), (Game.PlayerData.TotalGamesCollected, Game.PlayerData.TotalGamesOverall));
    }

    [Fact]
    public void AnUnreadableDataFileIsIgnored()
    {
        // Dispose also requires no logged error, so the bad file must be passed over quietly and
        // the totals start at zero.
        File.WriteAllText(GameDataFile, "not saved data");
        Type("wait 7");
        Assert.Equal((0, 0), (Game.PlayerData.TotalGamesCollected, Game.PlayerData.TotalGamesOverall));
    }
}

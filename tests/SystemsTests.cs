/*
 * Drives a running game through the GameTest helpers (StartGame, Collect, FinishLevel, Type, Mash,
 * Until) and checks trophy unlocks, spotlight and camera effects, HUD widgets, the signed-in
 * window and asset caching. State is read back through members the base class exposes, such as
 * Game, Trophies.Unlocked, Engine and Host.
 */
using GameJolt.API;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Trophy = AchievementConstants.Achievements;

public class SystemsTests : GameTest
{
    [Fact]
    public void FifteenCollectedGamesUnlockTheirTrophy()
    {
        StartGame(tutorial: false);
        // Finishing the level whenever boss mode is on or the quota is met keeps collection going
        // across levels until exactly 14 games are counted.
        while (Game.totalGamesCollected < 14)
        {
            if (Game.IsBossModeActive || Game.gamesCollected == Game.gamesNeeded) FinishLevel();
            else Collect();
        }
        Assert.DoesNotContain((int)Trophy.SkirtingIssues, Trophies.Unlocked);
        // The fifteenth collect is the one that must unlock the trophy.
        Collect();
        Assert.Contains((int)Trophy.SkirtingIssues, Trophies.Unlocked);
    }

    [Fact]
    public void EachCheckUnlocksOnlyTheHighestTierReached()
    {
        AchievementManager achievements = AchievementManager.Instance;
        // Every value in this first batch must leave Trophies.Unlocked empty.
        achievements.CheckGameCollectStatus(14);
        achievements.CheckIdeaFairyStatus(14);
        achievements.CheckElGlitchStatus(14);
        achievements.CheckDownfishStatus(14);
        achievements.CheckFeatureCreepStatus(4);
        achievements.CheckDistractionStatus(149);
        Assert.Empty(Trophies.Unlocked);
        achievements.CheckGameCollectStatus(120);
        achievements.CheckIdeaFairyStatus(50);
        achievements.CheckElGlitchStatus(35);
        achievements.CheckDownfishStatus(15);
        achievements.CheckFeatureCreepStatus(5);
        achievements.CheckDistractionStatus(150);
        // One trophy per check, in call order, so an extra or missing unlock fails the comparison.
        Assert.Equal(new[] { Trophy.Drifter, Trophy.DeranDerang, Trophy.CogsWonCUrv3, Trophy.FreshFish, Trophy.DontStopFeaturing, Trophy.Distraction },
            Trophies.Unlocked.ConvertAll(id => (Trophy)id));
    }

    [Fact]
    public void LightsFlickerTurnRedForTheBossAndResetAfterThePopGun()
    {
        StartGame(tutorial: false);
        Light spot = Find<Light>("m_SpotLight");
        float lowest = 1f;
        // 300 steps of 0.0167 s cover about five seconds of play.
        for (int i = 0; i < 300; i++)
        {
            Type("wait 0.0167");
            // Folding intensity around 1 tracks movement in either direction: 1.3 gives 0.7 and
            // 0.8 gives 0.8, so lowest drops below 1 only if the light changed.
            lowest = System.Math.Min(lowest, System.Math.Min(spot.intensity, 2f - spot.intensity));
        }
        Assert.True(lowest < 1f);
        // Four FinishLevel calls, for levels 1 to 4.
        for (int level = 1; level < 5; level++) FinishLevel();
        Type("wait 1.1");
        Assert.Equal(Color.red, spot.color);
        Assert.True(Camera.main.fieldOfView < 40f);
        Mash();
        Type("wait 4");
        Assert.Equal(Color.white, spot.color);
        Assert.Equal(40f, Camera.main.fieldOfView);
    }

    [Fact]
    public void TheHudFollowsProgressGamesAndEffects()
    {
        StartGame(tutorial: false);
        Type("key S", "wait 0.1");
        Assert.NotNull(Engine.Find("ProgressBorderEffectPositive"));
        Type("wait 0.3");
        Assert.Equal(60f, Find<Slider>("ProgressSlider").value);
        Assert.Equal("0 / 1", Find<TextMeshProUGUI>("GamesCollected").text);
        Assert.Null(Engine.Find("ProgressBorderEffectPositive"));

        FinishLevel();
        // Until keeps the game running until progress falls below 50.
        Until(() => Game.currentProgress < 50);
        Assert.NotNull(Engine.Find("ProgressBorderEffectNegative"));
        Assert.True(Find<Image>("BloodSplatter").color.a > 0f);

        Game.PlayerController.transform.position = Camera.main.transform.position + new Vector3(5, 0, 0);
        Type("wait 0.0167");
        // The last argument compares to 3 decimal places.
        Assert.Equal(480f, Find<RectTransform>("WorldLabel").anchoredPosition.x, 3);
    }

    [Fact]
    public void TheSignedInWindowGreetsTheUserAndKeepsTheAvatarWhenItsDownloadFails()
    {
        Assert.Equal("Hi, Ann!", Host.Execute("signin Ann"));
        Assert.Equal("Hi, Ann!", Find<TextMeshProUGUI>("m_NameLbl").text);
        Assert.NotNull(Find<Image>("m_Avatar").sprite);
    }

    [Fact]
    public void AnAssetIsLoadedOnceThenServedFromTheCache()
    {
        GameObject splat = AssetManager.Instance.GetAsset<GameObject>("Splat");
        // A different object now sits under the same key, so only a cached result can pass the
        // Same check.
        Engine.AddResource("Splat", new GameObject("OtherSplat"));
        Assert.Same(splat, AssetManager.Instance.GetAsset<GameObject>("Splat"));
        Light lamp = AssetManager.Instance.CreateAsset<Light>("Lamp");
        Assert.Same(lamp, Find<Light>("Lamp"));
    }
}

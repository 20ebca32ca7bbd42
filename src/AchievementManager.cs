/*
 * Turns gameplay counters into achievement unlocks: each public check compares the count it is
 * given with fixed thresholds and passes the matching enum value, cast to int, to
 * UnlockAchievement. Callers own the counters and call a check after each increment, so the checks
 * hold no state of their own.
 */
using UnityEngine;

public class AchievementManager : USingleton<AchievementManager>
{

    protected AchievementManager()
    {

    }

    /// <summary>
    /// Takes no count; any call unlocks JumpScare.
    /// </summary>
    public void CheckJumpScareStatus ()
    {
        UnlockAchievement((int)AchievementConstants.Achievements.JumpScare);
    }

    /// <summary>
    /// Single threshold: 149 unlocks nothing, and 150 and every later count call UnlockAchievement
    /// for Distraction again on each call.
    /// </summary>
    public void CheckDistractionStatus (int count)
    {
        if (count >= 150)
        {
            UnlockAchievement((int)AchievementConstants.Achievements.Distraction);
        }
    }

    /// <summary>
    /// Tiers are tested from the highest down with else-if, so one call unlocks at most one
    /// achievement, the highest tier reached: 120 unlocks Drifter and 14 unlocks nothing. A lower
    /// tier is only reached on an earlier call when the count climbs through it one step at a time.
    /// </summary>
    public void CheckGameCollectStatus (int count)
    {
        if (count >= 200)
        {
            UnlockAchievement((int)AchievementConstants.Achievements.Procrastinator);
        }
        else if (count >= 100)
        {
            UnlockAchievement((int)AchievementConstants.Achievements.Drifter);
        }
        else if (count >= 50)
        {
            UnlockAchievement((int)AchievementConstants.Achievements.GameChanger);
        }
        else if (count >= 15)
        {
            UnlockAchievement((int)AchievementConstants.Achievements.SkirtingIssues);
        }
    }

    /// <summary>
    /// Same highest-first pattern with thresholds 50, 35 and 15, so a count of 40 unlocks
    /// ScatterBrain only.
    /// </summary>
    public void CheckIdeaFairyStatus (int count)
    {
        if (count >= 50)
        {
            UnlockAchievement((int)AchievementConstants.Achievements.DeranDerang);
        }
        else if (count >= 35)
        {
            UnlockAchievement((int)AchievementConstants.Achievements.ScatterBrain);
        }
        else if (count >= 15)
        {
            UnlockAchievement((int)AchievementConstants.Achievements.ARollingStone);
        }
    }

    public void CheckElGlitchStatus (int count)
    {
        if (count >= 50)
        {
            UnlockAchievement((int)AchievementConstants.Achievements.Pixelated);
        }
        else if (count >= 35)
        {
            UnlockAchievement((int)AchievementConstants.Achievements.CogsWonCUrv3);
        }
        else if (count >= 15)
        {
            UnlockAchievement((int)AchievementConstants.Achievements.Blipping);
        }
    }

    public void CheckDownfishStatus(int count)
    {
        if (count >= 50)
        {
            UnlockAchievement((int)AchievementConstants.Achievements.DownByLaw);
        }
        else if (count >= 35)
        {
            UnlockAchievement((int)AchievementConstants.Achievements.RetainedInformation);
        }
        else if (count >= 15)
        {
            UnlockAchievement((int)AchievementConstants.Achievements.FreshFish);
        }
    }

    public void CheckFeatureCreepStatus (int count)
    {
        if (count >= 5)
        {
            UnlockAchievement((int)AchievementConstants.Achievements.DontStopFeaturing);
        }
    }

    /// <summary>
    /// Every check funnels into here, so this is the single place that records an unlock, as a GameJolt trophy.
    /// </summary>
    private void UnlockAchievement(int achievementID)
    {
        GameJolt.API.Trophies.Unlock(achievementID);
    }
}

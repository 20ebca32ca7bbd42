/// <summary>
/// Achievement trophy IDs, numbered in order.
/// </summary>
public static class AchievementConstants
{
    public enum Achievements
    {
        /// <summary>
        /// Only JumpScare is numbered; each later member counts on by one, so DontStopFeaturing is
        /// 16, and inserting or moving a member shifts every ID after it.
        /// </summary>
        JumpScare = 1,
        Distraction,
        SkirtingIssues,
        GameChanger,
        Drifter,
        Procrastinator,
        ARollingStone,
        ScatterBrain,
        DeranDerang,
        Blipping,
        CogsWonCUrv3,
        Pixelated,
        FreshFish,
        RetainedInformation,
        DownByLaw,
        DontStopFeaturing
    }
}

/// <summary>
/// Sound effects; each name is the clip's asset name.
/// </summary>
public enum SFXType
{
    SplashScreenHorrorHit,
    SplashScreenBiteChomp,
    PaperNoise,
    ProgressBarPositive,
    BadMash,
    Woosh,
    FlySwatterWhoosh,
    Typing,
    PopGunAppear01,
    PopGunAppear02,
    PopGunShoot,
    PopGunDisappear
}

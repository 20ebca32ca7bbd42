using UnityEngine;
using Xunit;

public class SplashTests : GameTest
{
    [Fact]
    public void SplashSetsTheCursorAnimatesTheLogoAndLoadsTheMenu()
    {
        Type("wait 1.5");
        Assert.Equal("Cursor", Engine.CursorTexture.name);
        Assert.Contains("SplashScreenBiteChomp", Engine.Sounds);
        Assert.Equal("Splash", Engine.SceneName);
        Type("wait 5.5");
        Assert.Equal("MainMenu", Engine.SceneName);
    }
}

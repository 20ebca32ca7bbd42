/*
 * Drives the title flow as a player would, each test on a fresh engine and data folder. The flow
 * covers the splash into the main menu, the options and credits panels sliding in turn over an
 * animated title scene, options saved and read back after Restart, the aspect kept on a windowed
 * resize, and the hover and click feedback of buttons. The first test shows the splash hands over
 * to the menu by 7 s, which is why most tests begin with wait 7.
 */
using System.IO;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void SplashSetsTheCursorAnimatesTheLogoAndLoadsTheMenu()
    {
        Type("wait 1.5");
        Assert.Equal("Cursor", Engine.CursorTexture.name);
        Assert.Equal(new[] { "SplashScreenHorrorHit", "SplashScreenBiteChomp" }, Engine.Sounds);
        Assert.Equal(1f, Find<Image>("LogoHead").color.a);
        Assert.Equal("Splash", Engine.SceneName);
        // 1.5 s plus 5.5 s makes the 7 s the other tests wait before touching the menu.
        Type("wait 5.5");
        Assert.Equal("MainMenu", Engine.SceneName);
    }

    [Fact]
    public void MenuPanelsSlideInTurnAndTheTitleSceneMoves()
    {
        Type("wait 7");
        Transform camera = Camera.main.transform;
        float hover = 0f, flicker = 0f, swing = 0f;
        // 960 steps of 0.0167 s cover about 16 s at roughly 60 frames a second. The loop keeps the
        // largest camera drift from its resting point, the largest flicker alpha and the largest
        // bulb angle seen. Abs is needed because a swing to the left reads as a negative z.
        for (int i = 0; i < 60 * 16; i++)
        {
            Type("wait 0.0167");
            hover = System.Math.Max(hover, Vector3.Distance(new Vector3(0, 0, -10), camera.position));
            flicker = System.Math.Max(flicker, Find<Image>("m_LightFlicker").color.a);
            swing = System.Math.Max(swing, System.Math.Abs(Find<Transform>("LightBulb").eulerAngles.z));
        }
        Assert.InRange(hover, 0.01f, 0.6f);
        Assert.True(flicker > 0f && swing > 0f);

        RectTransform options = Find<RectTransform>("m_OptionsLayout"), credits = Find<RectTransform>("m_CreditsLayout");
        Type("click m_OptionsButton", "wait 0.5");
        // An open panel sits at y 0 and a closed one at -1080, the height of the 1920 by 1080
        // screen.
        Assert.Equal(0f, options.anchoredPosition.y);
        Assert.Equal(1f, Find<CanvasGroup>("m_OptionsCanvasGroup").alpha);
        Assert.Equal(new Color(1f, 0.8f, 0f, 1f), Label("m_OptionsButton").color);

        Type("click m_CreditsButton", "wait 0.5");
        // Opening credits sends options back down, so only one panel is up at a time, and the
        // options label loses its highlight colour.
        Assert.Equal(-1080f, options.anchoredPosition.y);
        Assert.Equal(0f, credits.anchoredPosition.y);
        Assert.Equal(1f, Find<CanvasGroup>("m_CreditsCanvasGroup").alpha);
        Assert.NotEqual(new Color(1f, 0.8f, 0f, 1f), Label("m_OptionsButton").color);

        Type("click m_CreditsButton", "wait 0.5");
        // A second click on the same button closes its panel.
        Assert.Equal(-1080f, credits.anchoredPosition.y);

        Type("click m_QuitButton");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void OptionsAreAppliedSavedAndReadBackAtTheNextStart()
    {
        // The tutorial toggle starts on and the windowed toggle off, so each click flips them to
        // the values asserted below.
        Type("wait 7", "slide m_EffectsVolume 0.25", "slide m_MusicVolume 0.5", "click m_TutorialToggle", "click m_WindowedToggle");
        Assert.Equal(0.25f, AudioManager.Instance.GetEffectVolume);
        Assert.Equal(0.5f, AudioManager.Instance.GetMusicVolume);
        Assert.Equal(0.25f, PlayerPrefs.GetFloat("EffectsVolume"));
        Assert.Equal(0, PlayerPrefs.GetInt("TutorialActive"));
        Assert.Equal(1, PlayerPrefs.GetInt("WindowedMode"));
        Assert.Equal((1920, 1080, false), (Screen.width, Screen.height, Screen.fullScreen));

        // Restart resets the engine but keeps the data folder, so the options must come back from
        // what was saved before.
        Restart();
        Type("wait 7");
        Assert.Equal(0.25f, Find<Slider>("m_EffectsVolume").value);
        Assert.Equal(0.5f, AudioManager.Instance.GetMusicVolume);
        Assert.False(Find<Toggle>("m_TutorialToggle").isOn);
        Assert.True(Find<Toggle>("m_WindowedToggle").isOn);

        Type("click m_WindowedToggle");
        Assert.True(Screen.fullScreen);
    }

    [Fact]
    public void AResizeKeepsTheChangedWidthFirstElseTheChangedHeight()
    {
        // The window starts at 1920 by 1080. A resize to 1280 by 1280 changes the width, so the
        // width is kept and the height follows at 16:9: 1280 × 9 / 16 = 720.
        Type("wait 7", "click m_WindowedToggle", "wait 0.1", "resize 1280 1280", "wait 0.1");
        Assert.Equal((1280, 720), (Screen.width, Screen.height));
        // Now the width is unchanged and the height changed, so 900 is kept and the width follows:
        // 900 × 16 / 9 = 1600.
        Type("resize 1280 900", "wait 0.1");
        Assert.Equal((1600, 900), (Screen.width, Screen.height));
        // Back in full screen, the size is taken as given, with no aspect kept.
        Type("click m_WindowedToggle", "resize 1000 1000", "wait 0.1");
        Assert.Equal((1000, 1000), (Screen.width, Screen.height));
    }

    [Fact]
    public void ButtonsLightUpOnHoverAndSoundOnClick()
    {
        Type("wait 7");
        TextMeshProUGUI label = Label("m_CreditsButton");
        (float size, Color colour) = (label.fontSize, label.color);
        Type("hover m_CreditsButton");
        // Hovering grows the label by one point and gives it the same orange as a selected menu
        // button. Sounds[^1] is the last sound played.
        Assert.Equal((size + 1, new Color(1f, 0.8f, 0f, 1f)), (label.fontSize, label.color));
        Assert.Equal("ButtonHover", Engine.Sounds[^1]);
        Type("leave m_CreditsButton");
        Assert.Equal((size, colour), (label.fontSize, label.color));
        Type("click m_CreditsButton");
        Assert.Equal("ButtonSelect", Engine.Sounds[^1]);
    }
}

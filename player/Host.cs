// The host's part: registers the scenes and Resources, loads scene 0 and turns typed commands into frames,
// key presses and clicks, printing one line of the game's state after each.
using System;
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    public static void Start()
    {
        Scenes.Register();
        // Register has to run first so that index 0 names a scene to load.
        SceneManager.LoadScene(0);
        Engine.Step();
    }

    /// <summary>Runs one command and returns what it printed, or null when it printed nothing.</summary>
    public static string Execute(string line)
    {
        // A null separator splits on whitespace into at most three words, the last keeping any
        // further spaces. "slide Volume 0.5" gives slide, Volume, 0.5; "signin Ann Lee" gives
        // signin, Ann and Lee, of which signin uses only Ann.
        string[] words = line.Trim().Split((char[])null, 3, StringSplitOptions.RemoveEmptyEntries);
        // Only the command word is lower-cased; object names reach Engine.Find as typed.
        string command = words.Length > 0 ? words[0].ToLowerInvariant() : string.Empty;
        string argument = words.Length > 1 ? words[1] : string.Empty;
        switch (command)
        {
            case "wait":
                // Invariant culture, so 2.5 parses the same under any system locale.
                if (!float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) return "wait needs seconds: wait 2.5";
                Engine.Run(seconds);
                return null;
            case "key":
                // Key names ignore case, and numbers parse as KeyCode values, so "key 32" is
                // Space; None, or 0, is refused.
                if (!Enum.TryParse(argument, true, out KeyCode key) || key == KeyCode.None) return "unknown key: " + argument;
                Engine.Press(key);
                Engine.Step();
                return null;
            case "click":
            case "hover":
            case "leave":
            case "slide":
                GameObject target = Engine.Find(argument);
                if (target == null) return "no active object named " + argument;
                if (command == "click") Engine.Click(target);
                else if (command == "slide")
                {
                    Slider slider = target.GetComponent<Slider>();
                    if (slider == null || words.Length < 3 || !float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
                        return "slide needs a slider and a value: slide NAME 0.5";
                    // Unity's Slider clamps to its range and raises onValueChanged, so on the 0 to
                    // 100 ProgressSlider, "slide ProgressSlider 150" leaves 100.
                    slider.value = value;
                }
                else
                {
                    CustomButton button = target.GetComponent<CustomButton>();
                    if (button == null) return argument + " is not a CustomButton";
                    // Hover and leave call the CustomButton handlers directly rather than sending
                    // pointer events.
                    if (command == "hover") button.HandleButtonOnHover(); else button.HandleButtonOnNormal();
                }
                Engine.Step();
                return null;
            case "resize":
                if (words.Length < 3 || !int.TryParse(argument, out int width) || !int.TryParse(words[2], out int height) || width <= 0 || height <= 0)
                    return "resize needs a width and a height: resize 1280 720";
                // The current full-screen setting is kept; only the size changes.
                Screen.SetResolution(width, height, Screen.fullScreen);
                Engine.Step();
                return null;
            case "signin":
                if (argument == string.Empty) return "signin needs a name: signin Ann";
                // Each signin builds a fresh window root, and Activate also switches on any other
                // roots still waiting.
                SignedInWindow window = Build.Add<SignedInWindow>(Build.Root("SignedInWindow"));
                Build.Activate();
                // Init comes after Activate, once the window is awake. The name is read back from
                // its private m_NameLbl, which Build filled with a placeholder label unless set.
                window.Init(new GameJolt.API.Objects.User(argument, string.Empty));
                return Build.Get<TextMeshProUGUI>(window, "m_NameLbl").text;
            case "state":
                // Prints nothing itself; Main prints the state line after every command.
                return null;
            default:
                return "unknown command: " + line.Trim();
        }
    }

    public static string State()
    {
        GameManager game = GameManager.Instance;
        AudioManager audio = AudioManager.Instance;
        GameObject keyLabel = Engine.Find("m_KeyLabel");
        // An empty prompt, like an absent label, shows as "-" in the line below, as does music
        // that is not playing.
        string prompt = keyLabel == null ? string.Empty : keyLabel.GetComponent<TextMeshProUGUI>().text;
        // Invariant culture keeps decimal points as '.' in the printed numbers.
        return string.Format(CultureInfo.InvariantCulture,
            "[{0}] level {1} | progress {2} | games {3}/{4} | total {5} | paused {6} | game over {7} | boss {8} | music {9} | key {10} | screen {11}x{12} {13}",
            Engine.SceneName, game.currentLevel, game.currentProgress, game.gamesCollected, game.gamesNeeded,
            game.totalGamesCollected, game.isPaused, game.isGameOver, game.IsBossModeActive,
            audio.isMusicPlaying ? audio.currentMusicClip : "-", prompt == string.Empty ? "-" : prompt,
            Screen.width, Screen.height, Screen.fullScreen ? "full" : "windowed");
    }
}

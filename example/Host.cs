// The host's input script: one command a line, '#' starts a comment. The commands give the input a
// player would give, run the frames and print the screen.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Every tick advances the player loop by this fixed step of one thirtieth of a second, and
    /// Wait turns seconds into ticks with it, so "wait 1" runs 30 ticks.
    /// </summary>
    public const float FrameTime = 1f / 30f;

    /// <summary>
    /// A fresh start of the game: the engine forgets every object, the preferences come from
    /// prefsFile (in memory when null), and the first scene loads.
    /// </summary>
    public static void Boot(string prefsFile, RuntimePlatform platform)
    {
        PlayerLoop.Reset();
        Resources.root = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
        PlayerPrefs.SetFile(prefsFile);
        Application.platform = platform;
        // World.Build subscribes to sceneLoaded, so it has to come before LoadScene; otherwise the
        // Splash scene would load with none of its objects.
        World.Build();
        SceneManager.LoadScene("Splash");
        // Runs one frame, so the newly loaded scene has been ticked once before the script's first
        // command.
        PlayerLoop.Tick(FrameTime);
    }

    public static void Wait(float seconds)
    {
        // The tick count is seconds / FrameTime rounded: 0.5 gives 15 ticks and 0.01 rounds to 0,
        // so no frame runs. The loop also stops early once the application is quitting.
        for (int i = 0; i < Math.Round(seconds / FrameTime) && !Application.isQuitting; i++)
        {
            PlayerLoop.Tick(FrameTime);
        }
    }

    public static void Execute(string line)
    {
        // Everything after the first '#' is dropped, and the rest is split on spaces with empty
        // pieces removed. A blank line or a comment-only line gives no words and is skipped.
        string[] words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        switch (words[0])
        {
            case "wait":
                Wait(Number(words, 1));
                break;
            case "press":
                // The button is down for one frame and up for the next, so press always runs two
                // frames. Word has already checked that words[1] exists, so Release can index it
                // directly.
                Input.Press(Word(words, 1));
                PlayerLoop.Tick(FrameTime);
                Input.Release(words[1]);
                PlayerLoop.Tick(FrameTime);
                break;
            case "hold":
                // The button stays down across later commands until a matching release.
                Input.Press(Word(words, 1));
                PlayerLoop.Tick(FrameTime);
                break;
            case "release":
                Input.Release(Word(words, 1));
                PlayerLoop.Tick(FrameTime);
                break;
            case "key":
                // The key name is parsed to a KeyCode, ignoring case. An unknown name throws from
                // Enum.Parse.
                Input.PressKey(Enum.Parse<KeyCode>(Word(words, 1), true));
                PlayerLoop.Tick(FrameTime);
                break;
            case "axis":
                // No frame runs here, so the axis value first acts on the next command that ticks.
                Input.SetAxis(Word(words, 1), Number(words, 2));
                break;
            case "click":
                // Takes the first Button whose name matches. Its onClick listeners are invoked
                // directly, in the order they were added, and then one frame runs.
                Button button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == Word(words, 1));
                if (button == null)
                {
                    throw new ArgumentException("No active button named " + words[1]);
                }
                button.onClick.Invoke();
                PlayerLoop.Tick(FrameTime);
                break;
            case "touch":
                // The drag sets a joystick offset from two numbers and runs no frame, so it acts
                // on the next command that ticks.
                Joystick joystick = UnityEngine.Object.FindObjectOfType<Joystick>() ?? throw new ArgumentException("No joystick: touch needs --platform Android and a room");
                joystick.Drag(new Vector2(Number(words, 1), Number(words, 2)));
                break;
            case "screen":
                // Prints the current state without advancing a frame.
                Console.Write(Screen());
                break;
            default:
                throw new ArgumentException("Unknown command: " + line);
        }
    }

    /// <summary>
    /// The active scene, every active Text that shows something, and the active Buttons.
    /// </summary>
    public static string Screen()
    {
        // Example output line: a Text named DialogText holding "Hi\nthere" prints as "DialogText:
        // Hi / there". "\r\n" is replaced before "\n", so a Windows line break gives one separator
        // instead of two.
        string screen = "== Scene: " + SceneManager.GetActiveScene().name + "\n";
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => !string.IsNullOrEmpty(t.text)))
        {
            screen += text.name + ": " + text.text.Replace("\r\n", " / ").Replace("\n", " / ") + "\n";
        }
        return screen + "Buttons: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<Button>().Select(b => b.name)) + "\n";
    }

    private static string Word(string[] words, int index)
    {
        // A missing argument fails with the whole command in the message, e.g. a bare "wait" gives
        // "Missing argument: wait".
        if (index >= words.Length)
        {
            throw new ArgumentException("Missing argument: " + string.Join(" ", words));
        }
        return words[index];
    }

    private static float Number(string[] words, int index)
    {
        // Parsing uses the invariant culture, so "0.5" reads the same under any machine locale. A
        // malformed number throws FormatException.
        return float.Parse(Word(words, index), CultureInfo.InvariantCulture);
    }
}

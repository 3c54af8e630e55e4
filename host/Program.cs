// The start: does what the Unity player does for this game and no more. It registers a builder for each scene the code
// loads, loads scene 0, steps frames and reads typed commands as input.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Main reads one command per line from standard input, and Start must run first so the scenes
/// exist. Each command queues its input or action, then steps a fixed number of frames so the game
/// reacts before the next line is read.
/// </summary>
public static class Program
{
    const string kHelp = "commands: frames N | tap NAME | drag X1 Y1 X2 Y2 | swipe up|down|left|right | tilt X N | slider NAME VALUE | key KEY | show SCREEN | pause | resume | state | debug [NAME] | quit";

    public static int Main(string[] args)
    {
        // This is set before Start, so scene 0's first reads and writes of PlayerPrefs use a save
        // folder beside the executable.
        PlayerPrefs.FilePath = Path.Combine(AppContext.BaseDirectory, "save", "PlayerPrefs.json");
        Start();

        string lLine;
        while ((lLine = Console.ReadLine()) != null)
        {
            // The line splits into at most two parts, the command and everything after it, so
            // arguments keep their inner spaces: "slider Music Volume 0.5" gives "slider" and
            // "Music Volume 0.5".
            string[] lWords = lLine.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (lWords.Length == 0)
            {
                continue;
            }
            string lArg = lWords.Length > 1 ? lWords[1].Trim() : string.Empty;
            switch (lWords[0])
            {
                case "frames":
                    int lFrames;
                    // A missing or non-numeric count steps a single frame, so "frames abc" behaves
                    // like "frames 1".
                    EngineLoop.Step(int.TryParse(lArg, out lFrames) ? lFrames : 1);
                    break;
                case "tap":
                    Commands.Tap(lArg);
                    EngineLoop.Step(3);
                    break;
                case "drag":
                    float[] lPoints = Numbers(lArg, 4);
                    if (lPoints == null)
                    {
                        Console.WriteLine("drag X1 Y1 X2 Y2 (screen pixels)");
                        break;
                    }
                    Commands.Drag(new Vector2(lPoints[0], lPoints[1]), new Vector2(lPoints[2], lPoints[3]));
                    EngineLoop.Step(8);
                    break;
                case "swipe":
                    if (!Commands.Swipe(lArg))
                    {
                        Console.WriteLine("swipe up|down|left|right");
                        break;
                    }
                    EngineLoop.Step(8);
                    break;
                case "tilt":
                    float[] lTilt = Numbers(lArg, 2);
                    if (lTilt == null)
                    {
                        Console.WriteLine("tilt X N (sideways tilt -1 left to 1 right, for N frames)");
                        break;
                    }
                    // The frame count is truncated, so "tilt 0.5 2.7" holds the tilt for 2 frames
                    // and steps 3, one more than the tilt lasts.
                    Input.QueueTilt(new Vector3(lTilt[0], 0f, 0f), (int)lTilt[1]);
                    EngineLoop.Step((int)lTilt[1] + 1);
                    break;
                case "slider":
                    // The value is the last word and the name is everything before it, so names
                    // may contain spaces. A single word has no space and prints the usage.
                    int lSpace = lArg.LastIndexOf(' ');
                    float[] lValue = lSpace < 0 ? null : Numbers(lArg.Substring(lSpace + 1), 1);
                    if (lValue == null)
                    {
                        Console.WriteLine("slider NAME VALUE (0 to 1)");
                        break;
                    }
                    Commands.Slide(lArg.Substring(0, lSpace).Trim(), lValue[0]);
                    EngineLoop.Step(3);
                    break;
                case "key":
                    KeyCode lKey;
                    // The parse ignores case, so "space" matches KeyCode.Space.
                    if (Enum.TryParse(lArg, true, out lKey))
                    {
                        Input.QueueKey(lKey);
                        EngineLoop.Step(2);
                    }
                    else
                    {
                        Console.WriteLine("unknown key " + lArg);
                    }
                    break;
                case "pause":
                case "resume":
                    Commands.Pause(lWords[0] == "pause");
                    EngineLoop.Step();
                    break;
                case "show":
                    if (!Commands.Show(lArg))
                    {
                        Console.WriteLine("no screen " + lArg);
                        break;
                    }
                    EngineLoop.Step(3);
                    break;
                case "state":
                    Console.WriteLine(Commands.State());
                    break;
                case "debug":
                    // With no argument this prints what Open returns; otherwise it prints what
                    // Press returns for the named entry. Both cases then step 3 frames.
                    Console.WriteLine(lArg.Length == 0 ? MoonBugConsole.Open() : MoonBugConsole.Press(lArg));
                    EngineLoop.Step(3);
                    break;
                case "quit":
                    // Both "quit" and the end of input go through Quit, so the game gets its quit
                    // message and PlayerPrefs are saved either way.
                    return Quit();
                default:
                    Console.WriteLine(kHelp);
                    break;
            }
        }
        return Quit();
    }

    /// <summary>Registers the scene builders, loads scene 0 and steps its first frame (also what the tests call).</summary>
    public static void Start()
    {
        Scenes.Register();
        SceneManager.LoadScene(0);
        EngineLoop.Step();
    }

    /// <summary>
    /// This parses exactly lCount space-separated floats with the invariant culture, so "1.5"
    /// parses and "1,5" does not. A wrong count or any unparsable part returns null: "10 20 30"
    /// with lCount 4 gives null.
    /// </summary>
    static float[] Numbers(string lText, int lCount)
    {
        string[] lParts = lText.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        float[] lNumbers = new float[lCount];
        if (lParts.Length != lCount)
        {
            return null;
        }
        for (int i = 0; i < lCount; i++)
        {
            if (!float.TryParse(lParts[i], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out lNumbers[i]))
            {
                return null;
            }
        }
        return lNumbers;
    }

    static int Quit()
    {
        // The quit message goes out before the save, so values written by quit handlers reach the
        // file. The exit code is always 0.
        EngineLoop.SendApplicationMessage("OnApplicationQuit");
        PlayerPrefs.Save();
        return 0;
    }
}

// The start: does what the Unity player does for this game and no more. It registers a builder for
// each scene the code loads, loads scene 0, steps frames and reads typed commands as input.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main(string[] args)
    {
        PlayerPrefs.FilePath = Path.Combine(AppContext.BaseDirectory, "save", "PlayerPrefs.json");
        Scenes.Register();

        SceneManager.LoadScene(0);
        EngineLoop.Step();

        string lLine;
        while ((lLine = Console.ReadLine()) != null)
        {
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
                    EngineLoop.Step(int.TryParse(lArg, out lFrames) ? lFrames : 1);
                    break;
                case "tap":
                    Commands.Tap(lArg);
                    EngineLoop.Step(2);
                    break;
                case "key":
                    KeyCode lKey;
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
                case "quit":
                    return Quit();
                default:
                    Console.WriteLine("commands: frames N | tap NAME | key KEY | quit");
                    break;
            }
        }
        return Quit();
    }

    static int Quit()
    {
        EngineLoop.SendApplicationMessage("OnApplicationQuit");
        PlayerPrefs.Save();
        return 0;
    }
}

// The scene builders: each creates the objects of a scene with the real components it holds. Engine
// scenes and art are not shipped, so the objects are bare.
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scenes
{
    public static void Register()
    {
        SceneManager.RegisterScene("Landing", 0, BuildLanding);
    }

    static void BuildLanding()
    {
        GameObject lAudio = new GameObject("AudioPoolManager");
        lAudio.AddComponent<AudioPoolManager>();
        Object.DontDestroyOnLoad(lAudio);
    }
}

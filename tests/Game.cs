using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// the stand-in's state is static: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Loads the example's scenes as the program does, on a new save, and runs frames.
static class Game
{
    public static void Load(string sceneName)
    {
        PlayerPrefs.DeleteAll();
        Input.ReleaseAll();
        Scenes.Load(sceneName);
    }

    // a scene that the game itself loads, keeping the save
    public static void Open(string sceneName)
    {
        // The save is kept. The one frame applies the load and starts the scene.
        SceneManager.LoadScene(sceneName);
        Run(1);
    }

    public static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            Engine.RunFrame();
        }
    }

    // a button or key held for one frame, then let go
    public static void Press(string button, int framesAfter = 1)
    {
        Input.SetButton(button, true);
        Run(1);
        // GetButtonDown is true only on the held frame, because EndFrame copies held buttons into
        // the last frame's set.
        Input.SetButton(button, false);
        Run(framesAfter);
    }

    public static void Press(KeyCode key, int framesAfter = 1)
    {
        Input.SetKey(key, true);
        Run(1);
        Input.SetKey(key, false);
        Run(framesAfter);
    }

    public static GameObject Find(string name) => GameObject.Find(name);
    public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
    public static Vector2 At(string name) => GameObject.Find(name).transform.position;
    public static void Place(string name, float x, float y) => GameObject.Find(name).transform.position = new Vector2(x, y);
    public static string Scene => SceneManager.GetSceneAt(0).name;
}

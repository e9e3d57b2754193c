// A plain stand-in for the Unity engine, written for this project: scenes, built in code by the host from a build list.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public class Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        // the editor's build settings: the scene names by build index, given by the host
        public static string[] buildList = new string[0];

        // the host builds a scene's objects when it is loaded; they belong to it and go when it is unloaded
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        static readonly List<Scene> loaded = new List<Scene>();
        static readonly List<Action> requests = new List<Action>();
        internal static Scene building;

        public static int sceneCount => loaded.Count;
        public static Scene GetSceneAt(int index) => loaded[index];
        public static Scene GetActiveScene() => loaded[0];
        public static Scene GetSceneByBuildIndex(int buildIndex) => loaded.Find(s => s.buildIndex == buildIndex);

        public static void LoadScene(string sceneName) => LoadScene(SceneUtility.GetBuildIndexByScenePath(sceneName));

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            requests.Add(() => Load(sceneBuildIndex, mode));
        }

        public static void UnloadSceneAsync(int sceneBuildIndex)
        {
            requests.Add(() => Unload(GetSceneByBuildIndex(sceneBuildIndex)));
        }

        // loads and unloads asked for during a frame are done at its end
        internal static void Flush()
        {
            List<Action> asked = requests.ToList();
            requests.Clear();
            asked.ForEach(request => request());
        }

        static void Load(int buildIndex, LoadSceneMode mode)
        {
            if (buildIndex < 0 || buildIndex >= buildList.Length)
            {
                Console.Error.WriteLine($"Scene with build index {buildIndex} is not in the build list");
                return;
            }
            if (mode == LoadSceneMode.Single)
            {
                loaded.ToList().ForEach(Unload);
            }
            Scene scene = new Scene { name = buildList[buildIndex], buildIndex = buildIndex };
            loaded.Add(scene);
            building = scene;
            sceneLoaded?.Invoke(scene, mode);
            building = null;
        }

        static void Unload(Scene scene)
        {
            loaded.Remove(scene);
            Engine.objects.Where(o => o.scene == scene).ToList().ForEach(Engine.Remove);
        }
    }

    public static class SceneUtility
    {
        public static int GetBuildIndexByScenePath(string scenePath) => Array.IndexOf(SceneManager.buildList, scenePath);
    }
}

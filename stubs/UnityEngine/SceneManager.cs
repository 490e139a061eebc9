// Stand-in for the engine's scene loading (UnityEngine.SceneManagement). The host supplies the
// build list: the scene names in build order and the code that builds each. A load takes effect
// at the next frame: every object not kept is destroyed and the new scene is built.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static List<(string name, Action build)> buildList = new List<(string, Action)>();
        static Scene active;
        static int pending = -1;

        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(string sceneName)
        {
            int index = buildList.FindIndex(s => s.name == sceneName);
            if (index < 0) Debug.Log("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
            else pending = index;
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= buildList.Count) Debug.Log("Cannot load scene: invalid scene build index " + sceneBuildIndex);
            else pending = sceneBuildIndex;
        }

        internal static void reset()
        {
            active = default;
            pending = -1;
        }

        internal static void apply()
        {
            if (pending < 0) return;
            int index = pending;
            pending = -1;
            foreach (GameObject go in GameObject.all.ToArray())
                if (go.transform.parent == null && !go.kept && !go.destroyed) Object.Destroy(go);
            active = new Scene { name = buildList[index].name, buildIndex = index };
            buildList[index].build();
        }
    }
}

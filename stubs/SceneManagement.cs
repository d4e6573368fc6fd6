// Stand-in for Unity's scene loading: the host registers a loader for each scene it can build.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        static List<(string name, Action build)> scenes = new List<(string name, Action build)>();
        static Scene active;

        /// <summary>Stand-in only: the loader builds the scene's objects, as the scene file would.</summary>
        public static void register(string name, Action build)
        {
            scenes.RemoveAll(s => s.name == name);
            scenes.Add((name, build));
        }

        public static Scene GetActiveScene() => active;
        public static void LoadScene(int buildIndex) => load(scenes[buildIndex].name, buildIndex);
        public static void LoadScene(string name) => load(name, scenes.FindIndex(s => s.name == name));

        // Scenes that have no loader here only become the active scene.
        static void load(string name, int buildIndex)
        {
            foreach (GameObject g in Host.objects.ToList()) Object.Destroy(g);
            active = new Scene { name = name, buildIndex = buildIndex };
            if (buildIndex < 0) return;
            Host.loading = true;
            try { scenes[buildIndex].build(); }
            finally { Host.loading = false; }
            Host.refresh();
        }
    }
}

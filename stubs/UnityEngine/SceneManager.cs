// Stand-in for the Unity engine: the loaded scene and scene loading by build index.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        // The host's scenes in build order; each builds its objects in code.
        public static readonly List<Action> scenesInBuild = new List<Action>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static int activeScene = -1;
        private static int? sceneToLoad;

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = activeScene };
        }

        // The scene is swapped at the end of the frame.
        public static void LoadScene(int sceneBuildIndex)
        {
            sceneToLoad = sceneBuildIndex;
        }

        internal static IEnumerable<T> Components<T>()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>();
        }

        internal static void EndFrame()
        {
            if (sceneToLoad == null)
            {
                return;
            }
            activeScene = sceneToLoad.Value;
            sceneToLoad = null;
            objects.Clear();
            scenesInBuild[activeScene]();
            PlayerLoop.Awake(objects.ToList());
        }
    }
}

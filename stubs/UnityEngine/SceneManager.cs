// Stand-in for Unity's scene loading: the scenes are built by the program, one builder a name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<(AsyncOperation operation, string scene)> loading = new List<(AsyncOperation, string)>();

        /// <summary>
        /// Destroys every object that DontDestroyOnLoad did not keep, then builds the scene.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            foreach (Transform root in Engine.roots.Where(r => !r.gameObject.kept).ToList())
            {
                Engine.DestroyNow(root.gameObject);
            }
            builders[sceneName]();
        }

        /// <summary>
        /// The progress rises over frames to 0.9; the frame after, the scene is built.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation operation = new AsyncOperation();
            loading.Add((operation, sceneName));
            return operation;
        }

        internal static void Advance()
        {
            foreach ((AsyncOperation operation, string scene) in loading.ToList())
            {
                if (operation.progress < 0.9f)
                {
                    operation.progress = Math.Min(0.9f, operation.progress + 0.3f);
                    continue;
                }
                loading.Remove((operation, scene));
                LoadScene(scene);
                operation.progress = 1f;
                operation.isDone = true;
            }
        }
    }
}

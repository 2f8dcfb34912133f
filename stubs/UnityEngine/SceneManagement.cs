// Stand-in for Unity's engine (an engine is not rebuilt): SceneManager keeping the active scene's name; a load replaces what is not kept.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        private readonly string sceneName;

        internal Scene(string name)
        {
            sceneName = name;
        }

        public string name
        {
            get { return sceneName ?? ""; }
        }

        public string path
        {
            get { return "Assets/Scenes/" + name + ".unity"; }
        }

        public int buildIndex
        {
            // Always -1 here, while Unity gives a scene's place in the build list.
            get { return -1; }
        }

        public bool isLoaded
        {
            get { return sceneName != null; }
        }

        public bool IsValid()
        {
            return sceneName != null;
        }

        public static bool operator ==(Scene a, Scene b)
        {
            return a.sceneName == b.sceneName;
        }

        public static bool operator !=(Scene a, Scene b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Scene && this == (Scene)other;
        }

        public override int GetHashCode()
        {
            return name.GetHashCode();
        }
    }

    // Scenes are not written: a load clears the old scene and, when the host handed in a GameObject
    // under the scene's name (Host.SetResource), instantiates it as the new scene's content.
    public static class SceneManager
    {
        private class PendingLoad
        {
            public string name;
            public LoadSceneMode mode;
            public AsyncOperation operation;
        }

        private static readonly List<PendingLoad> pending = new List<PendingLoad>();
        private static string activeName = "";

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static int sceneCount
        {
            // Fixed at 1, while Unity counts every loaded scene, additive ones too.
            get { return 1; }
        }

        public static Scene GetActiveScene()
        {
            return new Scene(activeName);
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            pending.Add(new PendingLoad { name = sceneName, mode = mode });
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return LoadSceneAsync(sceneName, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation();
            pending.Add(new PendingLoad { name = sceneName, mode = mode, operation = op });
            return op;
        }

        // Loads requested during a frame complete at the start of the next one, as in Unity.
        internal static void CompletePendingLoads()
        {
            foreach (PendingLoad load in pending.ToArray())
            {
                if (load.operation != null && !load.operation.allowSceneActivation)
                {
                    continue;
                }
                pending.Remove(load);
                // A Single load clears the scene even for a name with no handed-in content, while
                // Unity does not load a scene missing from the build.
                if (load.mode == LoadSceneMode.Single)
                {
                    Engine.DestroySceneObjects(false);
                    activeName = load.name;
                    Time.MarkLevelLoad();
                }
                GameObject content = Resources.Lookup(load.name) as GameObject;
                if (content != null)
                {
                    GameObject instance = Object.Instantiate(content);
                    instance.name = content.name;
                }
                if (load.operation != null)
                {
                    load.operation.MarkDone();
                }
                UnityAction<Scene, LoadSceneMode> handler = sceneLoaded;
                if (handler != null)
                {
                    handler(new Scene(load.name), load.mode);
                }
            }
        }

        internal static void ResetScenes()
        {
            pending.Clear();
            activeName = "";
        }
    }
}

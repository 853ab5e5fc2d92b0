// Stand-in for UnityEngine.SceneManagement: scenes are C# builders registered by the host, loaded with Unity's unload/Awake order.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal int m_handle;
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public GameObject[] GetRootGameObjects()
        {
            int h = m_handle;
            return EngineLoop.Objects.FindAll(g => g.transform.parent is null && !g.m_dontDestroy && g.m_scene == h).ToArray();
        }
        public static bool operator ==(Scene a, Scene b) => a.m_handle == b.m_handle;
        public static bool operator !=(Scene a, Scene b) => a.m_handle != b.m_handle;
        public override bool Equals(object o) => o is Scene s && s.m_handle == m_handle;
        public override int GetHashCode() => m_handle;
    }

    public static class SceneManager
    {
        static readonly List<(string name, int index, Action build)> s_registered = new List<(string, int, Action)>();
        static Scene s_active;
        static int s_nextHandle;
        static bool s_loading;
        internal static int ActiveHandle => s_active.m_handle;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static void RegisterScene(string name, int buildIndex, Action build)
        {
            s_registered.RemoveAll(s => s.name == name || s.index == buildIndex);
            s_registered.Add((name, buildIndex, build));
        }

        internal static void ResetState() => s_active = default;

        public static Scene GetActiveScene() => s_active;
        public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex, LoadSceneMode.Single);
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) => Request(s_registered.FindIndex(s => s.index == sceneBuildIndex), "#" + sceneBuildIndex, mode);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => Async(s_registered.FindIndex(s => s.name == sceneName), sceneName, mode);

        static AsyncOperation Async(int i, string what, LoadSceneMode mode)
        {
            if (i < 0) { Unknown(what); return null; }
            var op = new AsyncOperation();
            void Tick()
            {
                if (op.progress >= 0.5f && op.allowSceneActivation) { LoadNow(i, mode); op.Finish(); return; }
                op.progress = op.progress < 0.5f ? 0.5f : 0.9f;
                EngineLoop.EndOfFrameWork.Add(Tick);
            }
            EngineLoop.EndOfFrameWork.Add(Tick);
            return op;
        }

        static void Request(int i, string what, LoadSceneMode mode)
        {
            if (i < 0) { Unknown(what); return; }
            // Outside a frame the scene loads at once, inside this call, whereas Unity loads it at
            // the next frame.
            if (EngineLoop.InFrame || s_loading) EngineLoop.EndOfFrameWork.Add(() => LoadNow(i, mode));
            else LoadNow(i, mode);
        }

        static void Unknown(string what) =>
            Debug.LogError("Scene '" + what + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");

        static void LoadNow(int i, LoadSceneMode mode)
        {
            var (name, index, build) = s_registered[i];
            if (mode == LoadSceneMode.Single)
            {
                foreach (var g in EngineLoop.RootObjects) if (!g.m_dontDestroy) EngineLoop.DestroyNow(g);
            }
            // The new scene becomes active in Additive mode too, unlike Unity, where an additive
            // load leaves the active scene unchanged.
            s_active = new Scene { m_handle = ++s_nextHandle, name = name, buildIndex = index };
            s_loading = true;
            try { EngineLoop.Build(build); } finally { s_loading = false; }
            var scene = s_active;
            Raise(() => sceneLoaded?.Invoke(scene, mode));
        }

        static void Raise(Action a) => EngineLoop.Guard(a);
    }
}

// Stand-in for the Unity engine: scenes. LoadScene destroys the current scene's objects (but DontDestroyOnLoad ones) and calls SceneManager.sceneBuilder (set by the start) to build the named scene (see README).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public partial struct Scene : IEquatable<Scene>
    {
        readonly int m_Handle;

        internal Scene(int handle)
        {
            m_Handle = handle;
        }

        SceneManager.SceneData Data => SceneManager.GetData(m_Handle);

        public string name => Data?.Name;
        public int buildIndex => Data == null ? -1 : SceneManager.scenesInBuildSettings.IndexOf(Data.Name);
        public bool isLoaded => Data != null && Data.Loaded;

        public bool IsValid() => Data != null;

        /// <summary>
        /// Returns the matching roots for any handle, loaded or not, whereas Unity throws an
        /// ArgumentException when the scene is not loaded.
        /// </summary>
        public GameObject[] GetRootGameObjects()
        {
            var list = new List<GameObject>();
            foreach (GameObject go in Registry.SceneObjects())
                if (go.m_SceneHandle == m_Handle && go.transform.m_Parent is null) list.Add(go);
            return list.ToArray();
        }

        public static bool operator ==(Scene lhs, Scene rhs) => lhs.m_Handle == rhs.m_Handle;
        public static bool operator !=(Scene lhs, Scene rhs) => lhs.m_Handle != rhs.m_Handle;
        public bool Equals(Scene other) => m_Handle == other.m_Handle;
        public override bool Equals(object other) => other is Scene s && Equals(s);
        public override int GetHashCode() => m_Handle;
    }

    public static partial class SceneManager
    {
        internal sealed class SceneData
        {
            public string Name;
            public bool Loaded;
        }

        sealed class PendingLoad
        {
            public string Name;
            public AsyncOperation Operation;
        }

        internal const int DontDestroyOnLoadHandle = 1;
        static readonly Dictionary<int, SceneData> s_Scenes = new Dictionary<int, SceneData>
        {
            [DontDestroyOnLoadHandle] = new SceneData { Name = "DontDestroyOnLoad", Loaded = true },
            [2] = new SceneData { Name = "", Loaded = true },
        };
        static readonly List<PendingLoad> s_Pending = new List<PendingLoad>();
        static int s_Active = 2;
        static int s_NextHandle = 3;

        // Set by the start: builds the root objects of the named scene (called by LoadScene after the old scene is gone).
        public static Action<string> sceneBuilder;

        // Set by the start: the scene names of the build, in build order (buildIndex, LoadScene(int), sceneCountInBuildSettings).
        public static List<string> scenesInBuildSettings = new List<string>();

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        internal static int ActiveHandle => s_Active;

        internal static SceneData GetData(int handle) => s_Scenes.TryGetValue(handle, out SceneData d) ? d : null;

        public static int sceneCountInBuildSettings => scenesInBuildSettings.Count;

        public static Scene GetActiveScene() => new Scene(s_Active);

        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex >= 0 && sceneBuildIndex < scenesInBuildSettings.Count) LoadScene(scenesInBuildSettings[sceneBuildIndex]);
            else Debug.LogError("Cannot load scene: Invalid scene build index " + sceneBuildIndex);
        }

        // The engine loads the scene at the next frame; so does PlayerLoop.RunFrames.
        public static void LoadScene(string sceneName) => s_Pending.Add(new PendingLoad { Name = sceneName });

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            // Progress reads 0.9 from the start, whereas Unity's progress starts near 0 and halts
            // at 0.9 only while allowSceneActivation is false. Any name is queued without a check
            // against scenesInBuildSettings, whereas Unity logs an error and loads nothing for a
            // scene that is not in the build.
            var op = new AsyncOperation { m_Progress = 0.9f };
            s_Pending.Add(new PendingLoad { Name = sceneName, Operation = op });
            return op;
        }

        internal static void ProcessPendingLoads()
        {
            while (s_Pending.Count > 0)
            {
                PendingLoad p = s_Pending[0];
                if (p.Operation != null && !p.Operation.allowSceneActivation) return;
                s_Pending.RemoveAt(0);
                Load(p.Name);
                p.Operation?.Complete();
            }
        }

        static void Load(string name)
        {
            RuntimeInitialize.BeforeFirstScene();
            Scene old = GetActiveScene();
            var loaded = new List<int>();
            foreach (var pair in s_Scenes)
                if (pair.Key != DontDestroyOnLoadHandle && pair.Value.Loaded) loaded.Add(pair.Key);
            foreach (int h in loaded) Unload(h);
            int handle = s_NextHandle++;
            s_Scenes[handle] = new SceneData { Name = name, Loaded = true };
            s_Active = handle;
            Time.LevelLoaded();
            sceneBuilder?.Invoke(name);
            Scene scene = new Scene(handle);
            activeSceneChanged?.Invoke(old, scene);
            sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
            RuntimeInitialize.AfterFirstScene();
        }

        // The objects see their scene as no longer loaded while they are destroyed (OnDisable, OnDestroy).
        static void Unload(int handle)
        {
            GameObject[] roots = new Scene(handle).GetRootGameObjects();
            s_Scenes[handle].Loaded = false;
            foreach (GameObject go in roots) Object.DestroyImmediate(go);
            sceneUnloaded?.Invoke(new Scene(handle));
        }
    }
}

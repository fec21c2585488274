// Stand-in for UnityEngine.SceneManagement: a build list of named scenes, loaded at the start of the next frame.
using System;
using System.IO;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        internal Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
        public string name { get; }
        public int buildIndex { get; }
    }

    public static class SceneManager
    {
        static string[] s_Build = new string[0];
        static Scene s_Active = new Scene("", -1);
        static int s_Pending = -1;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        // Set by the host: places the objects of a scene it knows, after the Main Camera is made.
        public static Action<Scene> sceneFiller;

        public static void SetBuildScenes(params string[] names) { s_Build = names; }

        public static Scene GetActiveScene() { return s_Active; }

        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= s_Build.Length)
                Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded: not in the build list");
            else s_Pending = sceneBuildIndex;
        }

        public static void LoadScene(string sceneName)
        {
            int i = Array.IndexOf(s_Build, Path.GetFileNameWithoutExtension(sceneName));
            if (i < 0) Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: not in the build list");
            else s_Pending = i;
        }

        internal static void LoadPending()
        {
            if (s_Pending < 0) return;
            int index = s_Pending;
            s_Pending = -1;
            foreach (var go in GameObject.s_Scene.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.m_Keep) go.Kill();
            GameObject.s_Scene.RemoveAll(g => g.destroyed);
            s_Active = new Scene(s_Build[index], index);
            // A scene loaded here holds only this new Main Camera and whatever sceneFiller places;
            // Unity instead loads the objects saved in the scene.
            var cam = new GameObject("Main Camera");
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            try { sceneFiller?.Invoke(s_Active); }
            catch (Exception e) { Debug.LogException(e); }
            if (sceneLoaded == null) return;
            foreach (UnityAction<Scene, LoadSceneMode> h in sceneLoaded.GetInvocationList())
            {
                try { h(s_Active, LoadSceneMode.Single); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        internal static void Reset()
        {
            s_Active = new Scene("", -1);
            s_Pending = -1;
            sceneLoaded = null;
        }
    }
}

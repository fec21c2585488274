// Stand-in for UnityEngine's Application, PlayerPrefs (a file under persistentDataPath), Debug and ISerializationCallbackReceiver.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        static string s_Persistent;
        // Set by Quit; the host reads it.
        public static bool quitRequested;

        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }

        public static string persistentDataPath
        {
            get
            {
                if (s_Persistent != null) return s_Persistent;
                var env = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                return string.IsNullOrEmpty(env) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "rpg") : env;
            }
            set { s_Persistent = value; }
        }

        /// <summary>
        /// Always true in this stub. In Unity it is false in the editor outside play mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }

        /// <summary>
        /// Only sets a flag in this stub. Unity closes the player, and ignores the call in the
        /// editor.
        /// </summary>
        public static void Quit() { quitRequested = true; }
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> s_Data;
        static string s_Path;

        static Dictionary<string, string> Data()
        {
            var path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
            if (s_Data != null && s_Path == path) return s_Data;
            s_Path = path;
            s_Data = new Dictionary<string, string>();
            if (File.Exists(path))
                foreach (var line in File.ReadAllLines(path))
                {
                    int tab = line.IndexOf('\t');
                    if (tab > 0) s_Data[line.Substring(0, tab)] = line.Substring(tab + 1);
                }
            return s_Data;
        }

        /// <summary>
        /// Each set rewrites the whole file at once. Unity keeps changes in memory until Save or
        /// quit.
        /// </summary>
        static void Set(string key, string value)
        {
            Data()[key] = value;
            Save();
        }

        public static void Save()
        {
            var data = Data();
            Directory.CreateDirectory(Path.GetDirectoryName(s_Path));
            File.WriteAllLines(s_Path, data.Select(kv => kv.Key + "\t" + kv.Value));
        }

        public static void SetInt(string key, int value) { Set(key, value.ToString()); }
        public static int GetInt(string key, int defaultValue = 0) { return Data().TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue; }
    }

    public static class Debug
    {
        static void Write(string prefix, object message) { Console.Out.WriteLine(prefix + (message == null ? "Null" : message.ToString())); }

        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("[Warning] ", message); }
        public static void LogError(object message) { Write("[Error] ", message); }
        public static void LogError(object message, Object context) { Write("[Error] ", message); }
        public static void LogException(Exception exception) { Write("[Error] ", exception); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }
}

// Stand-in for the Unity engine: PlayerPrefs, kept in a plain text file, and QualitySettings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Kept as "key=value" lines in the file that the setting PLAYERPREFS_FILE names (default PlayerPrefs.txt in
    /// the working folder): read at first use, written on each SetInt.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;

        static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.txt"; } }

        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, int>();
                    if (File.Exists(FilePath))
                        foreach (string[] kv in File.ReadAllLines(FilePath).Select(l => l.Split('=')).Where(kv => kv.Length == 2))
                            values[kv[0]] = int.Parse(kv[1]);
                }
                return values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static int GetInt(string key) { int v; return Values.TryGetValue(key, out v) ? v : 0; }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            File.WriteAllLines(FilePath, Values.Select(kv => kv.Key + "=" + kv.Value));
        }

        public static void DeleteAll()
        {
            values = new Dictionary<string, int>();
            File.Delete(FilePath);
        }

        internal static void Unload() { values = null; }
    }

    /// <summary> Five levels, 0..4 (the game names them Very Low .. Very High). </summary>
    public static class QualitySettings
    {
        internal const int DefaultLevel = 2;
        internal static int level = DefaultLevel;

        public static int vSyncCount;

        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index) { level = Math.Max(0, Math.Min(4, index)); }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { SetQualityLevel(index); }
    }
}

// Stand-in for Unity (a host, not rebuilt): PlayerPrefs kept in a file, Application, RenderSettings, inspector attributes and the pointer-click interface.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    // Kept in memory; read on first use from, and written by Save() to, the file named by PLAYERPREFS_FILE when it is set.
    public static class PlayerPrefs
    {
        class Data
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Data data;

        static string file => System.Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");

        static Data Values
        {
            get
            {
                if (data == null)
                    data = file != null && File.Exists(file) ? JsonSerializer.Deserialize<Data>(File.ReadAllText(file)) : new Data();
                return data;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.ints.TryGetValue(key, out int value) ? value : defaultValue;

        public static float GetFloat(string key, float defaultValue = 0f) => Values.floats.TryGetValue(key, out float value) ? value : defaultValue;

        public static string GetString(string key, string defaultValue = "") => Values.strings.TryGetValue(key, out string value) ? value : defaultValue;

        public static void SetInt(string key, int value)
        {
            DeleteKey(key);
            Values.ints[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            DeleteKey(key);
            Values.floats[key] = value;
        }

        public static void SetString(string key, string value)
        {
            DeleteKey(key);
            Values.strings[key] = value;
        }

        public static bool HasKey(string key) => Values.ints.ContainsKey(key) || Values.floats.ContainsKey(key) || Values.strings.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            Values.ints.Remove(key);
            Values.floats.Remove(key);
            Values.strings.Remove(key);
        }

        public static void DeleteAll() => data = new Data();

        public static void Save()
        {
            if (file != null)
                File.WriteAllText(file, JsonSerializer.Serialize(Values));
        }
    }

    public static class Application
    {
        public static readonly List<string> openedURLs = new List<string>();

        public static string persistentDataPath => Path.GetTempPath();

        public static void OpenURL(string url) => openedURLs.Add(url);
    }

    public static class RenderSettings
    {
        internal static readonly Color defaultFogColor = new Color(0.5f, 0.5f, 0.5f, 1f);

        public static Color fogColor = defaultFogColor;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspectorAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;

        public HeaderAttribute(string header) => this.header = header;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public readonly float min, max;

        public RangeAttribute(float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public Vector2 position;
    }
}

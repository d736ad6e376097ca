// Stand-in for Unity (a host, not rebuilt): PlayerPrefs kept in a file, Application, RenderSettings, inspector attributes and the pointer-click interface.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    // Kept in memory; read on first use from, and written by Save() to, the file named by PLAYERPREFS_FILE when it is set.
    // The game keeps only whole numbers.
    public static class PlayerPrefs
    {
        static Dictionary<string, int> data;

        static string file => System.Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");

        static Dictionary<string, int> Values
        {
            get
            {
                if (data == null)
                    data = file != null && File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(file)) : new Dictionary<string, int>();
                return data;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int value) ? value : defaultValue;

        public static void SetInt(string key, int value) => Values[key] = value;

        public static void DeleteAll() => data = new Dictionary<string, int>();

        public static void Save()
        {
            // With PLAYERPREFS_FILE unset, nothing is written and values last only for the
            // process, unlike Unity, which keeps them on the device.
            if (file != null)
                File.WriteAllText(file, JsonSerializer.Serialize(Values));
        }
    }

    public static class Application
    {
        public static readonly List<string> openedURLs = new List<string>();

        /// <summary>
        /// This stub only adds the URL to openedURLs, unlike Unity, which opens it in the system
        /// browser.
        /// </summary>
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

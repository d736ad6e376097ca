// Replacement for the maker's framework, written from its callers: saved values over PlayerPrefs, and wall-clock times in unix seconds.
using System;
using UnityEngine;

namespace Melvero
{
    public static class Storage
    {
        public static int GetInt(string key) => PlayerPrefs.GetInt(key, 0);

        public static void SetInt(string key, int value) => PlayerPrefs.SetInt(key, value);

        public static bool GetBool(string key) => PlayerPrefs.GetInt(key, 0) != 0;

        public static void SetBool(string key, bool value) => PlayerPrefs.SetInt(key, value ? 1 : 0);

        public static void Save() => PlayerPrefs.Save();
    }

    public static class Times
    {
        public static int Now() => (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        public static int Minutes(int minutes) => minutes * 60;

        public static int Hours(int hours) => hours * 3600;

        public static int MinutesLeft(int time) => (time - Now()) / 60;

        public static int SecondsLeft(int time) => (time - Now()) % 60;

        public static string Decorate(int value) => value.ToString("00");
    }
}

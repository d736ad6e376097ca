// Replacement for the maker's framework, written from its callers: Unity-style math helpers over UnityEngine.Random (so tests can seed it).
using System.Collections.Generic;

namespace Melvero
{
    public static class Math
    {
        // The max is included: Random(0, 1) gives 0 or 1.
        public static int Random(int min, int max) => UnityEngine.Random.Range(min, max + 1);

        public static float Random(double min, double max) => UnityEngine.Random.Range((float)min, (float)max);

        // True percent times out of a hundred.
        public static bool Probably(double percent) => UnityEngine.Random.Range(0, 100) < percent;

        public static float Range(float value, float min, float max) => value < min ? min : value > max ? max : value;

        public static double Lerp(double a, double b, double t) => a + (b - a) * (t < 0 ? 0 : t > 1 ? 1 : t);

        public static int Min(int a, int b) => System.Math.Min(a, b);

        public static float Max(float a, float b) => System.Math.Max(a, b);

        public static double Max(double a, double b) => System.Math.Max(a, b);

        public static float Abs(float a) => System.Math.Abs(a);

        public static double Pow(double a, double b) => System.Math.Pow(a, b);

        public static double Cos(double a) => System.Math.Cos(a);

        public static double Sin(double a) => System.Math.Sin(a);

        public static double Atan2(double y, double x) => System.Math.Atan2(y, x);

        public static double Rad2Deg(double radians) => radians * 180.0 / System.Math.PI;
    }

    public static class List_Misc
    {
        public static T Random<T>(this List<T> list) => list[UnityEngine.Random.Range(0, list.Count)];
    }
}
